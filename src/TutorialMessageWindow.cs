using UnityEngine;

/// <summary>
/// Tutorial message window: shows the messages one page at a time, a tap goes to the next page;
/// after the last page it closes (unless m_noClose keeps it on screen) and runs the end action.
/// </summary>
public class TutorialMessageWindow : MonoBehaviour
{
	public UILabel		m_sMessage;				// 本文
	public GameObject	m_goNext;				// 次ページありの印
	public UITweenReset	m_sAnim;

	/// <summary>閉じずに表示したままにする</summary>
	public bool			m_noClose = false;

	private string[]		m_asMessage = new string[0];
	private int				m_iIndex = 0;
	private System.Action	m_dEnd = null;

	public void Init( string[] messages, System.Action end = null )
	{
		m_asMessage = ( messages != null ) ? messages : new string[0];
		m_iIndex = 0;
		m_dEnd = end;
		if( m_asMessage.Length <= 0 )
		{
			End();
			return;
		}
		gameObject.SetActive( true );
		Disp();
		m_sAnim.ResetTweenForward();
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_OPEN );
	}

	private void Disp()
	{
		m_sMessage.text = m_asMessage[m_iIndex];
		m_goNext.SetActive( m_iIndex + 1 < m_asMessage.Length );
	}

	/// <summary>
	/// A tap on the window.
	/// </summary>
	public void OnClick()
	{
		if( m_iIndex + 1 < m_asMessage.Length )
		{
			m_iIndex++;
			Disp();
			Sound_Manager.SE.PlaySE( ESEMenuKind.eSELECT );
			return;
		}
		End();
	}

	private void End()
	{
		// Taken before the action runs, since the action may start the window again.
		System.Action end = m_dEnd;
		m_dEnd = null;
		if( !m_noClose )
		{
			gameObject.SetActive( false );
		}
		if( end != null )
		{
			end();
		}
	}
}
