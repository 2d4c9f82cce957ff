/*
 * Downloads one asset on its own: the static Download creates a persistent GameObject with an
 * AssetLoader, whose coroutine runs the inherited Download, passes the result to the optional
 * callback and then destroys the object.
 */
using System.Collections;

using UnityEngine;

using LitJson;

// 単独でダウンロードするクラス
public class AssetLoader : AssetDownloader_Data{
	// ダウンロードが終わったら呼んでくれるコールバック
	public delegate void Complate ( EDownloadResult result );
	private Complate m_sCallback = null;

	// コールバックを設定
	public Complate Callback {
		set {
			m_sCallback = value;
		}
	}
	
	// ダウンロード
	public IEnumerator DownloadAsset ( VersionData data )
	{
		// ダウンロードする
		yield return StartCoroutine ( Download ( data ) );

		// ダウンロード後呼ぶ
		if ( null != m_sCallback )
		{
			// The callback runs before the Destroy call, while the loader object still exists.
			m_sCallback ( m_eResult );
		}

		// 終了すれば消える
		GameObject.Destroy ( gameObject );
	}

	// ダウンロード
	public static void Download ( VersionData data, Complate callback )
	{
		// ロードするために落ちないゲームオブジェクトの作成
		GameObject gameLoader = new GameObject("downloader");
		GameObject.DontDestroyOnLoad ( gameLoader );
		
		// データのロード
		AssetLoader loader = gameLoader.AddComponent<AssetLoader>();
		loader.Callback = callback;
		loader.StartCoroutine(
			loader.DownloadAsset( data )
			);
	}
}
