using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// アセットバンドル管理
/// Loads bundles by asset path (e.g. "card/l_size/card_l_00042"). A bundle that the cache lacks or
/// holds in an old version is downloaded first from its version entry; a loaded bundle's objects
/// stay until UnloadAll. A bundle that can't be had counts as canceled.
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
	private static AssetBundleManager s_sInstance = null;

	private Dictionary<string, Object[]>	m_vLoaded = new Dictionary<string, Object[]>();		// 読み込み済み
	private Dictionary<string, AssetBundle>	m_vBundle = new Dictionary<string, AssetBundle>();
	private List<string>					m_vRequest = new List<string>();						// 読み込み中
	private List<string>					m_vCancel = new List<string>();						// 読めなかった

	private static AssetBundleManager Instance
	{
		get
		{
			if( null == s_sInstance )
			{
				GameObject obj = new GameObject( typeof( AssetBundleManager ).Name );
				// Loads go on across scene changes.
				DontDestroyOnLoad( obj );
				s_sInstance = obj.AddComponent<AssetBundleManager>();
			}
			return s_sInstance;
		}
	}

	// 読み込み中の数
	public static int ReqCount { get { return Instance.m_vRequest.Count; } }

	public static bool IsLoad( string path )		{ return Instance.m_vLoaded.ContainsKey( path ); }
	public static bool IsCanceled( string path )	{ return Instance.m_vCancel.Contains( path ); }
	public static bool IsLoadAll()					{ return 0 == Instance.m_vRequest.Count; }

	/// <summary>
	/// The bundle's objects; null when it is not loaded.
	/// </summary>
	public static Object[] Get( string path )
	{
		Object[] objs;
		return Instance.m_vLoaded.TryGetValue( path, out objs ) ? objs : null;
	}

	/// <summary>
	/// Starts loading a bundle; the callback runs once it is loaded. A bundle already loaded or
	/// loading is not loaded twice: a loaded one's objects are returned, otherwise null.
	/// </summary>
	public static Object[] Load( string path, System.Action callback = null )
	{
		AssetBundleManager self = Instance;
		if( IsLoad( path ) )
		{
			if( null != callback ) callback();
			return Get( path );
		}
		if( !self.m_vRequest.Contains( path ) )
		{
			self.m_vCancel.Remove( path );
			self.m_vRequest.Add( path );
			self.StartCoroutine( self.LoadBundle( path, callback ) );
		}
		return null;
	}

	public static void UnloadAll()
	{
		AssetBundleManager self = Instance;
		self.StopAllCoroutines();
		foreach( AssetBundle bundle in self.m_vBundle.Values )
		{
			bundle.Unload( true );
		}
		self.m_vBundle.Clear();
		self.m_vLoaded.Clear();
		self.m_vRequest.Clear();
		self.m_vCancel.Clear();
	}

	private IEnumerator LoadBundle( string path, System.Action callback )
	{
		// 必要ならダウンロード
		VersionData data;
		if( GameStateManager.AssetBundleVersionList.TryGetValue( path, out data ) && AssetDownloader.IsNeedDownload( data ) )
		{
			bool done = false;
			AssetLoader.Download( data, delegate( EDownloadResult result ) { done = true; } );
			while( !done ) yield return null;
		}

		string file = GameDefine.GetAssetFullPath( path + ".unity3d" );
		AssetBundle bundle = null;
		if( FileManager.IsExist( file ) )
		{
			AssetBundleCreateRequest req = AssetBundle.CreateFromMemory( File.ReadAllBytes( file ) );
			yield return req;
			bundle = req.assetBundle;
		}

		m_vRequest.Remove( path );
		if( null == bundle )
		{
			Debug.Log( "アセットバンドルが読めません -> " + path );
			m_vCancel.Add( path );
			yield break;
		}

		m_vBundle[ path ] = bundle;
		m_vLoaded[ path ] = bundle.LoadAll();
		if( null != callback ) callback();
	}
}
