/*
 * Runs the update check as a lazily created singleton that survives scene loads: UpdateRequest
 * builds a queue of two downloader components, the header and then the asset list, and starts the
 * first. Update polls only the head of the queue; on success it destroys that component and starts
 * the next, and once the queue empties it records success and sets IsEnd. Failures are retried
 * until the count reaches NetworkDefine.siRETRY_COUNT, after which the result is kept, the queue
 * cleared and a popup shown.
 */
using System;
using System.IO;
using System.Collections.Generic;

using UnityEngine;

using LitJson;

// バージョン情報ダウンローダ
// データが１つ以上存在するときは、自動的にダウンロードする
public class AssetDownloader_VersionInfo : MonoBehaviour {

	// 実体
	private static AssetDownloader_VersionInfo _instance = null;

	// ダウンローダのリスト
	// [0] : ヘッダファイル
	// [1] : アセットバージョンリスト
	private List<AssetDownloader> m_vLoader = 
		new List<AssetDownloader>();
	// 終了フラグ
	private bool m_bEnd = true;
	// 結果
	private EDownloadResult m_eResult = EDownloadResult.eNONE;

	// 再試行回数
	private int m_iRetry = 0;

	// アセットの更新が終わっているかどうか？
	public bool IsEnd {
		get {
			return m_bEnd;
		}
	}

	// アセットの取得結果
	public EDownloadResult Result {
		get {
			return m_eResult;
		}
	}

	// アセットのダウンロード情報
	public string Info {
		get {
			// アセットがダウンロードされていないとき
			if ( 0 >= m_vLoader.Count )
				return string.Empty;

			// 現在の状況を取得する
			return m_vLoader[0].Info;
		}
	}

	// アセットのダウンロード処理
	private void DownloadStart()
	{
		// 各アセットの更新チェック処理を登録する
		// 最初に全て初期化。今までのデータは破棄
		int iRetry = m_iRetry;
		// Reset zeroes the retry count, so it is saved beforehand and restored, keeping restarts
		// from the NOTFOUND and VERSION_ERROR cases counted toward the limit.
		Reset();
		m_iRetry = iRetry;

		// ヘッダ＆バージョンファイル
		m_vLoader.Add( gameObject.AddComponent<AssetDownloader_Header>() );
		m_vLoader.Add( gameObject.AddComponent<AssetDownloader_List>() );

		// アセットリストのダウンロード開始
		m_vLoader[0].DownloadStart();

		m_iRetry++;
	}

	void Update () 
	{
		// ダウンロードされていないとき
		if ( 0 >= m_vLoader.Count ) return;

		// ダウンロードが終わっている時
		if ( m_vLoader[0].IsEnd )
		{

			// 終了確定!!

			// エラー処理
			switch ( m_vLoader[0].Result )
			{
			// A plain failure reruns only the current loader, keeping any earlier loader's
			// completed work, while the two cases below rebuild the whole queue starting from the
			// header.
			case EDownloadResult.eFAILED:		// 失敗
				// 終了
				if ( NetworkDefine.siRETRY_COUNT <= m_iRetry )	// 再試行回数超えた
				{
					// エラー終了
					m_eResult = m_vLoader[0].Result;
					Reset();	// 初期化
					m_bEnd = true;


					// ポップアップを出す
					PopupManager.Create("ダウンロードに失敗しました\r\n通信環境の良いところなどで再度お試しください",null,ESEMenuKind.eWINDOW_OPEN);
					
				}	else
				{
					// 前のダウンロードが失敗したのでもう一回
					m_vLoader[0].DownloadStart();
					m_iRetry++;
				}
				break;
			case EDownloadResult.eNOTFOUND:		// ファイルが見つからない
				// 終了
				if ( NetworkDefine.siRETRY_COUNT <= m_iRetry )	// 再試行回数超えた
				{
					// エラー終了
					m_eResult = m_vLoader[0].Result;
					Reset();	// 初期化
					m_bEnd = true;
					
					// ポップアップを出す
					PopupManager.Create("ダウンロードしようとしたファイルが見つかりません",null,ESEMenuKind.eWINDOW_OPEN);
					
				}	else
				{
					// 前のダウンロードが失敗したのでもうやり直し
					DownloadStart();
				}
				break;
			case EDownloadResult.eVERSION_ERROR:// バージョン不一致
				// 終了
				if ( NetworkDefine.siRETRY_COUNT <= m_iRetry )	// 再試行回数超えた
				{
					// エラー終了
					m_eResult = m_vLoader[0].Result;
					Reset();	// 初期化
					m_bEnd = true;
					
					// ポップアップを出す
					PopupManager.Create("ダウンロードしたデータが破損しています",null,ESEMenuKind.eWINDOW_OPEN);
					
				}	else
				{
					// 前のダウンロードが失敗したのでもう一回
					DownloadStart();
				}
				break;
			case EDownloadResult.eSUCCESS:	// 成功
				// 今のローダは削除する
				UnityEngine.Object.Destroy ( m_vLoader[0] );
				// Removing the finished entry makes the next loader index 0, which is the only
				// index that Update and Info inspect.
				m_vLoader.RemoveAt ( 0 );
				
				// 削除した後データがあるとき
				if ( 0 < m_vLoader.Count )
				{
					// 次の更新に移行
					m_vLoader[0].DownloadStart();
				}
				else
				{
					// もう更新するデータがないとき
					m_bEnd = true;
					
					// 成功!
					m_eResult = EDownloadResult.eSUCCESS;
				}

				break;
			}
		}
	}

	// 初期化
	private void Reset()
	{
		// クリア
		for ( int i = 0; i < m_vLoader.Count; i++ )
		{
			// コンポーネントを削除
			UnityEngine.Object.Destroy ( m_vLoader[i] );
		}
		m_vLoader.Clear();

		m_bEnd = false;
		AssetDownloader_VersionInfo.Instance.m_iRetry = 0;
	}


	// 実体を取る
	public static AssetDownloader_VersionInfo Instance {
		get {
			if ( null == _instance )
			{
				// 初めてとった
				GameObject g = new GameObject ( typeof ( AssetDownloader_VersionInfo ).Name );
				// DontDestroyOnLoad keeps the instance, and the downloader components later added
				// to its object, alive across scene changes.
				GameObject.DontDestroyOnLoad ( g );

				_instance = g.AddComponent<AssetDownloader_VersionInfo>();
			}

			return _instance;
		}
	}

	// ダウンロードを始める
	public static void UpdateRequest()
	{
		// m_bEnd starts true, so the first request proceeds; while a check is running, further
		// requests are ignored.
		if ( Instance.m_bEnd )
		{
			Instance.m_iRetry = 0;
			Instance.DownloadStart();
		}
	}

	// ダウンロードした結果
	public static EDownloadResult DownloadResult {
		get {
			return Instance.Result;
		}
	}
}
