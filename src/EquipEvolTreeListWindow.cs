/*
 * Fills rows from the recipe list, reusing rows made by earlier calls and instantiating more only
 * when the list is longer than the pool. Each row is wired to this window's OnSelect, which hides
 * the window and then passes the recipe to the action given to Init.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 進化先の選択: the recipes of a base, one row each (rows are pooled); choosing one closes the
/// window and hands the recipe on.
/// </summary>
public class EquipEvolTreeListWindow : MonoBehaviour
{
	public GameObject	m_goListItemPrefab;
	public UIGrid		m_sGrid;
	public UIScrollView	m_sScrollList;
	public UITweenReset	m_sInOutAnim;

	private List<EquipEvolStatusListItem>			m_vListItem = new List<EquipEvolStatusListItem>();
	private System.Action<Master.RecipeEquipInfo>	m_dSelect;

	public void Init( List<Master.RecipeEquipInfo> recipeList, UserEquipItem baseItem, System.Action<Master.RecipeEquipInfo> select )
	{
		m_dSelect = select;
		gameObject.SetActive( true );

		// Hide every pooled row first, so rows past a shorter new list show nothing stale.
		foreach( EquipEvolStatusListItem item in m_vListItem )
		{
			item.gameObject.SetActive( false );
		}
		for( int i = 0; i < recipeList.Count; ++i )
		{
			EquipEvolStatusListItem item;
			if( i < m_vListItem.Count )
			{
				item = m_vListItem[i];
			}
			else
			{
				GameObject itemObject = Util.InstantiateInChildren( m_goListItemPrefab, m_sGrid.transform );
				item = itemObject.GetComponent<EquipEvolStatusListItem>();
				m_vListItem.Add( item );
			}
			// Zero-padded names keep text order equal to list order: "009" sorts before "010",
			// whereas "9" would sort after "10".
			item.gameObject.name = i.ToString( "D3" );
			item.gameObject.SetActive( true );
			// baseItem must not be null; its user data gives each row's shown level.
			item.Init( recipeList[i], baseItem.m_userData );
			item.SetSelectDelegate( OnSelect );
		}
		// Runs after all rows are active, so the layout counts them all.
		m_sGrid.Reposition();
		m_sScrollList.ResetPosition();
		m_sInOutAnim.ResetTweenForward();

		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_OPEN, false );
	}

	private void OnSelect( Master.RecipeEquipInfo recipe )
	{
		Sound_Manager.SE.PlaySE( ESEMenuKind.eSELECT, false );
		gameObject.SetActive( false );
		if( m_dSelect != null )
		{
			m_dSelect( recipe );
		}
	}

	public void OnClose()
	{
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_CLOSE, false );
		gameObject.SetActive( false );
	}
}
