using UnityEngine;

/// <summary>
/// Home screen menu whose buttons move on through the launcher (or, without one, by a scene
/// change).
/// </summary>
public class HomeManager : HomeManagerBase
{
	/// <summary>
	/// 装備画面へ
	/// </summary>
	public void OnPressEquip()
	{
		LauncherManager launcher = FindObjectOfType<LauncherManager>();
		if( launcher != null )
		{
			launcher.GotoEquip();
		}
		else
		{
			SceneChanger.Request( ESceneID.eEQUIP, false );
		}
	}
}
