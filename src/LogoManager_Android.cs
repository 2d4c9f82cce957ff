/*
 * On Android it looks for the expansion file storage path and starts a download when the main or
 * patch file path is missing. It then always loads the "Logo" scene, even when no storage path was
 * found.
 */
using UnityEngine;

public class LogoManager_Android : MonoBehaviour
{
	float m_fWaitTime = 2.0f;

	void Awake()
	{
		string expPath = GooglePlayDownloader.GetExpansionFilePath();
		if (expPath == null) {
			Debug.Log("Storage Not Enough");
		} else {
			string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);
			
			Debug.Log("OBB DownloadStart");
			// A null for either path means that file is not present, so a download is started.
			if (mainPath == null || patchPath == null) {
				GooglePlayDownloader.FetchOBB();
			}
			Debug.Log("OBB DownloadEnd");
		}

		OnNext();
	}

	public void OnNext()
	{
		Debug.Log( "Next" );
		Application.LoadLevel( "Logo" );
		Destroy( this );
	}
}
