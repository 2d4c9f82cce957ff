/*
 * Base for icons in a paged list. SetOnEvent stores a target object and a method name. A click
 * sends that message with the icon as argument, but only while the icon is enabled and both a
 * target and a method are set.
 */
using UnityEngine;

/// <summary>
/// ページアイコンベース.
/// </summary>
public abstract class PageIconBase : MonoBehaviour
{
	protected GameObject m_sendObj;
	protected string m_OnIconSelectMethod;
	protected bool m_isEnable = true;

	/// <summary>
	/// ボタンクリック.
	/// </summary>
	public void OnButtonClick()
	{
		if( m_isEnable && m_sendObj != null && m_OnIconSelectMethod != null )
		{
			m_sendObj.SendMessage( m_OnIconSelectMethod, this );
		}
	}

	/// <summary>
	/// パラメータリセット.
	/// </summary>
	public virtual void ResetParam()
	{
		// Clears the target, so a click does nothing until SetOnEvent is called again.
		m_sendObj = null;
		m_OnIconSelectMethod = null;
		m_isEnable = true;
	}

	/// <summary>
	/// イベント送信先設定.
	/// </summary>
	public void SetOnEvent( GameObject sendObj, string onMethod )
	{
		m_sendObj = sendObj;
		m_OnIconSelectMethod = onMethod;
	}
}
