/*
 * Download is a coroutine over the version headers: each list is reused from disk when its MD5
 * matches the header hash, otherwise fetched, checked and saved, and then parsed into
 * VersionDataList. A failure ends the run with its result and keeps the lists gathered so far.
 */
using System;
using System.IO;
using System.Collections;

using UnityEngine;

using LitJson;

// アセットバージョンリストダウンロード用
// ヘッダに載っているバージョンリストを全て取得し、GameStateManager.VersionDataList に入れる
public class AssetDownloader_List : AssetDownloader {
	// コルーチンによるダウンロード
	protected override IEnumerator Download ()
	{
		m_sInfo = "データの更新チェック中...";
		m_bEnd = false;
		m_iCompleteNum = 0;

		// A null header list counts as empty: no files, straight to success.
		VersionHeader[] headers = GameStateManager.VersionHeaderData.list ?? new VersionHeader[0];
		m_iFileNum = headers.Length;
		// Clearing first means a rerun never doubles entries.
		GameStateManager.VersionDataList.Clear();

		foreach ( VersionHeader header in headers )
		{
			// 前回取得したリストがヘッダのハッシュと一致すれば、それを使う
			string savePath = GameDefine.GetAssetFullPath( header.path );
			byte[] bytes = null;
			if ( FileManager.IsExist( savePath ) && header.hash == Util.ToMD5HashStringFromBinary( savePath ) )
			{
				bytes = File.ReadAllBytes( savePath );
			}
			else
			{
				string path = GameDefine.AssetPath + GameDefine.GetAssetFileName( header.path, false ) + "?time=" + header.hash;
				using ( WWW w = new WWW( path ) )
				{
					// 20秒でタイムアウト
					float timeout = cfTIMEOUT;
					// The timeout counts down by frame time; running out leaves isDone false,
					// which the check below reports as a connection failure.
					while ( !w.isDone && 0 < timeout )
					{
						timeout -= Time.deltaTime;
						ConnectingIcon.DispRequest();
						yield return null;
					}

					if ( !w.isDone || !String.IsNullOrEmpty( w.error ) )
					{
						m_sError = "サーバに接続できませんでした\r\n通信環境のいいところなどで再度お試しください";
						SetResult( EDownloadResult.eFAILED );
						yield break;
					}
					// A download whose MD5 differs from the header is rejected and never saved.
					if ( header.hash != Util.ToMD5HashStringFromBinary( w.bytes ) )
					{
						m_sError = "ファイルが破損しています";
						SetResult( EDownloadResult.eVERSION_ERROR );
						yield break;
					}
					bytes = w.bytes;
				}
				Directory.CreateDirectory( Path.GetDirectoryName( savePath ) );
				File.WriteAllBytes( savePath, bytes );
			}

			// ロード完了
			GameStateManager.VersionDataList.Add( JsonMapper.ToObject<VersionList>( FileManager.LoadFromBytes( bytes, String.Empty ) ) );
			// One per finished file; m_fProgress is only set, to 1, once all are done.
			m_iCompleteNum++;
		}

		m_fProgress = 1f;
		SetResult( EDownloadResult.eSUCCESS );
	}
}
