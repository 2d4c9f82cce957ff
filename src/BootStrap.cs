/**
 * @file BootStrap.cs
 * @brief BootStrapクラス
 */
using UnityEngine;

/**
 * ブートストラップ
 */
public class BootStrap : MonoBehaviour
{
	private const string csSYSPREFAB_ROOT = "_System";
	public bool m_bDebug = false;
	public bool m_bLoadMaster;
	
	public GameObject[] m_asSystemPrefabPath;

	/**
	 * 初期化
	 */
	void Awake()
	{
		Time.timeScale = 1;
		
		// The "_System" root exists only if an earlier scene built it. DontDestroyOnLoad keeps it
		// alive, so the prefabs are instantiated once.
		GameObject root = GameObject.Find( csSYSPREFAB_ROOT );
		// RootPointの生成
		if( !root ) {
			GameObject rootObj = ( GameObject )new GameObject( csSYSPREFAB_ROOT );
			
			GameObject obj = null;
			// SystemPrefabの生成
			foreach( GameObject elem in m_asSystemPrefabPath ) {
				obj = ( GameObject )Instantiate( elem );
				obj.transform.parent = rootObj.transform;
			}
			// Init runs after all system prefabs are parented under the root.
			GameStateManager.Init();
			DontDestroyOnLoad( rootObj );
			
			root = rootObj;
		}

		// マスターデータの読み込み
		if( m_bLoadMaster && !MasterData.IsLoad )
		{
			// Loads master data synchronously, so it is ready before the scene checks below.
			MasterDataLoader c = root.AddComponent<MasterDataLoader>();
			c.Async = false;
			c.SyncLoad();
		}

		// デバッグか?
		if( !m_bDebug && null == GameStateManager.ResData.session )
		{
			// Outside debug mode with no session, the current scene name is stored and the
			// Download scene is loaded.
			GameStateManager.NextSceneName = Application.loadedLevelName;
			Application.LoadLevel( "Download" );
		}

		NGUITools.AddMissingComponent<AllocMem>( root );

		// Destroys the whole bootstrap object.
		Destroy( gameObject );	// 自身は消しておく 
	}

 
}
