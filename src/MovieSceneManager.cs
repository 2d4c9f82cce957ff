/*
 * Shows the opening movie after first downloading the assets it needs. Start stops the BGM and
 * runs the Download coroutine. Success switches from the loading view to the movie. Failure offers
 * a retry popup, whose answer either reruns Download or moves on. Update lets the player leave
 * once playback ends or a key is pressed.
 */
using UnityEngine;
using System.Collections;

public class MovieSceneManager : MonoBehaviour {
	[SerializeField] public GameObject	m_loadingObject;		///< ローディング表示オブジェクト.
	[SerializeField] public GameObject	m_movieObject;			//< ムービーオブジェクト.

	[SerializeField] public CriManaPlayer	m_manaPlayer;		//< CriManaPlayer 本体.

	/// <summary>
	/// Seconds since the movie was shown.
	/// </summary>
	float			m_wait = 0;
	/// <summary>
	/// Set by Download once assets are ready; Update switches from the loading icon to movie
	/// handling when it becomes true.
	/// </summary>
	private bool	m_play = false;

	void Start() {
		Sound_Manager.BGM.Stop(0);
		StartCoroutine(Download());
	}

	IEnumerator	Download()
	{		
		AssetDownloader_Data	downloader	= gameObject.AddComponent<AssetDownloader_Data>();
		// The flag is cleared first so version info is refreshed only on the first pass, not on
		// retries.
		if( GameStateManager.IsTitleMovieScene == true ){
			GameStateManager.IsTitleMovieScene = false;
			yield return StartCoroutine(downloader.UpdateVersionInfo());
		}
		yield return StartCoroutine(downloader.Download(EAssetDownloadTiming.eOPENING));

		var		ret		= false;
		switch (downloader.Result)
		{
		case EDownloadResult.eSUCCESS:
		// eNONE counts as success, like eSUCCESS.
		case EDownloadResult.eNONE:
			ret = true;
			break;
			
		default:
			ret = false;
			break;
		}
		Destroy(downloader);

		if (ret == true)
		{
			m_loadingObject.SetActive(false);
			m_movieObject.SetActive(true);
			m_play = true;
		}
		else
		{
			var		result	= new PopupManager.Result(RetryConfirm);
			PopupManager.CreateYesNo("データの読み込みに失敗しました。\r\n再読み込みしますか？", result, ESEMenuKind.eWINDOW_OPEN);
		}
	}


	/// 再読み込み確認.
	void		RetryConfirm(EAction act)
	{
		if (act == EAction.ePROGRESS)
		{
			StartCoroutine(Download());
		}
		else
		{
			NextScene();
		}
	}


	void Update()
	{
		if(m_play == true){
			m_wait += Time.deltaTime;
			// For the first 2 seconds no input or end of playback can leave the scene.
			if(m_wait < 2.0f){
				return;
			}
			if(Input.anyKeyDown || m_manaPlayer.GetStatus() == CriManaPlayer.Status.PlayEnd){
				NextScene();
			}
		}
		else{
			// Repeats the request every frame while assets are still loading.
			ConnectingIcon.DispRequest();
		}
	}

	/// 次のシーン.
	void		NextScene()
	{
		// Coming from Title returns there; otherwise the player goes to the last field map, and
		// the TITLEMOVIE key is recorded.
		if (SceneChanger.Instance.PrevScene == "Title")
		{
			SceneChanger.Request(ESceneID.eTITLE, false);
		}
		else
		{
			GameStateManager.ChangeLastFieldMap();
			//起動確認はタイトルが出る前にやるので
			//タイトルムービー後では初回起動の方がありえる
			if(PlayerPrefs.HasKey("TITLEMOVIE") == false){
				PlayerPrefs.SetInt("TITLEMOVIE", 1);
				PlayerPrefs.Save();
			}
		}
	}
}
