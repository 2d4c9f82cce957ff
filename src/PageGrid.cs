using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Page marks under a paged list: Init lays out one mark per page, Change lights the mark of the
/// page shown (an index outside the pages lights none).
/// </summary>
public class PageGrid : MonoBehaviour
{
	public UIGrid		m_sGrid;						// マークの並び
	public GameObject	m_goMarkPrefab;					// ページマーク
	public string		m_sOnSprite = "page_on";		// 表示中ページ
	public string		m_sOffSprite = "page_off";		// その他のページ

	private List<UISprite>	m_vMark = new List<UISprite>();
	private int				m_iPageNum = 0;
	private int				m_iCurrent = -1;

	public void Init( int pageNum )
	{
		m_iPageNum = Mathf.Max( pageNum, 0 );
		// Marks are kept and reused; the ones past the page count are hidden.
		while( m_vMark.Count < m_iPageNum )
		{
			GameObject mark = NGUITools.AddChild( m_sGrid.gameObject, m_goMarkPrefab );
			mark.name = m_vMark.Count.ToString( "D3" );
			m_vMark.Add( mark.GetComponent<UISprite>() );
		}
		for( int i = 0; i < m_vMark.Count; i++ )
		{
			m_vMark[i].gameObject.SetActive( i < m_iPageNum );
		}
		m_sGrid.Reposition();
		Change( 0 );
	}

	public void Change( int page )
	{
		m_iCurrent = ( 0 <= page && page < m_iPageNum ) ? page : -1;
		for( int i = 0; i < m_iPageNum; i++ )
		{
			m_vMark[i].spriteName = ( i == m_iCurrent ) ? m_sOnSprite : m_sOffSprite;
		}
	}
}
