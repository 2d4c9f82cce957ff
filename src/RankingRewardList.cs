/*
 * Lists the rank-range rewards of a ranking in a table and shows the player's current rank, or
 * "--" when it is zero or less. Rows are pooled: all are parked outside the table and reused in
 * order. Extra rows are created when needed and appended only after the loop, so reuse counts only
 * rows that existed before.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingRewardList : MonoBehaviour
{
	public UILabel				m_sLevel;

	public GameObject			m_goListItemPrefab;
	public UITable				m_sTable;
	public UIScrollView			m_sScroll;

	private Master.RankingInfo	m_sMaster;
	private RankingInfo			m_sUser;

	private List<RankingRewardListItem>	m_vListItem	= new List<RankingRewardListItem>();

	//---------------------------------------------------
	//　初期化
	//---------------------------------------------------
	public void Init( RankingInfo user, Master.RankingInfo master )
	{
		m_sMaster				= master;
		m_sUser					= user;

		if( 0 < user.my_rank ) {
			m_sLevel.text		= user.my_rank.ToString();
		} else {
			m_sLevel.text		= "--";
		}

		// Moving parked rows out of the table keeps leftovers from a longer previous list out of
		// its layout.
		foreach( RankingRewardListItem item in m_vListItem ) {
			item.gameObject.SetActive( false );
			item.transform.parent	= m_goListItemPrefab.transform.parent;
		}

		int							chkCnt			= 0;
		List<RankingRewardListItem> addItemList		= new List<RankingRewardListItem>();

		foreach( Master.RankingRewardDetail reward in master.ranking_reward ) {
			// 更新
			RankingRewardListItem	item				= null;
			if( chkCnt < m_vListItem.Count ) {
				item						= m_vListItem[chkCnt++];
				item.transform.parent		= m_sTable.transform;
				item.gameObject.SetActive( true );
			}else{
				GameObject	go				= Util.InstantiateInChildren( m_goListItemPrefab, m_sTable.transform );
				item						= go.GetComponent<RankingRewardListItem>();
				addItemList.Add( item );
			}

			item.Init( reward );
			// Using the zero-padded top rank as the name makes alphabetic table sorting follow
			// rank order, e.g. "0000000001" before "0000000011".
			item.gameObject.name			= reward.top.ToString( "D10" );
		}

		m_vListItem.AddRange( addItemList );

		m_sTable.enabled						= true;
		m_sTable.sorting						= UITable.Sorting.Alphabetic;
		m_sTable.Reposition();
		// Besides the immediate Reposition, this flag asks the table to lay out again on its next
		// update.
		m_sTable.repositionNow					= true;
		m_sScroll.ResetPosition();
	}
}
