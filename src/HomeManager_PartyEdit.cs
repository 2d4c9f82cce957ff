using UnityEngine;

/// <summary>
/// The party edit screen's menu: back returns to the screen it came from.
/// </summary>
public class HomeManager_PartyEdit : HomeManager
{
	/// <summary>
	/// 戻る
	/// </summary>
	public void OnPressBack()
	{
		LauncherManager launcher = FindObjectOfType<LauncherManager>();
		if( launcher != null )
		{
			launcher.PrevScene();
		}
		else
		{
			SceneChanger.RequestBack( false );
		}
	}
}
