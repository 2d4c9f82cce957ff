/*
 * Rebuilds the scenario list while its animation is playing. OnPageInit saves the clip's
 * normalized time and calls PageInit, then a zero-delay Invoke of Retry replays the clip from that
 * saved time.
 */
using UnityEngine;

public class ScenarioListPage : MonoBehaviour
{
	private float	m_fTime;

	public void OnPageInit()
	{
		m_fTime = animation[ animation.clip.name ].normalizedTime;

		ScenarioListManager	manager = FindObjectOfType<ScenarioListManager>();
		manager.PageInit();
		
		Invoke( "Retry", 0.0f );
	}

	private void Retry()
	{
		animation.Stop();
		animation[ animation.clip.name ].normalizedTime = m_fTime;
		animation.enabled = true;
		animation.Play();
	}
}
