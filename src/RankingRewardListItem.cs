/*
 * Shows one rank-range reward, such as "1位～10位", with a grid of entries for its items, equipment,
 * characters, materials and modifiers. Entries are pooled. Existing ones are parked, reused in
 * order across the five sections, and topped up by new instances that join the pool at the end.
 * The plate behind them is resized to fit the number of entries before the grid is laid out.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingRewardListItem : MonoBehaviour
{
	public GameObject		m_goListItemPrefab;
	public UILabel			m_sRank;
	public UIGrid			m_sGrid;
	public UISprite			m_sBasePlate;

	private List<RankingRewardListItemInfo>	m_vListItem	= new List<RankingRewardListItemInfo>();

	//---------------------------------------------------
	//　初期化
	//---------------------------------------------------
	public void Init( Master.RankingRewardDetail reward )
	{
		m_sRank.text						= reward.top + "位～" + reward.bottom + "位";

		// Parking every entry outside the grid first keeps leftovers from a larger previous reward
		// out of the layout.
		foreach( RankingRewardListItemInfo item in m_vListItem ) {
			item.gameObject.SetActive( false );
			item.transform.parent			= m_goListItemPrefab.transform.parent;
		}

		int									iCnt		= 0;
		int									chkCnt				= 0;
		// Captured before any section runs, so entries created in one section are never handed out
		// as reused ones in a later section.
		int									itemCnt				= m_vListItem.Count;
		List<RankingRewardListItemInfo>		addItemList	= new List<RankingRewardListItemInfo>();

		// A null array skips its section; the other sections still fill in.
		if( reward.reward.item != null ) {
			foreach( Master.RankingRewardBase.Item item in reward.reward.item ) {
				// 更新
				RankingRewardListItemInfo	wnd				= null;
				if( chkCnt < itemCnt ) {
					wnd						= m_vListItem[chkCnt++];
					wnd.transform.parent		= m_sGrid.transform;
					wnd.gameObject.SetActive( true );
				}else{
					GameObject	go				= Util.InstantiateInChildren( m_goListItemPrefab, m_sGrid.transform );
					wnd						= go.GetComponent<RankingRewardListItemInfo>();
					addItemList.Add( wnd );
				}
				// iCnt counts entries across all sections and picks the plate height below.
				iCnt++;

				wnd.Init( item );
			}
		}

		if( reward.reward.equip != null ) {
			foreach( Master.RankingRewardBase.Equip item in reward.reward.equip ) {
				// 更新
				RankingRewardListItemInfo	wnd				= null;
				if( chkCnt < itemCnt ) {
					wnd						= m_vListItem[chkCnt++];
					wnd.transform.parent		= m_sGrid.transform;
					wnd.gameObject.SetActive( true );
				}else{
					GameObject	go				= Util.InstantiateInChildren( m_goListItemPrefab, m_sGrid.transform );
					wnd						= go.GetComponent<RankingRewardListItemInfo>();
					addItemList.Add( wnd );
				}
				iCnt++;

				wnd.Init( item );
			}
		}

		if( reward.reward.chara != null ) {
			foreach( Master.RankingRewardBase.Chara item in reward.reward.chara ) {
				// 更新
				RankingRewardListItemInfo	wnd				= null;
				if( chkCnt < itemCnt ) {
					wnd						= m_vListItem[chkCnt++];
					wnd.transform.parent		= m_sGrid.transform;
					wnd.gameObject.SetActive( true );
				}else{
					GameObject	go				= Util.InstantiateInChildren( m_goListItemPrefab, m_sGrid.transform );
					wnd						= go.GetComponent<RankingRewardListItemInfo>();
					addItemList.Add( wnd );
				}
				iCnt++;

				wnd.Init( item );
			}
		}

		if( reward.reward.material != null ) {
			foreach( Master.RankingRewardBase.Material item in reward.reward.material ) {
				// 更新
				RankingRewardListItemInfo	wnd				= null;
				if( chkCnt < itemCnt ) {
					wnd						= m_vListItem[chkCnt++];
					wnd.transform.parent		= m_sGrid.transform;
					wnd.gameObject.SetActive( true );
				}else{
					GameObject	go				= Util.InstantiateInChildren( m_goListItemPrefab, m_sGrid.transform );
					wnd						= go.GetComponent<RankingRewardListItemInfo>();
					addItemList.Add( wnd );
				}
				iCnt++;

				wnd.Init( item );
			}
		}

		if( reward.reward.modifier != null ) {
			foreach( Master.RankingRewardBase.Modifier item in reward.reward.modifier ) {
				// 更新
				RankingRewardListItemInfo	wnd				= null;
				if( chkCnt < itemCnt ) {
					wnd						= m_vListItem[chkCnt++];
					wnd.transform.parent		= m_sGrid.transform;
					wnd.gameObject.SetActive( true );
				}else{
					GameObject	go				= Util.InstantiateInChildren( m_goListItemPrefab, m_sGrid.transform );
					wnd						= go.GetComponent<RankingRewardListItemInfo>();
					addItemList.Add( wnd );
				}
				iCnt++;

				wnd.Init( item );
			}
		}

		// Heights step with the entry count: one entry gives 151, two give 228 and three give 309.
		// Zero entries and four or more both fall to 388.
		switch( iCnt ) {
		case	1 :
			m_sBasePlate.height				= 151;
			break;
		case	2 :
			m_sBasePlate.height				= 228;
			break;
		case	3 :
			m_sBasePlate.height				= 309;
			break;
		default :
			m_sBasePlate.height				= 388;
			break;
		}
		// Refits the plate's collider to its new height.
		NGUITools.UpdateWidgetCollider(	m_sBasePlate.gameObject );

		// Appended only now, so the reuse checks above saw only the entries from earlier calls.
		m_vListItem.AddRange( addItemList );

		m_sGrid.sorting							= UIGrid.Sorting.Alphabetic;
		m_sGrid.Reposition();
	}
}
