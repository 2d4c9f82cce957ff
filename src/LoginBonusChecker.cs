/*
 * Collects the daily login bonus through a temporary GameObject made by Check. It shows the login
 * bonus scene if anything was collected, then opens the news and the mission display, and finally
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class LoginBonusChecker : MonoBehaviour {
	
	public enum EStep
	{
		eEND = 0,
		eCHECK,
		eDISP,
	}
	public static EStep m_step;
	
	// 毎日ログイン再開判定（GameState初期化タイミング用。画面経過から判断するようにしているのが名残）
	private static bool m_dispNews = true;
	
	public static void Check()
	{
		m_step = EStep.eCHECK;
		new GameObject( "_LoginBonusChecker" ).AddComponent< LoginBonusChecker >().StartAPI();
	}
	
	public void StartAPI()
	{
		NetworkManager.LoginBonusCollect( new APIResult( ( act ) => {
			StartCoroutine( Result() );
		} ) ) ;
	}
	
	private IEnumerator Result()
	{
		// ボーナスを受け取ったのでモーダル表示（MasterLoader後のMD処理でイベントを生成しているので、このタイミング）
		if( GameStateManager.ResData.loginbonus != null
		&&  GameStateManager.ResData.loginbonus.status.collect > 0 ) {
			m_step = EStep.eDISP;
			m_dispNews = true;
			// Retried every frame until the scene changer accepts the request.
			while( !SceneChanger.Add( ESceneID.eLOGINBONUS, false ) ) {
				yield return 1;
			}
		}
		else {
			m_step = EStep.eEND;
		}
		
		// In the display branch this loop ends only when other code sets the public m_step to
		// eEND.
		while( m_step != EStep.eEND ) { yield return 1; }
		
		// m_dispNews starts true, so the first run opens the news even when no bonus was
		// collected.
		if( m_dispNews ) {
			// モーダル表示後に、開く
			m_dispNews = false;
			GameStateManager.OpenURL( GameStateManager.URL.Find("newsLogin") );
			LauncherManager mgr = FindObjectOfType< LauncherManager >();
			mgr.OnDispMission();
		}
		Destroy( gameObject );
	}
}
