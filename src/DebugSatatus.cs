/*
 * Keeps a set of debug switches in PlayerPrefs and shows them in an IMGUI window for changing at
 * runtime. The static table maps each EType to its label and storage key, and other code reads a
 * switch through GetState. A small corner button opens the window and turns off UICamera input;
 * the window's close button turns it back on. Awake schedules this object for destruction and
 * forces the network-error switch off.
 */
using System.Collections.Generic;
using UnityEngine;


public class DebugSatatus : MonoBehaviour
{
	// デバッグ設定の種類
	public enum EType
	{
		eMEMORY,	// メモリ表示
		eSESSION,	// セッション無視
		eIGNORE_QUEST_ERR,	// クエストのアンロック状態を無視
		eIGNORE_AP,		// クエストのAP消費を無視
		eADV,			// ADVのデバッグ表示
		ePURCHASE,			// 無条件で課金できる
		eNETWORK_ERR,			// 任意のAPIで通信エラーが出せる
	}


	//-----------------------------------------------------
	// PlayerPrefsで管理しているデバッグ設定の値の一時的保存用
	public struct stTypeInfo
	{
		public EType type;
		public string detail;
		public string key;
		public bool state
		{
			// Reads the stored int under "DBG_STAT_"+key, falling back to def when nothing is
			// stored; any value above zero counts as on.
			get	{return (PlayerPrefs.GetInt("DBG_STAT_"+this.key, this.def) > 0);}
			set
			{
				// Writes only on a real change, so a switch still at its default never creates a
				// stored key.
				if( this.state != value )
				{
					PlayerPrefs.SetInt("DBG_STAT_"+key, value ? 1 : 0);
				}
			}
		}
		public int def;	// 初期値

		/// <summary>
		/// The bool default is stored as 1 or 0 so it can be passed straight to PlayerPrefs.GetInt.
		/// </summary>
		public stTypeInfo( EType _type, string _detail, string _key, bool _def = false )
		{
			type = _type;
			detail = _detail;
			key = _key;
			def = _def ? 1 : 0;
		}

	}

	// デバッグ設定の種類
	private static Dictionary<EType, stTypeInfo> m_asTypeList = new Dictionary<EType, stTypeInfo>()
	{
		{ EType.eMEMORY,			new stTypeInfo( EType.eMEMORY,				"メモリ表示",					"MEMORY" )},
		{ EType.eSESSION,			new stTypeInfo( EType.eSESSION,				"セッション無視",				"SESSION" )},
		{ EType.eIGNORE_QUEST_ERR,	new stTypeInfo( EType.eIGNORE_QUEST_ERR,	"クエストのアンロック状態を無視",	"Q_UNLOCK" )},
		{ EType.eIGNORE_AP,			new stTypeInfo( EType.eIGNORE_AP,			"クエストのAP消費なし",			"AP" )},
		{ EType.eADV,				new stTypeInfo( EType.eADV,					"ADVのデバッグ表示",			"ADV" )},
		{ EType.ePURCHASE,			new stTypeInfo( EType.ePURCHASE,			"無条件で課金できる",			"PURCHASE" )},
		{ EType.eNETWORK_ERR,		new stTypeInfo( EType.eNETWORK_ERR,			"通信エラー",					"NET_ERR" )},
	};


	//-----------------------------------------------------
	// 指定した種類のチェック状態を返す
	public static bool GetState(EType _type)
	{
		// The indexer throws for a type that is not in the table.
		return m_asTypeList[_type].state;
	}

	//-----------------------------------------------------
    // ウィンドウの矩形
    private Rect m_vWndRect = new Rect(10f,10f, 500f, 430f);
    // スクロール用バー位置
    private Vector2 m_vScrollPosi;

    private int m_iHeight = 400;// スクロール領域の高さ

    bool m_bDisp = false;

    void Awake()
    {
	    // 不要なので破棄
	    Destroy( this.gameObject );

		// 通信エラー発生（テスト用）：現場では使わないため常にOFFにしておく
		stTypeInfo work = m_asTypeList[EType.eNETWORK_ERR];
		// Dictionary entries are struct copies, so the changed copy is written back; the setter
		// has already saved the value to PlayerPrefs.
		work.state = false;
		m_asTypeList[EType.eNETWORK_ERR] = work;

        DontDestroyOnLoad( this.gameObject );
    }

    // GUIの描画
    void OnGUI()
    {
	    if( m_bDisp == true )
	    {
	        m_vWndRect = GUI.Window( 99, m_vWndRect, ScriptListWindow, "デバッグ設定" );
	    }
	    else
	    {
	    	// Places a 30x30 button 40 pixels in from the bottom-right corner.
	    	int y = Screen.height-40;
	    	int x = Screen.width-40;
	        if( GUI.Button( new Rect(x, y, 30, 30) , "☆" ) )
	        {
				m_bDisp = true;
				// Game UI input stays off while the window is open, so clicks do not reach the
				// scene behind it.
				UICamera.eventHandler.useMouse = false;
				UICamera.eventHandler.useTouch = false;
				UICamera.eventHandler.useKeyboard = false;
				UICamera.eventHandler.useController = false;
	        }
	    }
    }

	//-----------------------------------------------------
    // デバッグ設定一覧表示ウィンドウ
    void ScriptListWindow( int wndID )
    {
		// Casts 0..count-1 to EType, which relies on the enum values being contiguous from zero.
		int count = System.Enum.GetNames(typeof(EType)).Length;
		int y = 10;
        m_vScrollPosi = GUI.BeginScrollView(new Rect( 10,  25, 480, 400 ), this.m_vScrollPosi, new Rect( 0, 0, 100,m_iHeight ));
	        for( int i=0; i<count; ++i )
	        {
	        	if( m_asTypeList.ContainsKey((EType)i) == false ) continue;
	        	stTypeInfo info = m_asTypeList[(EType)i];
				info.state = GUI.Toggle( new Rect(10, y, 450, 20), info.state, "\t"+info.detail );
				m_asTypeList[(EType)i] = info;
				y += 30;
	        }
	        if( GUI.Button( new Rect(10, y, 450, 30) , "閉じる" ))
	        {
				m_bDisp = false;
				UICamera.eventHandler.useMouse = true;
				UICamera.eventHandler.useTouch = true;
				UICamera.eventHandler.useKeyboard = true;
				UICamera.eventHandler.useController = true;
	        }
	        y += 30;
        // With all seven rows, y is 220 at the close button and 250 after it, so the window
        // becomes 290 high.
        m_vWndRect.height = y + 40;
        GUI.EndScrollView ();
        GUI.DragWindow();
    }
}
