/*
 * Downloads asset bundles and raw files listed in GameStateManager's version data to local
 * storage, recording each entry by path in AssetBundleVersionList or RawAssetVersionList. The
 * public coroutines (a full pass, by path, by path list, by timing, or by one entry) all lead to
 * DownloadAsset. DownloadAsset picks a single-file or split download, and on eVERSION_ERROR it
 * refreshes the version header through UpdateVersionInfo and retries. Progress, info text, the
 * cancel flag and the result are inherited fields shared by every coroutine here, so callers read
 * m_eResult after each nested yield and stop on anything other than eNONE or eSUCCESS.
 */
using System.Collections;
using System.IO;

public class AssetDownloader_Data : AssetDownloader
{
	//--------------------------------------------
	public AssetDownloader_Data() : base()
	{
	}
	// ダウンロード
	protected override IEnumerator Download()
	{
		m_bCancel = false;
		m_bEnd = false;
		m_fProgress = 0.0f;

		// Both lists are rebuilt during this pass: skipped entries are copied in by the else
		// branch and downloaded ones by DownloadAsset, so a pass that reaches the end leaves every
		// handled entry in one of the two lists.
		GameStateManager.AssetBundleVersionList.Clear();
		GameStateManager.RawAssetVersionList.Clear();

		m_sInfo = "データの更新チェック中...";
		//最大数
		int iMax = 0;
		int iNow = 0;
		// The first loop only counts entries that will be fetched: required ones, or all of them
		// when m_bRequired is set. For example, 3 required and 2 optional entries with m_bRequired
		// false give iMax 3.
		for (int i = 0; i < GameStateManager.VersionDataList.Count; ++i)
		{
			for (int n = 0; n < GameStateManager.VersionDataList[i].count; ++n)
			{
				VersionData data = GameStateManager.VersionDataList[i].list[n];
				if (!data.required && !m_bRequired)
				{
					continue;
				}
				++iMax;
			}
		}

		for (int i = 0; i < GameStateManager.VersionDataList.Count; ++i)
		{
			for (int n = 0; n < GameStateManager.VersionDataList[i].count; ++n)
			{
				VersionData data = GameStateManager.VersionDataList[i].list[n];

				// Once m_bCancel is set, the remaining entries are not fetched but are still
				// registered by path.
				if (!m_bCancel && (data.required || m_bRequired))
				{
					yield return StartCoroutine(DownloadAsset(data));
					++iNow;
				}else
				{
					if (!data.raw)
					{
						GameStateManager.AssetBundleVersionList[data.path] = data;
					}else
					{
						GameStateManager.RawAssetVersionList[data.path] = data;
					}
				}
				// Any result other than eNONE or eSUCCESS ends this pass without setting eSUCCESS.
				if (m_eResult != EDownloadResult.eNONE && m_eResult != EDownloadResult.eSUCCESS)
				{
					yield break;
				}
				// Progress is the share of counted entries done, so after 1 of iMax 3 it reads
				// about 0.33.
				m_fProgress = (float)iNow / (float)iMax;
			}
		}
		m_fProgress = 1.0f;

		SetResult(EDownloadResult.eSUCCESS);
		yield break;
	}

	//ファイルを探してダウンロード
	public IEnumerator Download(string path, bool updateHeader = true)
	{
		VersionData data = null;
		// Lookup tries the bundle list first and then the raw list. A path found in neither
		// triggers one header refresh and a second call with updateHeader false, which stops the
		// recursion with eNOTFOUND.
		if (!GameStateManager.AssetBundleVersionList.TryGetValue(path, out data))
		{
			if (!GameStateManager.RawAssetVersionList.TryGetValue(path, out data))
			{
				if (!updateHeader)
				{
					string err = "ファイルが見つかりませんでした";
					UnityEngine.Debug.LogError(err);
					m_eResult = EDownloadResult.eNOTFOUND;
					yield break;
				}

				yield return StartCoroutine(UpdateVersionInfo());
				// Only eVERSION_ERROR is turned into eNOTFOUND, and any other failure from the
				// refresh stays in m_eResult.
				switch (m_eResult)
				{
					case EDownloadResult.eSUCCESS:
					case EDownloadResult.eNONE:
						yield return StartCoroutine(Download(path, false));
						break;
					case EDownloadResult.eVERSION_ERROR:
						UnityEngine.Debug.Log("バージョンを更新したが見つからなかった");
						m_eResult = EDownloadResult.eNOTFOUND;
						break;
				}
			}else
			{
				yield return StartCoroutine(Download(data));
			}
		}else
		{
			yield return StartCoroutine(Download(data));
		}
		yield break;
	}

	// 個別ファイルダウンロード
	public IEnumerator Download(string[] pathList)
	{
		foreach (string path in pathList)
		{
			yield return StartCoroutine(Download(path));
			// The first failing path stops the loop and leaves its result in place. After each
			// success the result is set back to eNONE before the next path.
			switch (m_eResult)
			{
				case EDownloadResult.eSUCCESS:
				case EDownloadResult.eNONE:
					break;
				default:
					yield break;
			}
			SetResult(EDownloadResult.eNONE);
		}
		SetResult(EDownloadResult.eSUCCESS);
		yield break;
	}
	//--------------------------------------------
	// 指定タイミングでダウンロードするデータをダウンロード
	public IEnumerator Download(EAssetDownloadTiming timing)
	{
		m_bCancel = false;
		m_bEnd = false;
		m_fProgress = 0.0f;

		//next scene. load local assetbundle 
		{
			// The keys are copied to an array first because DownloadAsset assigns into this same
			// dictionary while the loop runs.
			string[] keys = new string[GameStateManager.AssetBundleVersionList.Keys.Count];
			GameStateManager.AssetBundleVersionList.Keys.CopyTo(keys, 0);

			foreach (string key in keys)
			{
				VersionData version = GameStateManager.AssetBundleVersionList[key];
				// Only entries whose stored timing equals the numeric value of the requested
				// timing are processed.
				if ((int)timing != version.timing)
				{
					continue;
				}

				yield return StartCoroutine(DownloadAsset(version));

				if (m_eResult != EDownloadResult.eNONE && m_eResult != EDownloadResult.eSUCCESS)
				{
					yield break;
				}
			}
		}
		//next scene. load local raw data
		{
			string[] keys = new string[GameStateManager.RawAssetVersionList.Keys.Count];
			GameStateManager.RawAssetVersionList.Keys.CopyTo(keys, 0);

			foreach (string key in keys)
			{
				VersionData version = GameStateManager.RawAssetVersionList[key];
				if ((int)timing != version.timing)
				{
					continue;
				}

				yield return StartCoroutine(DownloadAsset(version));

				if (m_eResult != EDownloadResult.eNONE && m_eResult != EDownloadResult.eSUCCESS)
				{
					yield break;
				}
			}
		}
		m_fProgress = 1.0f;
		SetResult(EDownloadResult.eSUCCESS);
		yield break;
	}
//--------------------------------------------
	// 指定ファイルをダウンロード
	public IEnumerator Download(VersionData data)
	{
		m_bCancel = false;
		yield return StartCoroutine(DownloadAsset(data));
		// eNONE here means no step reported a result, so it is promoted to eSUCCESS, while
		// failures are left as they are.
		if (m_eResult == EDownloadResult.eNONE)
		{
			m_fProgress = 1.0f;
			SetResult(EDownloadResult.eSUCCESS);
		}
		
		yield break;
	}
//--------------------------------------------
	// 指定ファイルをダウンロード
	protected IEnumerator DownloadAsset(VersionData data)
	{
		bool retry = false;
		string fullpath = data.path;
		string downloadPath = GameDefine.AssetPath;
		string downloadFileName = data.path;
		// Bundle entries get ".unity3d" on both the remote name and the save path, and raw entries
		// keep their path, so a non-raw path "a/b" is saved as the full path of "a/b.unity3d".
		if (!data.raw)
		{
			fullpath += ".unity3d";
			downloadFileName += ".unity3d";
		}
		downloadPath += GameDefine.GetAssetFileName(downloadFileName, false);
		downloadPath = downloadPath.Replace(@"\", "/");
		string savePath = GameDefine.GetAssetFullPath(fullpath);

		// The directory is created before any write so that File.WriteAllBytes and the append
		// stream have a target folder.
		string dir = Path.GetDirectoryName(savePath);
		if (!Directory.Exists(dir))
		{
			Directory.CreateDirectory(dir);
		}

		do
		{
			retry = false;
			// When IsNeedDownload returns false, nothing is fetched and the entry is only
			// registered by path below.
			if (IsNeedDownload(data))
			{
				m_sInfo = "データのダウンロード中(" + m_fProgress.ToString("P2") + ")";
				if (1 < data.split_num)
				{
					yield return StartCoroutine(Combine(fullpath, downloadPath, savePath, data.split_num, data.hash, data.raw));
				}else
				{
					yield return StartCoroutine(DownloadFile(downloadPath, savePath, data.hash));
				}
				data.download = true;
			}
			// eVERSION_ERROR comes from a split-file hash mismatch. The header is refreshed and
			// the loop repeats only if that refresh returns eSUCCESS or eNONE.
			switch (m_eResult)
			{
				case EDownloadResult.eSUCCESS:
				case EDownloadResult.eNONE:
					if (!data.raw)
					{
						GameStateManager.AssetBundleVersionList[data.path] = data;
					}else
					{
						GameStateManager.RawAssetVersionList[data.path] = data;
					}
					break;
				case EDownloadResult.eVERSION_ERROR:
					UnityEngine.Debug.Log("バージョンが一致しなかったのでバージョンヘッダを更新します");
					yield return StartCoroutine(UpdateVersionInfo());
					switch (m_eResult)
					{
						case EDownloadResult.eSUCCESS:
						case EDownloadResult.eNONE:
							retry = true;
							break;
					}
					break;
			}
		}
		while (retry);
	}

	//--------------------------------------------
	/*
	 * バージョンヘッダの更新を行う
	 */
	public IEnumerator UpdateVersionInfo()
	{
		// A refresh is requested and then the coroutine yields once per frame until the shared
		// instance reports IsEnd, after which its static result is copied into m_eResult.
		AssetDownloader_VersionInfo.UpdateRequest();
		
		do
		{
			yield return true;
		}
		while (!AssetDownloader_VersionInfo.Instance.IsEnd);
		
		m_eResult = AssetDownloader_VersionInfo.DownloadResult;
		yield break;
	}

	//--------------------------------------------
#region
	// ファイルをダウンロードして保存する
	private IEnumerator DownloadFile(string downloadPath, string savePath, string hash)
	{
		// The hash goes into the query string, so each content version has a distinct URL.
		string path = downloadPath + "?time=" + hash;
		using (UnityEngine.WWW w = new UnityEngine.WWW(path))
		{
			// The 20-second limit counts total time since the request started, lowered by each
			// frame's deltaTime, and is not an idle timeout.
			float t = 20.0f;
			while (!w.isDone)
			{
				t -= UnityEngine.Time.deltaTime;
				if (t <= 0.0f)
				{
					break;
				}
				yield return null;
			}
			if (!w.isDone)
			{
				UnityEngine.Debug.Log("サーバに接続できませんでした\r\n通信環境のいいところなどで再度お試しください");
				m_sError = "サーバに接続できませんでした\r\n通信環境のいいところなどで再度お試しください";
				SetResult(EDownloadResult.eFAILED);
			}
			else
			{
				if (string.IsNullOrEmpty(w.error))
				{
					string md5 = Util.ToMD5HashStringFromBinary(w.bytes);
					// A mismatch here gives eFAILED rather than eVERSION_ERROR, so single-file
					// downloads never trigger a header refresh in DownloadAsset.
					if (hash.CompareTo(md5) == 0)
					{
						try
						{
							File.WriteAllBytes(savePath, w.bytes);
						}
						catch (FileLoadException ex)
						{
							UnityEngine.Debug.Log("ファイルの保存に失敗しました\r\n" + ex.Message);
							m_sError = "ファイルの保存に失敗しました";
							SetResult(EDownloadResult.eFAILED);
						}
						catch (IOException ex)
						{
							UnityEngine.Debug.Log("ファイルの保存に失敗しました\r\n" + ex.Message);
							m_sError = "ファイルの保存に失敗しました";
							SetResult(EDownloadResult.eFAILED);
						}
					}else
					{
						UnityEngine.Debug.Log("ファイルのhash値が一致しません\r\n header:" + hash + "\r\nfile:" + md5);
						m_sError = "ファイルの保存に失敗しました";
						SetResult(EDownloadResult.eFAILED);
					}
				}
				else
				{
					m_sError = "データのダウンロードに失敗しました";
					UnityEngine.Debug.LogError("受信失敗\r\n" + w.error);
					SetResult(EDownloadResult.eFAILED);
				}
			}
		}
	}

	//--------------------------------------------
	// ファイルを結合してダウンロードして保存する
	private IEnumerator Combine(string fullpath, string downloadPath, string savePath, int combNum, string hash, bool raw)
	{
		int completeNum = 0;
		for (int i = 0; i < combNum; ++i)
		{
			// Parts are fetched in order with a two-digit suffix, so split_num 3 requests ".00",
			// ".01" and ".02". The first part overwrites the save file and later parts are
			// appended.
			string path = downloadPath + "." + i.ToString("D2") + "?time=" + hash;
			using (UnityEngine.WWW w = new UnityEngine.WWW(path))
			{
				float t = 20.0f;
				while (!w.isDone)
				{
					t -= UnityEngine.Time.deltaTime;
					if (t <= 0.0f)
					{
						break;
					}
					yield return null;
				}
				if (!w.isDone)
				{
					UnityEngine.Debug.Log("サーバに接続できませんでした\r\n通信環境のいいところなどで再度お試しください");
					m_sError = "サーバに接続できませんでした\r\n通信環境のいいところなどで再度お試しください";
					SetResult(EDownloadResult.eFAILED);
					yield break;
				}
				if (!string.IsNullOrEmpty(w.error))
				{
					m_sError = "データのダウンロードに失敗しました";
					UnityEngine.Debug.LogError("受信失敗\r\n" + w.error);
					// A download error or a save exception breaks out before completeNum is
					// raised, which the count check after the loop turns into eFAILED.
					break;
				}
				if (i == 0)
				{
					//新規に書き込み
					UnityEngine.Debug.Log("新規書き込み \r\n" + w.url);
					try
					{
						byte[] wb = null;
						if (!raw)
						{
							// Non-raw parts pass through FileManager.LoadBytes before writing, so
							// the saved bytes are that call's output and not the downloaded bytes.
							wb = FileManager.LoadBytes(w.bytes, string.Empty);
						}else
						{
							wb = w.bytes;
						}
						File.WriteAllBytes(savePath, wb);
					}
					catch (IOException ex)
					{
						UnityEngine.Debug.LogWarning("保存に失敗\r\n" + ex.Message);
						//ダメ
						m_sError = "ファイルの保存に失敗しました\r\nディスク容量などをご確認ください";
						break;
					}
				}
				else
				{
					//追加する
					UnityEngine.Debug.Log("追加書き込み \r\n" + w.url);
					try
					{
						byte[] wb = null;
						if (!raw)
						{
							wb = FileManager.LoadBytes(w.bytes, string.Empty);
						}else
						{
							wb = w.bytes;
						}

						using (FileStream fs = new FileStream(savePath, FileMode.Append, FileAccess.Write))
						{
							int downloadedLength = wb.Length;
							fs.Write(wb, 0, downloadedLength);
							fs.Close();
						}
					}catch (IOException ex)
					{
						UnityEngine.Debug.LogWarning("保存に失敗\r\n" + ex.Message);
						m_sError = "ファイルの保存に失敗しました\r\nディスク容量などをご確認ください";
						break;
					}
				}
			}
			//分割カウンター加算
			++completeNum;
		}

		if (combNum != completeNum)
		{
			SetResult(EDownloadResult.eFAILED);
			yield break;
		}
		string md5 = string.Empty;
		// The hash is checked once over the whole joined file on disk. A mismatch returns
		// eVERSION_ERROR so that DownloadAsset refreshes the header and downloads again.
		md5 = Util.ToMD5HashStringFromBinary(savePath);
		if (hash.CompareTo(md5) != 0)
		{
			//hashと違う。バージョンヘッダが書き変わったかもしれないので、バージョンを更新してダウンロードしなおしてみる
			UnityEngine.Debug.Log("ファイルのhash値が一致しません\r\n header:" + hash + "\r\nfile:" + md5);
			m_sError = "ファイルの保存に失敗しました";
			SetResult(EDownloadResult.eVERSION_ERROR);
		}
	}
#endregion
};
