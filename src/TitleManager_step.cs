/*
 * Step methods for the title state machine. SetStep switches the step, logs how long the previous
 * step took, and resets the substep and the in-progress count. DownloadTips fetches tips, and
 * DownloadCheck then creates fresh master, user-data and local-master loaders and sums their file
 * counts with the text count into the gauge total, before LoginSelect chooses login or account
 * creation. Login leads to the asset download, whose file count is added to the total, then to
 * local master data, text, master data and user data. Each of these folds its completed count into
 * m_iDownloadComplete before moving on. LoadScene ends the chain by requesting the next scene and
 * parking in eEND.
 */
using System;
using UnityEngine;
using NoahUnity;

/// <summary>
/// タイトル管理
/// </summary>
public partial class TitleManager : MonoBehaviour
{
	#region ステップ管理
	/// <summary>
	/// The stopwatch times each step from one SetStep call to the next. Resetting m_iSubstep makes
	/// the new step start at eINIT, and zeroing m_iDownloadNow drops the finished step's partial
	/// count from the gauge.
	/// </summary>
	private void SetStep( EStep next )
	{
        m_sStopWatch.Stop();


        long iElapsedMilliSecond = m_sStopWatch.ElapsedMilliseconds;
        UnityEngine.Debug.LogWarning( "ロード時間 " + m_eStep + " : " + iElapsedMilliSecond + "msec" );

        m_eStep = next;
		m_iSubstep = 0;

		m_iDownloadNow = 0;
        m_sStopWatch.Reset();
        m_sStopWatch.Start();
	}
	#endregion

	#region DownloadCDN
	/// <summary>
	/// ステップDOWNLOAD_CDN
	/// 起動時、最初に接続しに行く接続先を取得する
	/// </summary>
	private void DownloadCDN()
	{
		switch( m_iSubstep )
		{
		// 初期化
		case ( int )ESubStep.eINIT:
			// デフォルトパス設定
			GameDefine.APIPath = GameDefine.DefaultPath;

			// サーバーパスの取得
			NetworkManager.ServerPath( new APIResult( DownloadAccessPath ) );
			++m_iSubstep;
			break;
			
		// 通信待ち
		case ( int )ESubStep.eEXEC:
			// Nothing is polled here; only the DownloadAccessPath callback moves this step on.
			break;
			
		}
	}
	#endregion
	
	#region ServerCheck
	/// <summary>
	/// ステップSERVER_CHECK
	/// 起動時、最初に接続しに行くサーバーのメンテや死活監視を確認する
	/// </summary>
	private void ServerCheck()
	{
		switch( m_iSubstep )
		{
		// 初期化
		case ( int )ESubStep.eINIT:
			// Only ServerCheckComplete moves the flow on; the eEXEC and default cases just wait.
			NetworkManager.ServerStatus( new APIResult( ServerCheckComplete ) );
			m_iSubstep++;
			break;
			
		// 通信待ち
		case ( int )ESubStep.eEXEC:
			break;
			
		default:
			break;
		}
	}
	#endregion
	
	#region wait
	/// <summary>
	/// ステップwait
	/// ゲームスタート状態
	/// スタートが押されたらTIPSの取得に進む
	/// </summary>
	private void Wait()
	{
		// ユーザースタートが押されていない
		if( !m_bNext )
		{
            return;
		}

 		Application.targetFrameRate = 10;
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
       
        // TIPS表示
		SetStep( EStep.eDOWNLOAD_TIPS );
	}
	#endregion

	#region DownloadTips
	/// <summary>
	/// ステップDOWNLOAD_TIPS
	/// TIPS配列を受け取ったあとにログインへ進む
	/// </summary>
	private void DownloadTips()
	{
		switch( m_iSubstep )
		{
		// 初期化
		case ( int )ESubStep.eINIT:
			NetworkManager.TipsList( new APIResult( ReceiveUserData ) );
			m_iSubstep++;
			break;
			
		// 通信待ち
		case ( int )ESubStep.eEXEC:
			// Waits until no request is running. A failed tips request is handled by
			// ReceiveUserData, which returns to the title screen.
			if( NetworkManager.IsExec() )
			{
				break;
			}

            // The loaders and the gauge total are set up before LoginSelect changes the step.
            // SetStep leaves m_iDownloadNum alone, so the total holds for every later download
            // step.
            DownloadCheck();

			DispLoadGauge();


			LoginSelect();

			break;
		}
	}
    #endregion

	#region DownloadCheck
	/// <summary>
	/// 各ダウンロードの総数を確認する
	/// </summary>
	private void DownloadCheck()
	{
		// ダウンロードサイズリセット
		m_iDownloadComplete	= 0;
		m_iDownloadNum		= 0;

		// マスターデータ用
		if (null != m_sMasterDownloader)
		{
			// Loaders left from an earlier attempt are destroyed and replaced, so each tap after a
			// failure starts with fresh loaders and counts.
			Destroy(m_sMasterDownloader);
		}
		m_sMasterDownloader = gameObject.AddComponent<TitleDownloadMaster>();
		m_sMasterDownloader.Check();
		
		// ユーザーデータ
		if (null != m_sUserDataDownloader)
		{
			Destroy(m_sUserDataDownloader);
		}
		m_sUserDataDownloader = gameObject.AddComponent<TitleDownloadUserData>();
		m_sUserDataDownloader.Check();

		// ローカルのマスターデータ
		if (null != m_sLocalMasterLoader)
		{
			Destroy(m_sLocalMasterLoader);
		}
		m_sLocalMasterLoader = gameObject.AddComponent<MasterDataLoader>();


		// The total is text kinds + master files + user-data files + local master files; for
		// example, 3 + 20 + 5 + 12 = 40. Asset files are added later by Download once their count
		// is known.
		m_iDownloadNum += TextManager.Kind;

		// 各総ダウンロード数を取得する
		m_iDownloadNum += m_sMasterDownloader.FileNum;
		m_iDownloadNum += m_sUserDataDownloader.FileNum;
		
		m_iDownloadNum += m_sLocalMasterLoader.FileNum;

		// ゲージリセット
		m_sGauge.fillAmount	= 0.0f;
	}
	#endregion

	#region Download
	/// <summary>
	/// ステップDOWNLOAD
	/// アセットダウンロード
	/// </summary>
	private void Download()
	{
		// eINIT starts the update check and eEXEC waits for it. eEXEC + 1 downloads, and eEXEC + 2
		// destroys the downloader and moves on.
		switch( m_iSubstep )
		{
		// 初期化
		case ( int )ESubStep.eINIT:
			// 新アセットセットアップ
			m_sAssetDownloader = gameObject.AddComponent<AssetDownloaderEx>();
			m_sAssetDownloader.Check();
			
			m_sLoadInfo.text		= m_sAssetDownloader.Info;
			m_sDownloadMessage		= "更新をチェックしています...";
			m_iSubstep++;
			break;
			
		// 通信待ち
		case ( int )ESubStep.eEXEC:
			m_sLoadInfo.text = m_sAssetDownloader.Info;
			if( !m_sAssetDownloader.IsExec )
			{
				// ダウンロード失敗
				if (m_sAssetDownloader.Result != EDownloadResult.eSUCCESS)
				{
					Destroy(m_sAssetDownloader);
					InitWait();
				}
				else
				{
					if (m_sAssetDownloader.FileNum > 0)
					{
						// Asset files join the gauge total only when there is something to
						// download; with none, the download substep is skipped.
						m_iDownloadNum += m_sAssetDownloader.FileNum;
						
						// ダウンロードを開始する
						m_sAssetDownloader.Download();
						
						m_iSubstep++;
					}
					else
					{
						m_iSubstep = (int)ESubStep.eEXEC + 2;
					}
				}
			}
			break;

		// データダウンロード
		case ( int )ESubStep.eEXEC + 1:
			m_iDownloadNow = m_sAssetDownloader.CompleteNum;
			
			m_sDownloadMessage = m_sAssetDownloader.Info;
			if( m_sAssetDownloader.IsEnd )
			{
				if (m_sAssetDownloader.Result != EDownloadResult.eSUCCESS)
				{
					Destroy(m_sAssetDownloader);
					InitWait();
				}
				else
				{
					m_iDownloadComplete += m_iDownloadNow;
					m_iDownloadNow = 0;
					m_iSubstep++;
				}
			}
			break;
		case ( int )ESubStep.eEXEC + 2:
			Destroy(m_sAssetDownloader);
			// ローカルのマスターデータ読み込みに行く
			SetStep( EStep.eDOWNLOAD_LOCAL );
			break;
		}
	}
	#endregion

	/// <summary>
	/// Loads local master data with the MasterDataLoader created in DownloadCheck. It has no
	/// failure branch and continues to the text step once IsFinished is set.
	/// </summary>
	private void LoadLocalMaster()
	{
		switch (m_iSubstep)
		{
			// 初期化
		case (int)ESubStep.eINIT:
			m_sDownloadMessage = s_sLOADLOCAL;
			m_sLocalMasterLoader.DownloadStart();
			m_iSubstep++;
			break;
		case (int)ESubStep.eEXEC:
			m_iDownloadNow = m_sLocalMasterLoader.CompleteNum;
			if( !m_sLocalMasterLoader.IsFinished )
			{
				break;
			}

			// Adding the partial count to m_iDownloadComplete before SetStep zeroes m_iDownloadNow
			// keeps the gauge from dropping back.
			m_iDownloadComplete += m_iDownloadNow;
			SetStep(EStep.eTEXT);
			break;
		}
	}

	#region LoginCheck
	/// <summary>
	/// ステップ LOGINCHECK
	/// アカウントの有無を判定する
	/// </summary>
	private void LoginCheck()
	{
		switch( m_iSubstep )
		{
		// 初期化
		case ( int )ESubStep.eINIT:
			// ログイン情報体取得
			NetworkManager.UserCheck( new APIResult( ReceiveUserData ) );
			m_iSubstep++;
			break;
			
		// 通信待ち
		case ( int )ESubStep.eEXEC:
			if( NetworkManager.IsExec() )
			{
				break;
			}
			
			// アカウント情報がある
			if( GameStateManager.User.status.account == 1 )
			{
				SetStep( EStep.eLOGIN );
			}
			else
			{
				SetStep( EStep.eCREATE );
			}
			
			break;
			
		default:
			break;
		}
	}
	#endregion

	#region Login
	/// <summary>
	/// ステップLOGIN
	/// ログインAPIを叩く
	/// </summary>
	private void Login()
	{
		switch( m_iSubstep )
		{
		// 初期化
		case ( int )ESubStep.eINIT:
			NetworkManager.UserLogin( new APIResult( ReceiveUserData ) );
			m_iSubstep++;
			break;
			
		// 通信待ち
		case ( int )ESubStep.eEXEC:
			if( NetworkManager.IsExec() )
			{
				break;
			}

			// アセットダウンロードに行く
			SetupNoah();
			// SetupNoah runs after the login request completes and passes GameStateManager.UserID
			// to Noah.
			SetStep( EStep.eDOWNLOAD_ASSET );

			break;
			
		default:
			break;
		}
	}
	#endregion
	
	#region Create
	/// <summary>
	/// ステップCREATE
	/// ユーザーを新規作成する
	/// </summary>
	private void Create()
	{
		// eINIT runs only when this step is entered from LoginCheck. LoginSelect sends the create
		// request itself and enters directly at eEXEC.
		switch( m_iSubstep )
		{
		// 初期化
		case ( int )ESubStep.eINIT:
			// Clears every saved pref, including TITLEMOVIE, and resets the user ID before a new
			// account is requested.
			PlayerPrefs.DeleteAll();

			GameStateManager.UserID = 0;

			// GUID生成
			GameStateManager.GUID = Util.ToMD5HashString(SystemInfo.deviceUniqueIdentifier + System.DateTime.Now.ToString() );
			// The request uses the GUID just built from an MD5 hash of the device identifier and
			// the current time.
			NetworkManager.UserCreate( new APIResult( ReceiveUserData ) );
			m_iSubstep++;
			break;
			
		// 通信待ち
		case ( int )ESubStep.eEXEC:
			if( NetworkManager.IsExec() )
			{
				break;
			}

			// ログインにいく
			SetStep( EStep.eLOGIN );
			break;
			
		default:
			break;
		}
	}
	#endregion

	#region DownloadMasterData
	/// <summary>
	/// ステップDOWNLOAD_MASTERDATA
	/// マスターデータダウンロード
	/// </summary>
	private void DownloadMasterData()
	{
		switch( m_iSubstep )
		{
		// 初期化
		case ( int )ESubStep.eINIT:
			// Relies on the loader component created by DownloadCheck during the tips step.
			m_sMasterDownloader.DownloadStart();
			m_iSubstep++;
			break;
			
		// 通信待ち
		case ( int )ESubStep.eEXEC:
			m_iDownloadNow		= m_sMasterDownloader.CompleteNum;
			m_sDownloadMessage	= "ユーザーデータを読み込んでいます...";

			if( !m_sMasterDownloader.IsEnd )
			{
				break;
			}
			// On failure, InitWait returns to the title, and the next tap runs DownloadCheck
			// again, which recreates the loaders.
			if( m_sMasterDownloader.Result == EDownloadResult.eSUCCESS )
			{
				m_iDownloadComplete += m_iDownloadNow;

				// ユーザーデータダウンロードに行く
				SetStep( EStep.eDOWNLOAD_USERDATA );
			}
			else
			{
				InitWait();
			}
			break;
		}
	}
	#endregion
	
	#region DownloadUserData
	/// <summary>
	/// ステップDOWNLOAD_USERDATA
	/// ユーザーデータダウンロード
	/// </summary>
	private void DownloadUserData()
	{
		switch( m_iSubstep )
		{
		// 初期化
		case ( int )ESubStep.eINIT:
			m_sUserDataDownloader.DownloadStart();
			m_iSubstep++;
			break;
			
		// 通信待ち
		case ( int )ESubStep.eEXEC:
			m_iDownloadNow		= m_sUserDataDownloader.CompleteNum;
			m_sDownloadMessage	= "ユーザーデータを読み込んでいます...";

			if( !m_sUserDataDownloader.IsEnd )
			{
				break;
			}
			if( m_sUserDataDownloader.Result == EDownloadResult.eSUCCESS )
			{
				m_iDownloadComplete += m_iDownloadNow;

				// シーンロードに行く
				SetStep( EStep.eLOAD_SCENE );
			}
			else
			{
				InitWait();
			}
			break;
		}
	}
	#endregion

	#region DownloadText
	private void DownloadText()
	{
		switch (m_iSubstep)
		{
			// 初期化
		case (int)ESubStep.eINIT:
			TextManager.Download();
			m_iSubstep++;
			break;
		case (int)ESubStep.eEXEC:
			m_sDownloadMessage	= s_sLOADLOCAL;
			m_iDownloadNow = TextManager.LoadCompleteNum;

			// There is no failure check; the step waits until TextManager reports the download as
			// ended.
			if( TextManager.IsDownloadEnd )
			{
				m_iDownloadComplete += m_iDownloadNow;

				// マスターデータダウンロードに行く
				SetStep(EStep.eDOWNLOAD_MASTERDATA);
			}
			break;
		}
	}
	#endregion

	#region LoadScene
	/// <summary>
	/// ステップLOAD_SCENE
	/// 次のシーンへ移行する
	/// </summary>
	private void LoadScene()
	{
		// A purchase left under way when the game last ended is restored first; its end comes back here.
		if (PurchaseRestoration.Create(LoadScene)) { SetStep( EStep.eEND ); return; }

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Sound_Manager.SE.LoadMenuSE();

		// ユーザー名をキャラ名に反映する
		MasterData.Chara.SetHeroName(GameStateManager.User.name);

		// NextSceneName takes precedence and is cleared once requested. Otherwise IsTutorial may
		// request a quest itself, and the home scene is requested only when it returns false.
		if (false == string.IsNullOrEmpty(GameStateManager.NextSceneName))
		{
			SceneChanger.Request(GameStateManager.NextSceneName, false);
			GameStateManager.NextSceneName = string.Empty;
		}
		else if (false == IsTutorial())
		{
			SceneChanger.Request(ESceneID.eHOME, false);
		}
		
		// シーン切り替えまで待機
		SetStep( EStep.eEND );
	}
	#endregion

	#region 各初期化
	/// <summary>
	/// Noah情報の設定
	/// </summary>
	private void SetupNoah()
	{
		string userid = Noah.Instance.GetNoahID();
		int result = 0;
		// A NOAH ID that does not parse as an int leaves result at 0.
		int.TryParse( userid, out result );
		
		GameStateManager.NOAHID = result;

		// デバイス情報設定
		GameStateManager.DeviceType = SystemInfo.deviceModel;

		NoahUnity.Noah.Instance.SetGUID( GameStateManager.UserID.ToString() );
	}

	/// <summary>
	/// ゲージ表示
	/// </summary>
	private void DispLoadGauge()
	{
		// ローディング表示に切り替える
		SwitchEnable( false );
		
		// バナーを閉じる
		NoahUnity.Noah.Instance.CloseBanner();
		NoahHandler.SetSendObj( null );
        m_sMovieButton.gameObject.SetActive( false );
        m_sLoadInfo.gameObject.SetActive( true );
	}

	/// <summary>
	/// ログイン方法の選択
	/// </summary>
	private void LoginSelect()
	{
		// ユーザーIDがある
		if( GameStateManager.UserID > 0 )
		{
			// ログインチェックに行く
			SetStep( EStep.eLOGINCHECK );
		}
		else
		{
			// ユーザーが存在しない
			PlayerPrefs.DeleteAll();

			GameStateManager.UserID = 0;
				
			// GUID生成
			GameStateManager.GUID = Util.ToMD5HashString(SystemInfo.deviceUniqueIdentifier + System.DateTime.Now.ToString() );
			NetworkManager.UserCreate( new APIResult( ReceiveUserData ) );
				
			// 作成に行く
			SetStep( EStep.eCREATE );
			// SetStep resets the substep to 0, so it is forced to eEXEC here. Create then only
			// waits for the request sent above and skips its own pref clearing and request.
			m_iSubstep = ( int )ESubStep.eEXEC;
		}

		// Set after the step change, since SetStep does not touch the message.
		m_sDownloadMessage = "ログインしています...";
	}
	#endregion
}
