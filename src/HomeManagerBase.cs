using UnityEngine;

/// <summary>
/// The menu of one home screen (the sub-scene the launcher loads): which screen it is, and what
/// runs when the launcher closes it (a screen may replace CloseEvent, e.g. to play its exit
/// voice).
/// </summary>
public class HomeManagerBase : MonoBehaviour
{
	public LauncherManager.EHomeType	m_eSceneType = LauncherManager.EHomeType.eNONE;

	public System.Action CloseEvent { get; set; }

	/// <summary>
	/// The launcher leaves this screen.
	/// </summary>
	public virtual void OnClose()
	{
		if( CloseEvent != null )
		{
			CloseEvent();
		}
	}
}
