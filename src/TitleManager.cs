/*
 * Drives the title screen as a per-frame state machine. Update dispatches on m_eStep to a step
 * method, and each step uses m_iSubstep to issue one request or start one loader, poll it, then
 * call SetStep for the next step. Startup resolves the API path and checks the server, then
 * InitWait shows the title and parks in WAIT until OnGotoHome sets m_bNext. After a tap the flow
 * logs in or creates a user, downloads assets, local master data, text, master data and user data,
 * and finally requests the next scene. Failed asset, master-data and user-data downloads, and
 * failed requests routed through ReceiveUserData, call InitWait, which cancels networking and
 * returns to the waiting title screen.
 */
using UnityEngine;
using System.Diagnostics;

/// <summary>
/// タイトル管理
/// </summary>
public partial class TitleManager : MonoBehaviour {
	#region 変数
	/// <summary>
	/// Used as the progress message for both the local master load and the text download.
	/// </summary>
	private const string s_sLOADLOCAL = "データを読み込んでいます...";

	/// <summary>
	/// Substep values shared by every step method: eINIT issues the work and advances, and eEXEC
	/// polls. Download also uses eEXEC + 1 and eEXEC + 2 as further substeps.
	/// </summary>
	enum ESubStep
	{
		eINIT = 0,
		eEXEC,
	}

	/// <summary>
	/// Steps run in the order the step methods pass to SetStep, not in declaration order. eEND and
	/// eERROR do nothing per frame.
	/// </summary>
	public enum EStep
	{
		eDOWNLOAD_CDN,
		eSERVER_CHECK,
		eWAIT,
		eDOWNLOAD_TIPS,
		eDOWNLOAD_ASSET,
		eDOWNLOAD_LOCAL,
		eLOGINCHECK,
		eCREATE,
		eLOGIN,
		eDOWNLOAD_MASTERDATA,
		eDOWNLOAD_USERDATA,
		eTEXT,
		eLOAD_SCENE,
		eERROR,
		eEND
	}

    public UILabel m_sVersion;

    public UILabel m_sUserID;

	public UISprite m_sTouchScreenText;

	public UIButton m_sTouchScreen;

    public UILabel m_sLoadInfo;

	public UISprite	m_sGauge;

	public GameObject	m_sLoadingObj;

	public GameObject	m_goTitleObj;

    public UIButton m_sResetButton;

    public UIButton m_sTransferButton;

	public UIButton m_sOpenRuleButton;

	public UIButton m_sMovieButton;
	/// <summary>
	/// Set once in Start from whether the movie file exists. Together with the TITLEMOVIE pref, it
	/// decides whether SwitchEnable shows the movie button.
	/// </summary>
	private bool m_bExistMovie;

	/// <summary>
	/// Set by OnGotoHome when the player taps and consumed by Wait. SwitchEnable and
	/// OnSelectTransfer clear it, so a tap made during loading does not start the flow.
	/// </summary>
	private bool	m_bNext;

	// 終了キーコンポーネント
	public CreateQuitPopupTitle m_quitKey;

	// 更新チェック用
	private MasterDataLoader				m_sLocalMasterLoader;
	// アセットデータコンポーネント
	private AssetDownloaderEx				m_sAssetDownloader;
	// マスターデータコンポーネント
	private TitleDownloadMaster				m_sMasterDownloader;
	// ユーザーデータコンポーネント
	private TitleDownloadUserData			m_sUserDataDownloader;

	// メインステップ
	private EStep							m_eStep = EStep.eDOWNLOAD_CDN;
	// サブステップ
	private int								m_iSubstep;
	// ダウンロード開始サイズ
	private int								m_iDownloadNum = 0;
	// ダウンロード完了サイズ
	private int								m_iDownloadComplete = 0;
	// 今のダウンロードサイズ
	private int								m_iDownloadNow = 0;

	// Stopwatch
	private Stopwatch m_sStopWatch = new Stopwatch();
	// メッセージ
	private string m_sDownloadMessage = string.Empty;
	
	/// <summary>Tips情報</summary>
	private TipsInfo[] m_asTipsList	= null;
	#endregion

	#region 更新情報コールバック
	/// <summary>
	/// Shared completion callback for the tips, user check, login and create requests. Any result
	/// other than ePROGRESS abandons the flow and returns to the title screen.
	/// </summary>
	private void ReceiveUserData( EAction act )
	{
		if( act != EAction.ePROGRESS )
		{
			// 通信エラー
			InitWait();
		}
	}
	#endregion

	#region パッケージで呼ばれる
	/// <summary>
	/// 開始処理
	/// </summary>
	private void Start()
	{
		PartySdkManager.OpenDebugInfo();
		PartySdkManager.SendStart();

		Sound_Manager.BGM.Stop( 0.0f );
	    Sound_Manager.BGM.Play( EBGMKind.eBGM_TITLE, 0.5f, true );

		Sound_Manager.SE.LoadMenuSE();

        LauncherManager.Reset();

        m_sVersion.text = "Ver 1.0.0";
        m_sVersion.gameObject.SetActive(false);
        m_sUserID.gameObject.SetActive(false);

        // Noahバナー表示
		OnNoahConnect();

        // A user ID of zero or less swaps the tap prompt to the start-button sprite.
        if( 0 >= GameStateManager.UserID )
        {
            m_sTouchScreenText.spriteName = "btn_start";
            m_sTouchScreenText.MakePixelPerfect();
        }

		string path = GameDefine.GetAssetFullPath( "movie/OP_1.dat" );
		m_bExistMovie = System.IO.File.Exists( path );

		// Starts in the loading layout with the loading object hidden. Update's first step then
		// fetches the server path.
		SwitchEnable( false );
        m_sLoadingObj.SetActive( false );
    }
    #endregion

	/// <summary>ムービー再生</summary>
	public void StartMovie()
	{
		GameStateManager.IsTitleMovieScene = true;
		NoahUnity.Noah.Instance.CloseBanner();
		NoahHandler.SetSendObj( null );

		SceneChanger.Request( ESceneID.eMOVIE, false);

		// Moving to eEND stops Update from driving any further step while the movie scene loads.
		m_eStep = EStep.eEND;
	}

    /// <summary>規約ページを開く</summary>
    public void OpenRuleURL()
    {
        GameObject obj = Instantiate( Resources.Load( "UI/Common/PopupWeb" ) ) as GameObject;
        Webview web = obj.GetComponent<Webview>();
        obj.transform.localPosition = new Vector3( 0.0f, 0.0f, -2.0f );
        web.m_Url = "http://rules.example/rule/";
    }

    /// <summary>ID表記変更</summary>
    public void ModifyUserInfo()
    {
        // 保守中なら表示しない
        if( null == GameStateManager.ResData
         || null == GameStateManager.ResData.server
         || 4 == GameStateManager.ResData.server.mode
          )
        {
            m_sUserID.gameObject.SetActive( false );
            return;
        }
        else
        {
            m_sUserID.gameObject.SetActive( true );
        }
        
        int userid = GameStateManager.UserID;

        if( 0 < userid )
        {
            // The ID is zero-padded to nine digits and grouped in threes. For example, 12345
            // becomes "000012345" and is shown as "ID:000,012,345".
            string strID = userid.ToString( "D9" );

            string strAddLineID = string.Empty;

            for( int i = 0; i < strID.Length; ++i )
            {
                if( 0 < i && i % 3 == 0 )
                {
                    strAddLineID += ",";
                }

                strAddLineID += strID[i];
            }

            m_sUserID.text = "ID:"+strAddLineID;
        }
        else
        {
            m_sUserID.text = string.Empty;
        }
    }
	
    /// <summary>ステップ設定</summary>
    public void OnGotoHome()
    {
        // Acted on by Wait on the next frame, but only while the step is eWAIT.
        m_bNext = true;
    }

	// データクリアボタンのイベント
	public void OnReset()
	{
		PopupManager.CreateYesNo( "アプリ内のデータをリセットします。\r\nよろしいですか？\r\n[ffff00](セーブデータは削除されません)[-]", delegate( EAction act )
		{
			if( EAction.ePROGRESS == act )
			{
				// On confirmation the movie button is hidden at once. m_bExistMovie keeps the
				// value computed in Start.
				m_sMovieButton.gameObject.SetActive( false );
				FileManager.Delete( LocalDirectory.CachesDirectoryPath );
			}
		},
		ESEMenuKind.eWINDOW_OPEN );
	}
	
	/// <summary>
	/// Callback for the server-path request made in DownloadCDN. Success needs both an ePROGRESS
	/// result and a non-empty GameDefine.APIPath.
	/// </summary>
	private void DownloadAccessPath( EAction act )
	{
		bool res = false;
		if( act == EAction.ePROGRESS )
		{
			if( !string.IsNullOrEmpty( GameDefine.APIPath ) )
			{
				res = true;
			}
		}
				
		// On failure, the popup's close handler restarts the whole eDOWNLOAD_CDN step, which
		// resets the path to the default and asks again.
		if( res == true ) 
		{
			SetStep( EStep.eSERVER_CHECK );
		}
		else 
		{
			// エラー
			PopupManager.Create( "接続先が見つかりませんでした。", delegate( EAction result ) { SetStep( EStep.eDOWNLOAD_CDN ); }, ESEMenuKind.eWINDOW_OPEN );
		}
	}
	
	/// <summary>
	/// サーバーチェック完了コールバック
	/// </summary>
	/// <param name="act">サーバーからのレスポンス</param>
	private void ServerCheckComplete( EAction act )
	{
		// Anything other than ePROGRESS re-enters eSERVER_CHECK at substep 0, so the status
		// request is sent again on the next frame, with no limit on retries.
		if( act == EAction.ePROGRESS )
		{
			// サーバーステータスはOK
			InitWait();
		}
		else
		{
			// サーバーステータスがNG側
			SetStep( EStep.eSERVER_CHECK );	// リトライ
		}
	}
	
	/// <summary>
	/// ロード中状態とタイトル表示状態を切り替える
	/// </summary>
	private void SwitchEnable( bool enable )
	{
		m_sTouchScreen.gameObject.SetActive		( enable );
		m_sTouchScreenText.gameObject.SetActive	( enable );
		m_sLoadInfo.gameObject.SetActive		( !enable );
		m_sGauge.gameObject.SetActive			( !enable );
		m_sLoadingObj.SetActive					( !enable );
		m_goTitleObj.SetActive					( enable );
		m_sResetButton.gameObject.SetActive( enable );
		m_sTransferButton.gameObject.SetActive	( enable );
		m_sOpenRuleButton.gameObject.SetActive	( enable );
		// The movie button needs all three conditions: the title layout shown, the TITLEMOVIE pref
		// written by IsTutorial, and the movie file found at Start.
		m_sMovieButton.gameObject.SetActive	( enable && PlayerPrefs.HasKey("TITLEMOVIE") && m_bExistMovie );
		m_bNext = false;
		m_quitKey.EnableKey = enable;
	}

	/// <summary>
	/// ローディングからタイトルへ移行
	/// </summary>
	private void InitWait()
	{
		ModifyUserInfo();
		
		// This also clears m_bNext, so after a failure the player must tap again before the flow
		// restarts.
		SwitchEnable( true );
		
		// HTTPリクエストはこれ以上行わない
		NetworkManager.Cancel();
		// SetStep resets m_iSubstep, so a later tap re-enters every step from eINIT.
		SetStep( EStep.eWAIT );

		// ゲージをゼロ状態
		m_sGauge.fillAmount = 0;
		// The waiting title screen keeps the display awake at 20 fps. Wait restores the system
		// sleep setting and drops to 10 fps once the player taps.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate = 20;
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		// One step method runs per frame, and a step change takes effect on the next frame.
		switch( m_eStep )
		{
		case EStep.eDOWNLOAD_CDN:		DownloadCDN();			break;
		case EStep.eSERVER_CHECK:		ServerCheck();			break;
		case EStep.eWAIT:				Wait();					break;
		case EStep.eDOWNLOAD_TIPS:		DownloadTips();			break;
		case EStep.eDOWNLOAD_ASSET:		Download();				break;
		case EStep.eDOWNLOAD_LOCAL:		LoadLocalMaster();		break;
		case EStep.eLOGINCHECK:			LoginCheck();			break;
		case EStep.eCREATE:				Create();				break;
		case EStep.eLOGIN:				Login();				break;
		case EStep.eDOWNLOAD_MASTERDATA:DownloadMasterData();	break;
		case EStep.eDOWNLOAD_USERDATA:	DownloadUserData();		break;
		case EStep.eTEXT:				DownloadText();			break;
		case EStep.eLOAD_SCENE:			LoadScene();			break;
		case EStep.eEND:				break;
		case EStep.eERROR:				break;
		}
		
		// ゲージ更新
		if (m_iDownloadNum > 0)
		{
			// Progress is finished files plus the current step's partial count, divided by the
			// total from DownloadCheck plus any asset files added by Download. For example, 10
			// done, 5 in progress and 40 in total gives 0.375, shown as about 37.50 percent. The
			// m_iDownloadNum check prevents division by zero before DownloadCheck runs.
			m_sGauge.fillAmount	= (float)(m_iDownloadComplete + m_iDownloadNow) / (float)m_iDownloadNum;
			m_sLoadInfo.text	= m_sDownloadMessage + "(" + m_sGauge.fillAmount.ToString("P2") + ")";
		}
	}

	/// <summary>
	/// Decides from tutorial flags where the player resumes. Returns true only when it loads the
	/// first tutorial quest or the item-get stage is still open. When it returns false, LoadScene
	/// requests the home scene.
	/// </summary>
	bool IsTutorial()
	{
		int set = 0;
		int no	= 1;
		bool res= false;

		// 1回目のクエスト終了まで
		if( false == GameStateManager.Tutorial.IsClear( ETutorial.eMAIN_1ST_QUEST ) )
		{
			// クエスト指定
			set = 1;
			// GetNext returns 0 when the quest is already cleared, so no quest is loaded and the
			// result stays false.
			no	= GetNext( set );
			
			if( 0 < no )
			{
				QuestManager	.Load		( set, no, QuestManager.EMode.eNORMAL );

				res = true;
			}
		}

		// とびらを開けた
		else if( false == GameStateManager.Tutorial.IsClear( ETutorial.eMAIN_ITEM_GET ) )
		{
			GameStateManager.ChangeLastFieldMap	();

			res = true;
		}

		// 2回目のクエスト終了まで
		else if( false == GameStateManager.Tutorial.IsClear( ETutorial.eMAIN_2ND_QUEST ) )
		{
			// This branch and the next change the field map but leave res false, so LoadScene
			// still requests the home scene.
			GameStateManager.ChangeLastFieldMap	();
		}
		
		// メニューを開いた後、3回目のクエスト終了まで
		else if( true == GameStateManager.Tutorial.IsClear( ETutorial.eMAIN_MENU )
		 && false == GameStateManager.Tutorial.IsClear( ETutorial.eMAIN_3RD_QUEST ) )
		{
			GameStateManager.ChangeLastFieldMap	();
		}

		// メニューを開いた
		if( true == GameStateManager.Tutorial.IsClear( ETutorial.eMAIN_MENU )
		 && false == PlayerPrefs.HasKey( "TITLEMOVIE" ) )
		{
			// Written once the menu tutorial is cleared. SwitchEnable reads this key to allow the
			// movie button on later title screens.
			PlayerPrefs.SetInt( "TITLEMOVIE", 1 );
			PlayerPrefs.Save();
		}
		
		return res;
	}

	/// <summary>
	/// Returns the scenario number to play next for the quest. It gives 1 when the quest has no
	/// record and 0 when the quest is cleared. Otherwise it gives the highest scenario number, plus
	/// one if that scenario is cleared. Examples: scenarios 1 and 2 both cleared gives 3; scenario
	/// 2 uncleared gives 2; an empty scenario list gives 0.
	/// </summary>
	int GetNext( int questID )
	{
		int no					= 0;
		QuestInfo	info		= GameStateManager.Quest.Find( questID );
		
		// チュートリアル用のクエストが受注されていない
		if( info == null )
		{
			no = 1;
		}
		// クリア済み
		else if( 0 < info.clear )
		{
		}
		// クリアしていない
		else
		{
			bool clear = false;
			
			foreach( QuestStatusInfo item in info.scenario )
			{
				if( no < item.no )
				{
					no		= item.no;
					clear	= ( 0 < item.clear );
				}
			}
			
			if( clear )
			{
				no++;
			}
		}

		return no;
	}

	#region 引き継ぎ関連
	public void OnSelectTransfer()
	{
		m_bNext						= false;
		// Re-enables the tap area's collider so the title screen accepts a start tap again.
		m_sTouchScreen.collider.enabled	= true;
	}
	#endregion

	#region Noah関連

	/// <summary>
	/// Noahのバナーを表示する
	/// </summary>
	public void OnNoahConnect()
	{
		DispNoah();
	}

	private void DispNoah()
	{
		// バナー表示OFFなら表示しない
		if( false == NoahUnity.Noah.Instance.GetBannerFlag() ) { return; }

		// ここから	「横スクロールのバナーの表示位置を調整する」
		bool hires		= Screen.width > 1366;
		// Shifts the banner by half the screen width beyond a 960-pixel base, with the base
		// doubled above 1366 pixels wide. For example, 1280 gives 160 and 2048 gives 64. Anything
		// narrower than the base gives 0.
		int addoffx		= Mathf.Max( Screen.width - ( 960 * ( hires ? 2 : 1 ) ), 0 ) / 2;
		int addoffy		= 0;
		var BannerSize	= NoahUnity.Noah.BannerSize.DARK_BOTTOM;		// デフォルトはダーク

		NoahUnity.Noah.Instance.SetBannerEffect( NoahUnity.Noah.BannerEffect.SLIDE );
		NoahUnity.Noah.Instance.GetBannerView( BannerSize, addoffx, addoffy );
		// ここまで	「横スクロールのバナーの表示位置を調整する」
		
		UnityEngine.Debug.Log( "DispNoah" );
	}

	/// <summary>
	/// 起動時のURLスキームを取得する
	/// </summary>
	public string GetURLScheme()
	{
		string uri = "hoge";

		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// インテント取得
		AndroidJavaObject intent = activity.Call<AndroidJavaObject>("getIntent");
		// The intent's data URI is returned only when the activity was started with a VIEW action;
		// otherwise uri keeps its initial value.
		if( null != intent )
		{
			// インテントのアクションを取得
			string action = intent.Call<string>("getAction");

			// URLスキームで起動しているかどうか確認
			if( "android.intent.action.VIEW" == action )
			{
				// Uri文字列を取得
				uri = intent.Call<AndroidJavaObject>("getData").Call<string>("toString");
			}
		}
		
		return uri;
	}

	#endregion
}
