using UnityEngine;

/// <summary>
/// プレゼント画面リストアイテム.
/// </summary>
public class PresentListItem : MonoBehaviour {


    /// <summary>
    /// 最後に読んだS.ID保存キー.
    /// </summary>
    const string LAST_READ_KEY = "PresentReadID";


    /// <summary>
    /// 新着Spriteアイコン.
    /// </summary>
    public UISprite m_sNewIcon;

    /// <summary>
    /// アイコン.
    /// </summary>
    public UITexture m_sIcon;

    /// <summary>
    /// プレゼント名.
    /// </summary>
    public UILabel m_sName;

    /// <summary>
    /// 日付.
    /// </summary>
    public UILabel m_sDate;

    /// <summary>
    /// アイテム説明.
    /// </summary>
    public UILabel m_sDetail;

    /// <summary>
    /// API情報.
    /// </summary>
    private PresentInfo m_sInfo;


    /// <summary>
    /// Is the present newer than the last read one?
    /// </summary>
    /// <returns><c>true</c>, if new, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    public static bool IsNew( int id ){
        // Never opend
        if( !PlayerPrefs.HasKey( LAST_READ_KEY ) ){
            // With no stored ID nothing is marked new, so a first visit shows no new icons; the
            // key is only written by SetLastReadID after a list is built.
            return false;
        }
        
        // check
        return PlayerPrefs.GetInt( LAST_READ_KEY ) < id;
    }


    /// <summary>
    /// Sets the last read ID.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public static void SetLastReadID( int id ){

        // Not larger than the local cache
        if( PlayerPrefs.GetInt( LAST_READ_KEY, -1 ) >= id ){
            // The stored ID only ever grows; an older or equal ID, including a duplicate, leaves
            // it unchanged. The -1 default lets an ID of 0 be stored the first time.
            return;
        }

        // update.
        PlayerPrefs.SetInt( LAST_READ_KEY, id );
    }

    

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="info">API情報.</param>
	public void Init( PresentInfo info ) {

		m_sInfo = info;

        // Must run before CreateList calls SetLastReadID with the list maximum, or every item
        // would read as already seen.
        m_sNewIcon.gameObject.SetActive( IsNew( (int)info.id ) );
		m_sName.text = info.title;
		
        m_sDetail.text = info.detail;
        
		// 日付フォーマット
		System.DateTime date = System.DateTime.Parse( info.present_date );
		// Zero-padded date, e.g. 2024-3-7 shows as 2024/03/07. Parse throws on a malformed date
		// string.
		m_sDate.text = string.Format( "{0:D4}/{1:D2}/{2:D2}", date.Year, date.Month, date.Day );
		
		// 名前を変更
		this.gameObject.name = info.id.ToString ( "D5" );

		// テクスチャ読み込み
		AttachAssetBundleTexture.Set( m_sIcon,
                                      GameStateManager.GetCommonIconTexturePath( info.icon, true ), null, true );
    }


    /// <summary>
    /// 受け取りボタン.
    /// </summary>
    public void OnReceiveButton(){
        // Finds the first PresentManager in the scene; assumes exactly one is loaded.
        PresentManager manager = FindObjectOfType<PresentManager>();
        manager.OnReceive( m_sInfo.id );
    }
}
