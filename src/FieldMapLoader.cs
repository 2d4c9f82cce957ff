/*
 * Fades a panel out when LoadEnd is called. Alpha falls linearly from 1 to 0 over m_fadeTime
 * seconds, then the component removes itself; a zero fade time sets alpha to 0 at once.
 */
using UnityEngine;
using System.Collections;

public class FieldMapLoader : MonoBehaviour
{
	public UIPanel	m_panel;
	public float	m_fadeTime = 0.5f;

	public void Start()
	{
	}

	public void LoadEnd()
	{
		StartCoroutine(FadeInDestroy ());
	}

	private IEnumerator FadeInDestroy()
	{
		float timer = 0;
		while (m_fadeTime > 0.0f && m_fadeTime > timer) {
			
			yield return 1;
			
			timer += Time.deltaTime;
			
			//ライトアルファ
			m_panel.alpha = Mathf.Clamp01 (1.0f - (timer / m_fadeTime));
		}
		m_panel.alpha = 0.0f;
		Object.Destroy (this);
	}
}
