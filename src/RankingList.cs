/*
 * Builds one of three scrolling user-ranking lists (top, around the player, friends) from a
 * RankingInfo, sorts the rows by rank, and drives a character model from the row the
 * center-on-child component snaps to. RankingManager calls Set with new data, which only marks the
 * list stale. The rebuild happens in Init, called directly for an active list or from OnEnable
 * when the tab is shown later. Rows are pooled across rebuilds and positioned by hand rather than
 * by the grid, and Update hides the contents of rows the scroll panel cannot see.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RankingList : MonoBehaviour
{
	public enum EType
	{
		eTOP,
		eMY,
		eFRIEND,
	}

	public EType				m_eType;
	public GameObject			m_goSelectFrame;
	public RankingCharaModel	m_sModel;
	public GameObject			m_goListItemPrefab;

	public RankingUserInfoListItem	m_sSelectListItem;

	public UIGrid			m_sGrid;
	public UIScrollView		m_sScroll;
	public UICenterOnChild	m_sCenter;

	private Master.RankingInfo	m_sMaster;
	private RankingInfo			m_sInfo;

	private List<RankingUserInfoListItem>	m_vListItem		= new List<RankingUserInfoListItem>();
	private List<RankingUserInfoListItem>	m_vActiveItem	= new List<RankingUserInfoListItem>();

	private bool	m_bDispList	= false;
	private bool	m_bInit		= false;
	private Vector3	m_vScrollPos;
	private Vector3	m_vClip;

	//---------------------------------------------------
	//　ソート用クラス
	//---------------------------------------------------
	public class IDSort : IComparer<RankingUserInfoListItem>
	{
		/// <summary>
		/// Orders rows by ascending rank, placing rank 0 and rows without user data last; e.g.
		/// ranks 3, 0, 1 sort as 1, 3, 0.
		/// </summary>
		public int Compare( RankingUserInfoListItem x, RankingUserInfoListItem y )
		{
			if( x.UserInfo == null && y.UserInfo == null ) {
				return 0;
			}

			if( x.UserInfo == null ) {
				return 1;
			}

			if( y.UserInfo == null ) {
				return -1;
			}

			if( x.UserInfo.rank == y.UserInfo.rank ) {
				return 0;
			}

			if( x.UserInfo.rank == 0 || y.UserInfo.rank == 0 ) {
				if( x.UserInfo.rank == 0 ) {
					return 1;
				} else if( y.UserInfo.rank == 0 ) {
					return -1;
				}
			}

			return x.UserInfo.rank - y.UserInfo.rank;
		}
	}

	//---------------------------------------------------
	//　コールバック
	//---------------------------------------------------
	void Awake()
	{
		// Each snap of the scroll view to a row switches the model to that row's user.
		m_sCenter.onCenter	= OnChangeCenterObject;
	}

	void OnChangeCenterObject( GameObject obj )
	{
		if( obj == null ) {
			return;
		}

		Debug.Log( obj.name );

		RankingUserInfoListItem item	= obj.GetComponent<RankingUserInfoListItem>();
		if( item != null ) {
			m_sModel.Set( item.UserInfo, item.RankGroup );
		}
	}

	//---------------------------------------------------
	//　整列
	//---------------------------------------------------
	public void	Reposition( int ofs = 1 )
	{
		// Places each active row one cell height below the previous, starting ofs cells down. An
		// ofs of 1 puts the first row at -h, and a smaller ofs shifts the list up so a later row
		// lands there.
		float		h		= m_sGrid.cellHeight;
		Vector3 	v;
		int			cnt		= 0;
		
		int			i;
		for( i = 0; i < m_vActiveItem.Count; i++ ) {
			if( m_vActiveItem[i].gameObject.activeSelf == false ) {
				continue;
			}

			v	= new Vector3( 0.0f, -(cnt + ofs) * h, 0.0f );
			m_vActiveItem[i].transform.localPosition	= v;
			cnt++;
		}

		// Disabling the grid stops it from redoing this manual layout before the centering is
		// recomputed.
		m_sGrid.enabled	= false;
		m_sCenter.Recenter();
	}

	//---------------------------------------------------
	//　初期化
	//---------------------------------------------------
	public void	OnEnable()
	{
		// Before any Set there is no data, so nothing happens; after a rebuild, only the model and
		// frame visibility are restored.
		if( m_sMaster != null ) {
			if( m_bInit == false ) {
				Init();
			} else {
				m_sModel.gameObject.SetActive( m_bDispList );
				m_goSelectFrame.SetActive( m_bDispList );
			}
		}
	}

	public void	Init()
	{
		bool	enalbleCreate	= true;

		// During the open period only an error status suppresses the list; after closing, an
		// aggregating or error status does too, and the null list then just clears the rows.
		if( GameStateManager.CheckEnableDate( m_sMaster.open_date, m_sMaster.close_date, true ) == true ) {
			ERankingOpenState	state	= (ERankingOpenState)m_sInfo.status;

			switch( state ) {
			case ERankingOpenState.eERROR :
				enalbleCreate	= false;
				break;
			}
		} else {
			ERankingCloseState	state	= (ERankingCloseState)m_sInfo.status;

			switch( state ) {
			case ERankingCloseState.eAGGREGATE :
			case ERankingCloseState.eERROR :
				enalbleCreate	= false;
				break;
			}
		}

		RankingUser[]	data	= null;
		switch( m_eType ) {
		case	EType.eTOP :
			data	= m_sInfo.top_ranking;
			break;
		case	EType.eMY :
			data	= m_sInfo.my_ranking;
			break;
		case	EType.eFRIEND :
			data	= m_sInfo.friend_ranking;
			break;
		}

		if( enalbleCreate == false ) {
			data	= null;
		}

		CreateList( data );
	}

	public void	Set( Master.RankingInfo master, RankingInfo info )
	{
		m_sMaster	= master;
		m_sModel.Init( master );

		m_sInfo	= info;

		m_bInit	= false;
	}

	private void	CreateList( RankingUser[] userList )
	{
		m_bDispList	= false;
		m_sModel.gameObject.SetActive( false );
		m_goSelectFrame.SetActive( false );

		// Set before the early return so an empty or suppressed list still counts as built and
		// OnEnable does not rebuild it.
		m_bInit	= true;

		foreach( RankingUserInfoListItem item in m_vListItem ) {
			item.gameObject.SetActive( false );
			item.transform.parent	= m_goListItemPrefab.transform.parent;
		}
		m_vActiveItem.Clear();

		if( userList == null ) {
			return;
		}

		int							idx				= 1;
		int							chkCnt			= 0;
		List<RankingUserInfoListItem> addItemList	= new List<RankingUserInfoListItem>();
		int							buf				= 0;

		foreach( RankingUser user in userList )
		{
			RankingUserInfoListItem	item	= null;

			if( m_vListItem.Count > chkCnt ) {
				item						= m_vListItem[chkCnt++];
				item.transform.parent		= m_sGrid.transform;
				item.gameObject.SetActive( true );
			}else{
				GameObject	go	= Util.InstantiateInChildren( m_goListItemPrefab, m_sGrid.transform );
				item			= go.GetComponent<RankingUserInfoListItem>();
				addItemList.Add( item );
			}

			item.Init( m_sMaster, user, m_sMaster.point_icon, m_eType != EType.eFRIEND );
			// Replaces the rank-based name from the row's Init with the arrival index, so the
			// grid's alphabetic sort keeps the data's order.
			item.gameObject.name	= "" + buf.ToString( "D10" );
			m_vActiveItem.Add( item );
			m_bDispList				= true;

			buf++;
		}

		// ソート
		IDSort			c		= new IDSort();
		m_vActiveItem.Sort( c );

		// 自分の順位が分かる場合はそこから表示準備
		if( m_eType == EType.eMY ) {
			for( int i = 0; i < m_vActiveItem.Count; i++ ) {
				if( m_vActiveItem[i].UserInfo == null ) {
					continue;
				}

				if( m_vActiveItem[i].UserInfo.user_id == GameStateManager.UserID ) {
					// For example, if the player's row sorts to index 5, idx is -4, and Reposition
					// puts row 5 at -(5 - 4) * h = -h, the slot the first row takes by default.
					idx	= -i + 1;
					break;
				}
			}
		}

		// Appended after the loop so rows created during this build are not picked up by the reuse
		// branch.
		m_vListItem.AddRange( addItemList );

		m_sGrid.enabled					= true;
		m_sGrid.sorting					= UIGrid.Sorting.Alphabetic;
		m_sGrid.Reposition();
		m_sScroll.ResetPosition();

		if( 0 < m_vActiveItem.Count ) {
			// The first sorted row is selected by default and feeds the model until the view
			// recenters.
			m_sSelectListItem	= m_vActiveItem[0];
			m_sModel.Set( m_sSelectListItem.UserInfo, m_sSelectListItem.RankGroup );
		}

		Reposition( idx );

		m_sModel.gameObject.SetActive( m_bDispList );
		m_goSelectFrame.SetActive( m_bDispList );
	}

	//---------------------------------------------------
	//　リストの移動によってアイテム登録削除
	//---------------------------------------------------
	void	Update()
	{
		if( m_bDispList == false ) {
			return;
		}

		// Rows stay active for layout; only their m_goRoot contents are toggled, depending on
		// whether each row's UISprite lies within the scroll panel.
		foreach( RankingUserInfoListItem item in m_vActiveItem ) {
			UISprite	sp		= item.GetComponent<UISprite>();
			if( m_sScroll.panel.IsVisible( sp ) == true ) {
				item.m_goRoot.SetActive( true );
			} else {
				item.m_goRoot.SetActive( false );
			}
		}
	}
}
