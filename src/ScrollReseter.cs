using UnityEngine;

/// <summary>
/// Puts a list's scroll view back to its start whenever the list is shown again.
/// </summary>
public class ScrollReseter : MonoBehaviour
{
	public UIScrollView m_sScroll;			// 対象 (null ならこのオブジェクト以下のもの)

	void OnEnable()
	{
		UIScrollView scroll = ( m_sScroll != null ) ? m_sScroll : GetComponentInChildren<UIScrollView>();
		if( scroll != null )
		{
			scroll.ResetPosition();
		}
	}
}
