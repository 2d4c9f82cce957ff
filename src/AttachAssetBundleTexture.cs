/**
* UITexture AssetBundle Load
* Load directory, UITexture.AssetBundle.Load()
*
* Update, UIにテクスチャーをセットする処理を後処理で行いたいので、
* UITexture.mainTexture = Tex;
* のようなセットはせず、代わりにMarkAsChanged()を使うように変更
* * AttachAssetBundleTexture.UITexture.MarkAsChanged()を追加
**/
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Fills a UITexture from an asset bundle path or a URL. Update runs a small state machine, and the
/// component destroys itself once it reaches eComplete.
/// </summary>
public class AttachAssetBundleTexture : MonoBehaviour
{
	/// <summary>
	/// eFromURL is set while the download coroutine runs. Update has no case for it, so the
	/// component idles until the coroutine sets eComplete.
	/// </summary>
	private enum EState
	{
		eRequest,		// アセットバンドル取得要請中
		eDownloadWait,	// ダウンロード待ち
		eComplete,		// ロード成功
		eFromURL,
	}

	/// <summary>
	/// Starts as eRequest, the default value, so a newly added component issues its request on its
	/// first Update.
	/// </summary>
	EState				m_eState;	// ステート
	/// <summary>
	/// Holds the running URL coroutine so Cancel can stop it; it is set back to null when the
	/// coroutine finishes.
	/// </summary>
	IEnumerator			m_sCoroutine;
	public UITexture	m_sUITexture;	// ロード完了時にセットされるテクスチャー
	public string 		m_sAssetPath;	// ロードするアセットバンドルのアセットパス
	public bool			m_bDispIcon;
	/// <summary>
	/// テクスチャーをセットするUITextureの重複防止
	/// </summary>
	void Remove()
	{
		// Any other instance on the same GameObject aimed at the same UITexture is cancelled and
		// destroyed, so only the newest request writes that texture.
		AttachAssetBundleTexture[] attachComponents = gameObject.GetComponents<AttachAssetBundleTexture>();
		
		for( var i = 0; i < attachComponents.Length; i++ )
		{
			if( attachComponents[i] == this ) continue;

			if( m_sUITexture == attachComponents[i].m_sUITexture )
			{
				attachComponents[i].Cancel();
				Destroy( attachComponents[i] );
				
				Debug.Log("UITexture AssetBundle : override request.");
			}
		}
	}

	void OnDestroy()
	{
		Cancel();
	}
	public void Cancel()
	{
		// コルーチンの停止
		if( m_sCoroutine != null )
		{
	        StopCoroutine( m_sCoroutine );
	        m_sCoroutine = null;
	    }
	}

	/// <summary>
	/// テクスチャーの初期化
	/// </summary>
	public void SetInfo( UITexture tex, string path, Texture2D loading = null, bool dispLoadingIcon = true )
	{
		m_sAssetPath = path;
		m_sUITexture = tex;
		// Shows the placeholder until the real texture arrives; a null loading argument clears the
		// texture.
		m_sUITexture.mainTexture = loading;

		// Runs after m_sUITexture is assigned, because Remove compares other components against
		// that field.
		Remove();

		m_bDispIcon = dispLoadingIcon;
		// When the bundle is already loaded, the texture is set at once. The state stays eRequest,
		// so Update still runs Request on the next frame.
		if( ! AssetBundleManager.IsLoad( path ) )
		{
			Request();
		}
		else
		{
			// The enabled flag is saved, cleared while mainTexture changes, and then restored to
			// its previous value.
			bool enable = m_sUITexture.enabled;
			m_sUITexture.enabled = false;
			m_sUITexture.mainTexture = AssetBundleManager.Get( path )[0] as Texture2D;
			m_sUITexture.enabled = enable;

			m_sUITexture.MarkAsChanged();
		}
	}

	void Update()
	{
		switch( m_eState )
		{
		case EState.eRequest:		Request();		break;
		case EState.eDownloadWait:	DownloadWait();	break;
		// Both DownloadWait and the URL coroutine end here: the widget is marked changed and then
		// this component is removed.
		case EState.eComplete:
			if( m_sUITexture )
			{
				m_sUITexture.MarkAsChanged();
			}
			Destroy( this );
			break;
		}
	}

	/// <summary>
	/// 取得リクエスト
	/// </summary>
	void Request()
	{
		// URL対応
		if( Util.IsUrl( m_sAssetPath ) )
		{
			// コルーチンの駆動
			m_sCoroutine = DownloadFromURL( m_sAssetPath );
       		// StartCoroutine runs the body up to its first yield, so the state is already eFromURL
       		// when this returns and Update stops calling Request.
       		StartCoroutine( m_sCoroutine );
			return;
		}

		// 4件以上同時に取りに行くと重そうだから、数を制限
		if( AssetBundleManager.ReqCount > 3 ) return;
		
		// ロードリクエストの発行
		AssetBundleManager.Load( m_sAssetPath, null );

		// ロードリクエストを待つ
		m_eState = EState.eDownloadWait;
		// Checked at once, so a bundle that is already available completes in this same frame.
		DownloadWait();
	}

	/// <summary>
	/// URLからのロード処理
	/// </summary>
	IEnumerator DownloadFromURL( string url )
    {
		m_eState = EState.eFromURL;
		
		bool retry = false;
        do
        {
            using( WWW w = new WWW( url ) )
            {
                yield return w;

                // On a download error, or when the UITexture is gone, the texture is left as it
                // was, but the state still becomes eComplete.
                if( string.IsNullOrEmpty( w.error ) && null != m_sUITexture )
                {
					m_sUITexture.mainTexture = w.texture as Texture2D;
                }

				m_eState = EState.eComplete;
            }
        }
        while( retry );

		m_sCoroutine = null;
    }

	/// <summary>
	/// ダブルンロードを待つ
	/// </summary>
	void DownloadWait()
	{
		// Unity's overloaded == makes a destroyed UITexture compare equal to null, so destroying
		// the widget also ends the wait.
		if( null == m_sUITexture )
		{
			m_eState = EState.eComplete;
		}
		else if( AssetBundleManager.IsCanceled( m_sAssetPath ) )
		{
			m_eState = EState.eComplete;
		}
		else if( AssetBundleManager.IsLoad( m_sAssetPath ) )
		{
			// Only the first object in the bundle is used, cast to Texture2D; a non-texture object
			// becomes null.
			Object[]					matList		= AssetBundleManager.Get( m_sAssetPath );
			
			bool enable = m_sUITexture.enabled;
			m_sUITexture.enabled = false;
			m_sUITexture.mainTexture = matList[0] as Texture2D;
			m_sUITexture.enabled = enable;

			m_sUITexture.MarkAsChanged();
			m_eState = EState.eComplete;
		}
	}
	
	/// <summary>
	/// シーン上からの呼び出し用
	/// </summary>
	public static void Set( UITexture tex, string path, Texture2D loading = null, bool dispLoadingIcon = true )
	{
		// Each call adds a new component to the texture's own GameObject. SetInfo then drops any
		// older components there that target the same UITexture.
		AttachAssetBundleTexture c = tex.gameObject.AddComponent<AttachAssetBundleTexture>();
		c.SetInfo( tex, path, loading, dispLoadingIcon );
	}
}
