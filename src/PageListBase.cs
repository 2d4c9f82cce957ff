/*
 * Shows a data list as pages of icons under a UIGrid. On its first call, CreatePage takes the
 * grid's existing child pages as reusable pages, adds copies of the page prefab to fit the list,
 * hides pages that are not needed, and fills each icon through the caller's callback. Reset
 * refills the icons on pages that are already active. Update watches the object's position, and
 * once movement stops it toggles the grid off and on again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// ページリストベース.
/// </summary>
public class PageListBase : MonoBehaviour
{
	public UILabel m_labHave;
	public UILabel m_labPage;
	public GameObject m_sendObj;
	public string m_sendMethod;
	public UIScrollView m_scrollView;
	
	public UIGrid m_centerGridWindow;
	public GameObject m_prefabPage;

	private int m_haveNum;
	private int m_haveMax = 999;

	private int m_pageIdx;
	
	/// <summary>
	/// Static, so one start time is shared by every list and is set by the most recent CreatePage.
	/// </summary>
	private static float m_startTime;
	private static float m_time = 0;

	/// <summary>
	/// Pages in display order. Icons are numbered across all of them by their position in this
	/// list.
	/// </summary>
	private List<PageObject> m_createdPages = new List<PageObject>();
	private int m_iconNum;
	private bool m_isFirstLoad = true;

	void Awake()
	{
		if (m_scrollView == null)
		{
			m_scrollView = this.GetComponentInChildren<UIScrollView>();
		}

		if (m_scrollView != null)
		{
			m_scrollView.ResetPosition();
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		m_lastPos = this.transform.position;
		if (m_scrollView != null)
		{
			m_scrollView.ResetPosition();
		}
	}

	private Vector3 m_lastPos = new Vector3();
	private bool m_move = false;
	private int m_stopCount = 0;

	/// <summary>
	/// While moving, frames with an unchanged position are counted and a change resets the count;
	/// when the count reaches 5, the grid is refreshed.
	/// </summary>
	void Update()
	{
		if (m_move == false)
		{
			if (m_lastPos != this.transform.position)
			{
				m_move = true;
				m_lastPos = this.transform.position;
			}
		}
		else
		{
			if (m_lastPos == this.transform.position)
			{
				m_stopCount++;
				if (m_stopCount >= 5)
				{
					m_move = false;
					DispRefresh();
				}
			}
			else
			{
				m_stopCount = 0;
			}

			m_lastPos = this.transform.position;
		}
	}

	/// <summary>
	/// ウィンドウを開いてからの時間.
	/// </summary>
	public static float GetWindowTime()
	{
		// Seconds since the last CreatePage on any instance.
		return (Time.time - m_startTime);
	}

	public void SetCurrentPage( int num )
	{
	}
	
	public void SetHaveText( int num, int max )
	{
		if( m_labHave == null ) return;

		// Writes the pair as "num/max", for example "12/999". If no label is assigned, nothing
		// happens.
		m_labHave.text = num.ToString() + "/" + max.ToString();
	}
	
	public void SetPageText( int num, int max )
	{
		if( m_labPage == null ) return;

		m_labPage.text = num.ToString() + "/" + max.ToString();
	}

	/// <summary>
	/// ページ生成.
	/// </summary>
	protected void CreatePage<TIcon, TItem>(List<TItem> list, Action<TIcon, TItem> actSet) where TIcon : PageIconBase
	{
		if (m_centerGridWindow == null || m_prefabPage == null) return;
		
		// Only on the first call do the grid's existing children become pages, with their icons
		// counted into m_iconNum.
		if (m_isFirstLoad)
		{
			m_isFirstLoad = false;
			foreach (Transform page in m_centerGridWindow.transform)
			{
				var icons = page.gameObject.GetComponentsInChildren<TIcon>(true);
				m_createdPages.Add(new PageObject(page.gameObject, icons));
				m_iconNum += icons.Length;
			}
		}

		// 生成する必要のあるアイコン数
		int dataNum = list.Count;
		int iconNum = m_prefabPage.GetComponentsInChildren<TIcon>(true).Length;
		// May be negative. With 2 pages of 10 icons and 23 items, ceil(3/10) gives 1 new page.
		// With 5 items, ceil(-15/10) gives -1, so no page is added.
		int createNum = (int)Mathf.Ceil((dataNum - m_iconNum) / (float)iconNum);
		
		// 表示するページ数
		int pageNum = m_createdPages.Count + createNum;
		// In the 5-item case, pageNum is 2 - 1 = 1, so the second page is hidden below.
		pageNum = Mathf.Max(pageNum, 0);

		// ページ生成
		for (int i = 0; i < createNum; i++)
		{
			GameObject page = NGUITools.AddChild(m_centerGridWindow.gameObject, m_prefabPage);
			var icons = page.GetComponentsInChildren<TIcon>(true);
			m_createdPages.Add(new PageObject(page, icons));
			m_iconNum += icons.Length;
		}

		// 描画計算
		int counter = 0;
		int actPage = 0;
		foreach (PageObject page in m_createdPages)
		{
			if( actPage >= pageNum )
			{
				page.page.SetActive( false );
				continue;
			}

			TIcon icon;
			foreach (PageIconBase p in page.icons)
			{
				icon = p as TIcon;
				// Each icon is renamed with its running index across all pages.
				icon.name = counter.ToString();
				icon.ResetParam();

				// Icons past the end of the list are hidden, but they are still counted.
				if( counter < list.Count )
				{
					icon.gameObject.SetActive( true );
					icon.SetOnEvent( m_sendObj, m_sendMethod );
					actSet( icon, list[counter] );
				}
				else
				{
					icon.gameObject.SetActive(false);
				}

				counter++;
			}

			// ページを表示
			page.page.SetActive( true );
			actPage++;
		}

		if( m_scrollView != null )
		{
			m_scrollView.ResetPosition();
		}

		// Restarts the window timer that GetWindowTime reads.
		m_time = 0.0f;
		m_startTime = Time.time;
		m_centerGridWindow.Reposition();
		m_centerGridWindow.enabled = true;
		this.DispRefresh();
	}

	/// <summary>
	/// ページ再設定.
	/// </summary>
	protected void Reset<TIcon, TItem>(List<TItem> list, Action<TIcon, TItem> actSet ) where TIcon : PageIconBase
	{
		if( m_centerGridWindow == null || m_prefabPage == null ) return;
		
		// 描画計算
		int counter = 0;
		int actPage = 0;
		foreach (PageObject page in m_createdPages)
		{
			// Only active pages are refilled, and none are added or hidden. Items past the icons
			// on those pages are not shown until CreatePage runs again.
			if ( page.page.activeSelf == false )
			{
				continue;
			}

			TIcon icon;
			foreach (PageIconBase p in page.icons)
			{
				icon = p as TIcon;
				icon.ResetParam();

				if( counter < list.Count )
				{
					icon.gameObject.SetActive( true );
					icon.SetOnEvent( m_sendObj, m_sendMethod );
					actSet( icon, list[counter] );
				}
				else
				{
					icon.gameObject.SetActive(false);
				}

				counter++;
			}

			// ページを表示
			page.page.SetActive( true );
			actPage++;
		}
		
	}

	/// <summary>
	/// ディスプレイのリフレッシュ.
	/// </summary>
	private void DispRefresh()
	{
		// Turning the grid off and on again makes its children enable again.
		m_centerGridWindow.gameObject.SetActive( false );
		m_centerGridWindow.gameObject.SetActive( true );
	}

	/// <summary>
	/// アイコンをすべて非表示に.
	/// </summary>
	private void Reset()
	{
		// Resets every icon and hides every page.
		foreach( PageObject page in m_createdPages )
		{
			foreach( PageIconBase icon in page.icons )
			{
				icon.ResetParam();
			}
			page.page.SetActive( false );
		}
	}

	public class PageObject
	{
		public GameObject page;
		public PageIconBase[] icons;

		public PageObject(GameObject in_page, PageIconBase[] in_icons)
		{
			page = in_page;
			icons = in_icons;
		}
	}
}
