/*
 * Fills a grid with one row per point-achievement reward of a ranking and shows the player's point
 * total with the ranking's point icon. Rows are pooled. Init parks every existing row under the
 * prefab's parent, reactivates them in order for the reward entries, and instantiates more only
 * when the pool runs short, so calling Init again for another ranking reuses the same objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingAchieveList : MonoBehaviour
{
	public UILabel			m_sPoint;
	public UITexture		m_sPointIcon;

	public GameObject		m_goListItemPrefab;
	public UIGrid			m_sGrid;
	public UIScrollView		m_sScroll;

	private Master.RankingInfo					m_sMaster;
	private RankingInfo							m_sUser;

	private List<RankingAchieveListItem>		m_vListItem		= new List<RankingAchieveListItem>();

	//---------------------------------------------------
	//　初期化
	//---------------------------------------------------
	public void Init( RankingInfo user, Master.RankingInfo master )
	{
		m_sMaster				= master;
		m_sUser					= user;

		// Zero or negative points show "--" instead of a number.
		if( 0 < user.my_point ) {
			m_sPoint.text		= user.my_point.ToString();
		} else {
			m_sPoint.text		= "--";
		}

		AttachAssetBundleTexture.Set( m_sPointIcon, GameStateManager.GetCommonIconTexturePath( master.point_icon ) );

		// Parking rows outside the grid keeps unused ones out of its layout when the new ranking
		// has fewer rewards.
		foreach( RankingAchieveListItem item in m_vListItem ) {
			item.gameObject.SetActive( false );
			item.transform.parent	= m_goListItemPrefab.transform.parent;
		}

		int							chkCnt			= 0;
		List<RankingAchieveListItem> addItemList	= new List<RankingAchieveListItem>();

		foreach( Master.AchieveRewardDetail achieve in master.achieve_reward ) {
			// 更新
			RankingAchieveListItem		item				= null;
			if( chkCnt < m_vListItem.Count ) {
				item						= m_vListItem[chkCnt++];
				item.transform.parent		= m_sGrid.transform;
				item.gameObject.SetActive( true );
			}else{
				GameObject	go				= Util.InstantiateInChildren( m_goListItemPrefab, m_sGrid.transform );
				item						= go.GetComponent<RankingAchieveListItem>();
				// New rows join m_vListItem only after the loop; adding them now would raise the
				// count and hand the just-created row out again on the next pass.
				addItemList.Add( item );
			}

			item.Init( m_sUser, m_sMaster, achieve );
		}

		m_vListItem.AddRange( addItemList );

		// Each row names itself by its zero-padded point, so alphabetic sorting lists rewards from
		// lowest to highest point.
		m_sGrid.enabled					= true;
		m_sGrid.sorting					= UIGrid.Sorting.Alphabetic;
		m_sGrid.Reposition();
		m_sGrid.repositionNow			= true;
		m_sScroll.ResetPosition();
	}
}
