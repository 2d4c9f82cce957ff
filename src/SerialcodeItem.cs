/*
 * Button row for one serial code entry. Init keeps the entry and shows its name, and OpenURL opens
 * the entry's URL.
 */
using UnityEngine;

public class SerialcodeItem : MonoBehaviour 
{
	/// <summary>
	/// ボタンタイトル.
	/// </summary>
	public UILabel m_sTitle;
	
	/// <summary>
	/// 情報.
	/// </summary>
	private Master.Serialcode m_sInfo;

	public void Init( Master.Serialcode info ) 
	{
		m_sInfo		= info;
		m_sTitle.text	= m_sInfo.name;
	}

	public void OpenURL() 
	{
		GameStateManager.OpenURL( m_sInfo.url );
	}
}
