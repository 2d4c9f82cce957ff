/*
 * Each frame, shows m_dispObj only while m_widget lies within its panel's visible area. It hides
 * m_dispObj when the widget or panel is missing, and calls SetActive only when the state changes.
 */
using UnityEngine;

/// <summary>
/// UIパネル枠内にパネルがいるかどうかチェック.
/// </summary>
public class PanelInCheck : MonoBehaviour {

	/// <summary>ウィジェット.</summary>
	public UIWidget		m_widget;
	/// <summary>表示.</summary>
	public GameObject	m_dispObj;
	
	private void Update()
	{
		if ( m_widget == null ||
			m_widget.panel == null ||
			m_widget.panel.IsVisible( m_widget ) == false )
		{
			if (m_dispObj.gameObject.activeSelf == true )
			{
				m_dispObj.gameObject.SetActive(false);
			}
			return;
		}

		if (m_dispObj.gameObject.activeSelf == false )
		{
			m_dispObj.gameObject.SetActive(true);
		}
	}
}
