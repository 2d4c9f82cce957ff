/*
 * On the logo screen, BGM and sound effects are stopped as soon as the scene wakes. After two
 * seconds, a tap on the screen requests the title scene.
 */
using UnityEngine;

public class LogoManager : MonoBehaviour
{
	float m_fWaitTime = 2.0f;

	MasterDataLoader m_sLocalMasterLoader; // マスターデータローダー

	void Awake()
	{
		// BGMはすぐに止める。
		Sound_Manager.BGM.Stop(0.0f);
		
		// SEもすぐに止める
		Sound_Manager.SE.Stop();
	}

	public void OnNext()
	{
		SceneChanger.Request(
			ESceneID.eTITLE,false
		);
		// Removing this component stops Update, so the scene request is sent only once.
		Destroy( this );
	}

	void Update()
	{
		m_fWaitTime -= Time.deltaTime;
		if( m_fWaitTime <= 0.0f && Util.IsTapScreen() )
		{
			// 一定時間へった事だし、タップもした。遷移しちゃいましょう。
			Debug.Log( "Skip" );
			OnNext();
		}
	}
}
