using UnityEngine;

/// <summary>
/// Long press on a widget: when it stays pressed for m_fTime seconds, the method set with
/// SetDelegate is called on its target (once per press).
/// </summary>
public class LongTapButton : MonoBehaviour
{
	public float			m_fTime = 0.5f;			// 長押しと見なす時間

	private MonoBehaviour	m_sTarget;
	private string			m_sMethod;
	private bool			m_bPress = false;
	private float			m_fPressTime = 0f;

	public void SetDelegate( MonoBehaviour target, string method )
	{
		m_sTarget = target;
		m_sMethod = method;
	}

	void OnPress( bool press )
	{
		m_bPress = press;
		m_fPressTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		if( !m_bPress || Time.realtimeSinceStartup - m_fPressTime < m_fTime )
		{
			return;
		}
		m_bPress = false;
		if( m_sTarget != null && !string.IsNullOrEmpty( m_sMethod ) )
		{
			m_sTarget.SendMessage( m_sMethod, SendMessageOptions.DontRequireReceiver );
		}
	}
}
