/*
 * Drives the startup sequence, from the server lookup to the first scene, as a step machine run
 * once per frame. Update calls one handler for m_eStep, and each handler uses m_iSubstep to send a
 * request or start a loader once and then poll it. The server path comes first, then server
 * status, then InitWait, which rebuilds the loaders, counts their files and picks login or account
 * creation. After login come assets, local master, text, master data, user data and the scene
 * load. Download failures, and account request results other than ePROGRESS, call InitWait again.
 */
using UnityEngine;
using System;

public class DownloadManager : MonoBehaviour {

	public enum EStep
	{
		eDOWNLOAD_CDN = 0,
		eSERVER_CHECK,	// サーバー接続チェックへ
		eDOWNLOAD_ASSET,// アセットダウンロードダイアログ
		eDOWNLOAD_LOCAL,// ローカルネイティヴローディング
		eLOGINCHECK,
		eCREATE,
		eLOGIN,
		eDOWNLOAD_MASTERDATA,
		eDOWNLOAD_USERDATA,
		eTEXT,
		eLOAD_SCENE,
		eERROR,
		eEND,
	}

	private	enum ESubStep : int {
		eINIT = 0,
		eEXEC,
	}

	private const string		s_sLOADLOCAL	= "データを読み込んでいます...";

	private MasterDataLoader			m_sLocalMasterLoader;
	private AssetDownloaderEx           m_sAssetDownloader      = null;
	private TitleDownloadMaster			m_sMasterDownloader		= null;
	private TitleDownloadUserData		m_sUserDataDownloader	= null;

	/// <summary>
	/// m_eStep is never initialised, so it starts at 0, which is eDOWNLOAD_CDN, and the first
	/// Update sends the server path request.
	/// </summary>
	private EStep		m_eStep;
	private int			m_iSubstep;
	/// <summary>
	/// m_iDownloadNum is the total file count gathered by DownloadCheck and the asset check,
	/// m_iDownloadComplete adds up each finished stage, and m_iDownloadNow holds the running count
	/// of the current stage and is cleared by SetStep.
	/// </summary>
	private int			m_iDownloadNum;
	private int			m_iDownloadComplete;
	private int			m_iDownloadNow;


	//---------------------
	//private
	//---------------------
	private void ReceiveUserData( EAction act )
	{
		if( act != EAction.ePROGRESS )
		{
			this.InitWait();
		}
	}

	void Start()
	{
		//音楽
		Sound_Manager.BGM.Stop( 0f );
		Sound_Manager.SE.LoadMenuSE();

		// ランチャー確実にリセットしておく
		LauncherManager.Reset();
	}

	private void DownloadAccessPath( EAction act )
	{
		// Only an ePROGRESS result with a non-empty APIPath counts as found; otherwise a popup is
		// shown, and closing it restarts from eDOWNLOAD_CDN.
		bool	bAccess	= false;
		if( act == EAction.ePROGRESS )
		{
			if( string.IsNullOrEmpty( GameDefine.APIPath ) == false )
			{
				bAccess	= true;
			}
		}

		if( bAccess )
		{
			this.SetStep( EStep.eSERVER_CHECK );
		}
		else
		{
			string message = "接続先が見つかりませんでした。";
			PopupManager.Create( message, delegate( EAction result )
			{
				this.SetStep( global::DownloadManager.EStep.eDOWNLOAD_CDN );
			}, ESEMenuKind.eWINDOW_OPEN );
		}
	}

	private void ServerCheckComplete( EAction act )
	{
		// ePROGRESS moves on through InitWait; any other result re-enters eSERVER_CHECK, which
		// sends the status request again on the next frame.
		if( act == EAction.ePROGRESS )
		{
			this.InitWait();
		}
		else
		{
			this.SetStep( EStep.eSERVER_CHECK );
		}
	}

	private void InitWait()
	{
		NetworkManager.Cancel();
		this.DownloadCheck();
		this.LoginSelect();
	}

	//---------------------
	//ダウンロード
	//---------------------
	void Update()
	{
		switch( m_eStep )
		{
		case EStep.eDOWNLOAD_CDN:
			this.DownloadCDN();
			break;
		case EStep.eSERVER_CHECK:
			this.ServerCheck();
			break;
		case EStep.eDOWNLOAD_ASSET:
			this.Download();
			break;
		case EStep.eDOWNLOAD_LOCAL:
			this.LoadLocalMaster();
			break;
		case EStep.eLOGINCHECK:
			this.LoginCheck();
			break;
		case EStep.eCREATE:
			this.Create();
			break;
		case EStep.eLOGIN:
			this.Login();
			break;
		case EStep.eDOWNLOAD_USERDATA:
			this.DownloadUserData();
			break;
		case EStep.eDOWNLOAD_MASTERDATA:
			this.DownloadMasterData();
			break;
		case EStep.eTEXT:
			this.DownloadText();
			break;
		case EStep.eLOAD_SCENE:
			this.LoadScene();
			break;
		case EStep.eEND:
			break;
		case EStep.eERROR:
			break;
		}
	}

    //---------------------
    //ダウンロード
    //---------------------
    private void SetStep( EStep next )
	{
		m_eStep			= next;
		m_iSubstep		= (int)ESubStep.eINIT;
		m_iDownloadNow	= 0;
	}

	private void DownloadCDN()
	{
		switch( m_iSubstep )
		{
		case (int)ESubStep.eINIT:
			GameDefine.APIPath   = GameDefine.DefaultPath;
			NetworkManager.ServerPath( new APIResult( this.DownloadAccessPath ) );
			m_iSubstep++;
			break;
		case (int)ESubStep.eEXEC:
			// Nothing advances here; the step changes only from the DownloadAccessPath callback.
			if( NetworkManager.IsExec() ) {
				// 通信中
			} else {
				break;
			}
			break;
		}
	}

	private void ServerCheck()
	{
		switch( m_iSubstep )
		{
		case (int)ESubStep.eINIT:
			NetworkManager.ServerStatus( new APIResult( this.ServerCheckComplete ) );
			m_iSubstep++;
			break;
		// Waits; only the ServerCheckComplete callback moves the step on.
		case (int)ESubStep.eEXEC:
			break;
		}
	}

	private void DownloadCheck()
	{
		// Existing loaders are destroyed and recreated, so each InitWait starts with fresh
		// components and a fresh count. The total is the number of text kinds plus the files
		// reported by the three loaders; assets are added later in Download.
		m_iDownloadComplete	= 0;
		m_iDownloadNum		= 0;

		// マスター
		if( null != m_sMasterDownloader ) {
			Destroy( m_sMasterDownloader );
		}
		m_sMasterDownloader = gameObject.AddComponent<TitleDownloadMaster>();
		m_sMasterDownloader.Check();

		// ユーザー
		if( null != m_sUserDataDownloader ) {
			Destroy( m_sUserDataDownloader );
		}
		m_sUserDataDownloader = gameObject.AddComponent<TitleDownloadUserData>();
		m_sUserDataDownloader.Check();

		// ローカル
		if( null != m_sLocalMasterLoader ) {
			Destroy( m_sLocalMasterLoader );
		}
		m_sLocalMasterLoader = gameObject.AddComponent<MasterDataLoader>();

		m_iDownloadNum	+= TextManager.Kind;
		m_iDownloadNum	+= m_sMasterDownloader.FileNum;
		m_iDownloadNum	+= m_sUserDataDownloader.FileNum;
		m_iDownloadNum	+= m_sLocalMasterLoader.FileNum;
	}

	private void Download()
	{
		switch( m_iSubstep )
		{
		case (int)ESubStep.eINIT:
			// ダウンローダ作ってチェック開始する
            m_sAssetDownloader = gameObject.AddComponent<AssetDownloaderEx>();
            m_sAssetDownloader.Check();
			m_iSubstep++;
			break;
		case (int)ESubStep.eEXEC:
            // Once the check is done, a positive FileNum adds to the total and starts the
            // download; zero jumps straight to substep 3, which removes the loader and moves on.
            if (!m_sAssetDownloader.IsExec) {
				if( 0 < m_sAssetDownloader.FileNum )
				{
					m_iDownloadNum	+= m_sAssetDownloader.FileNum;
					m_sAssetDownloader.Download();
					m_iSubstep++;
				}
				else
				{
					m_iSubstep	= 3;	// 一個もないのでスキップ
				}
			}
			break;
		case 2:
			// CompleteNum is copied every frame so the running count stays current, and it is
			// added to the completed total only on success.
			m_iDownloadNow	= m_sAssetDownloader.CompleteNum;
            if (m_sAssetDownloader.IsEnd) {
                if (m_sAssetDownloader.Result != EDownloadResult.eSUCCESS) {
                    // 削除
                    Destroy(m_sAssetDownloader);
					// A failed download removes the loader and reruns InitWait, which restarts
					// from the login selection.
					this.InitWait();
                } else {
					m_iDownloadComplete	+= m_iDownloadNow;
					m_iDownloadNow		= 0;
					m_iSubstep++;
				}
			}
			break;
		case 3:
            // 削除
            Destroy(m_sAssetDownloader);
			this.SetStep( EStep.eDOWNLOAD_LOCAL );
			break;
		}
	}

	private void LoadLocalMaster()
	{
		switch( m_iSubstep )
		{
		case (int)ESubStep.eINIT:
			// The master, user-data and local loaders exist only after DownloadCheck, so InitWait
			// must have run before this step or the two download steps.
			m_sLocalMasterLoader.DownloadStart();
			m_iSubstep++;
			break;
		case (int)ESubStep.eEXEC:
			m_iDownloadNow	= m_sLocalMasterLoader.CompleteNum;
			if( m_sLocalMasterLoader.IsFinished == false )
			{
			}
			else
			{
				m_iDownloadComplete	+= m_iDownloadNow;
				// After the local master comes text, then master data, then user data, which is
				// not the order of the enum.
				this.SetStep( EStep.eTEXT );
			}
			break;
		}
	}

	private void LoginCheck()
	{
		switch( m_iSubstep ) {
		case 0:
			// ユーザーステータス取得処理
			NetworkManager.UserCheck( new APIResult( this.ReceiveUserData ) );
			m_iSubstep ++;
			break;
		case 1:
			if( !NetworkManager.IsExec() ) {
				// A linked account goes to login; any other status goes to account creation first.
				if( GameStateManager.User.status.account == (int)EUserStatus.eLINKED ) {
					// ログイン処理
					this.SetStep( EStep.eLOGIN );
				} else {
					// 新規作成
					this.SetStep( EStep.eCREATE );
				}
				break;
			}
			break;
		}
	}

	private void Login()
	{
		switch( m_iSubstep )
		{
		case 0:
			NetworkManager.UserLogin( new APIResult( this.ReceiveUserData ) );
			m_iSubstep ++;
			break;
		case 1:
			if( !NetworkManager.IsExec() ) {
				this.SetStep( EStep.eDOWNLOAD_ASSET );
				break;
			}
			break;
		}
	}

	private void Create()
	{
		switch( m_iSubstep )
		{
		case 0:
			// Clears all stored PlayerPrefs, zeroes the user ID and makes a new GUID by hashing
			// the device identifier together with the current time, then sends the create request;
			// login follows once the request finishes.
			PlayerPrefs.DeleteAll();
			GameStateManager.UserID	= 0;
			GameStateManager.GUID									= Util.ToMD5HashString( SystemInfo.deviceUniqueIdentifier + DateTime.Now.ToString() );
			NetworkManager.UserCreate( new APIResult( this.ReceiveUserData ) );
			m_iSubstep ++;
			break;
		case 1:
			if( !NetworkManager.IsExec() ) {
				this.SetStep( EStep.eLOGIN );
				break;
			}
			break;
		}
	}

	private void DownloadMasterData()
	{
		switch( m_iSubstep )
		{
		case (int)ESubStep.eINIT:
			// チェック開始する
			m_sMasterDownloader.DownloadStart();
			m_iSubstep++;
			break;
		case (int)ESubStep.eEXEC:
			m_iDownloadNow	= m_sMasterDownloader.CompleteNum;
			if( !m_sMasterDownloader.IsEnd )
			{
			}
			else
			{
				// 終った
				if( m_sMasterDownloader.Result == EDownloadResult.eSUCCESS )
				{
					m_iDownloadComplete	+= m_iDownloadNow;
					this.SetStep( EStep.eDOWNLOAD_USERDATA );
				}
				else
				{
					this.InitWait();
				}
			}
			break;
		}
	}

	private void DownloadUserData()
	{
		switch( m_iSubstep )
		{
		case (int)ESubStep.eINIT:
			// ダウンローダ作ってチェック開始する
			m_sUserDataDownloader.DownloadStart();
			m_iSubstep++;
			break;
		case (int)ESubStep.eEXEC:
			m_iDownloadNow	= m_sUserDataDownloader.CompleteNum;
			if( !m_sUserDataDownloader.IsEnd )
			{
			}
			else
			{
				// 終った
				if( m_sUserDataDownloader.Result == EDownloadResult.eSUCCESS )
				{
					m_iDownloadComplete	+= m_iDownloadNow;
					this.SetStep( EStep.eLOAD_SCENE );
				}
				else
				{
					this.InitWait();
				}
			}
			break;
		}
	}

	private void DownloadText()
	{
		switch( m_iSubstep )
		{
		case (int)ESubStep.eINIT:
			TextManager.Download();
			m_iSubstep++;
			break;
		case (int)ESubStep.eEXEC:
			m_iDownloadNow	= TextManager.LoadCompleteNum;
			if( TextManager.IsDownloadEnd )
			{
				m_iDownloadComplete	+= m_iDownloadNow;
				this.SetStep( EStep.eDOWNLOAD_MASTERDATA );
			}
			break;
		}
	}

	private void LoadScene()
	{
		Screen.sleepTimeout	= SleepTimeout.SystemSetting;
		Sound_Manager.SE.LoadMenuSE();

		// プレイヤー名を埋め込む
		MasterData.Chara.SetHeroName( GameStateManager.User.name );

		// A pending NextSceneName is used once and then cleared; otherwise the home scene is
		// requested.
		if( string.IsNullOrEmpty( GameStateManager.NextSceneName ) == false )
		{
			SceneChanger.Request( GameStateManager.NextSceneName, false );
			GameStateManager.NextSceneName	= string.Empty;
		}
		else
		{
			SceneChanger.Request( ESceneID.eHOME, false );
		}
		this.SetStep( EStep.eEND );
	}

	private void LoginSelect()
	{
		// A positive stored user ID goes through the server-side user check; zero or less starts a
		// new account.
		if( 0 < GameStateManager.UserID )
		{
			this.SetStep( EStep.eLOGINCHECK );
		}
		else
		{
			// Without a user id the create request is sent here, and the Create step only waits
			// for it to finish.
			PlayerPrefs.DeleteAll();
			GameStateManager.UserID	= 0;
			GameStateManager.GUID									= Util.ToMD5HashString( SystemInfo.deviceUniqueIdentifier + DateTime.Now.ToString() );
			NetworkManager.UserCreate( new APIResult( this.ReceiveUserData ) );
			this.SetStep( EStep.eCREATE );
			// Applied after SetStep, which resets the substep to 0; swapping these two lines would
			// make Create send a second create request.
			m_iSubstep ++;
		}
	}
}
