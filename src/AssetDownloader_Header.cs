/*
 * Fetches the asset header from the server in a coroutine, waiting up to 20 seconds, then parses
 * it as JSON into GameStateManager.VersionHeaderData and reports success or failure through
 * SetResult, which the version-info coordinator polls.
 */
using System;
using System.IO;
using System.Collections;

using UnityEngine;

using LitJson;

// ヘッダファイルダウンロード用
public class AssetDownloader_Header : AssetDownloader {
	// コルーチンによるダウンロード
	protected override IEnumerator Download ()
	{
		m_sInfo = "データの更新チェック中...";
		m_bEnd = false;
		m_iCompleteNum = 0;
		m_iFileNum = 1;	// ヘッダファイルを読み込むだけ

		// ヘッダファイルダウンロード
		string headerPath =
			Path.Combine ( GameDefine.AssetPath, GameDefine.GetAssetFileName( "assetHeader.dat", false ) );
		// Appending a millisecond timestamp as a query makes every request URL distinct, so a
		// previously fetched copy is not reused.
		string cachePath = headerPath + "?time=" + DateTime.Now.ToString( "yyyyMMddHHmmssfff" );

		// WWW使っちゃう
		using( WWW w = new WWW( cachePath ) )
		{

			// 接続完了を待つ
			float timeout = 20f;
			while ( !w.isDone ) 
			{
				// 20秒でタイムアウト
				timeout -= Time.deltaTime;
				if ( 0 >= timeout ) 
				{
					// Leaving the loop with isDone still false is what the following check treats
					// as a connection timeout.
					break;
				}

				// 通信中表示
				ConnectingIcon.DispRequest();
	
				yield return null;
			}

#region// HTTPエラー
			// エラー発生
			if ( !w.isDone ) 
			{
				Debug.Log ( "サーバに接続できませんでした\r\n通信環境のいいところなどで再度お試しください" );
				m_sError = "サーバに接続できませんでした\r\n通信環境のいいところなどで再度お試しください";
				SetResult( EDownloadResult.eFAILED );
				w.Dispose();
				yield break;
			}

			// エラー指定がある
			if ( !String.IsNullOrEmpty ( w.error ) )
			{
				// エラー発生
				m_sError = "サーバに接続できませんでした\r\n通信環境のいいところなどで再度お試しください";
				Debug.Log ( headerPath + "\r\nヘッダのダウンロードに失敗\r\n" + w.error );
				SetResult( EDownloadResult.eFAILED );
				w.Dispose();
				yield break;
			}
#endregion

			// データが取得できた
			bool parsed = false;
			try
			{
				string str = FileManager.LoadFromBytes ( w.bytes, String.Empty );
				Debug.Log ( str );
				// Disposing here, before parsing, frees the request once its bytes are read; if
				// LoadFromBytes throws first, the enclosing using block disposes it instead.
				w.Dispose();

				// ロード完了
				GameStateManager.VersionHeaderData = JsonMapper.ToObject<VersionHeaderList> ( str );
				parsed = true;
			}
			catch ( Exception e )
			{
				Debug.Log ( headerPath + "\r\nヘッダの読み込みに失敗\r\n" + e.Message );
			}
			// Both a load failure and a JSON mapping failure end up here, reported with the same
			// error text as a connection failure.
			if ( !parsed )
			{
				m_sError = "サーバに接続できませんでした\r\n通信環境のいいところなどで再度お試しください";
				SetResult( EDownloadResult.eFAILED );
				yield break;
			}

			// ダウンロード完了
			m_iCompleteNum = m_iFileNum;
			m_fProgress = 1f;
			SetResult( EDownloadResult.eSUCCESS );
		}
	}
}
