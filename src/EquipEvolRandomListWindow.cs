/*
 * Popup that lists every recipe for a base equipment, one row each. Init shows the window, hides
 * the pooled rows, reuses them in order and instantiates more when there are more recipes than
 * rows. It then repositions the grid, resets the scroll and replays the open tween. OnClose only
 * deactivates the window, so rows stay pooled for the next Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipEvolRandomListWindow : MonoBehaviour
{
  public GameObject m_goListItemPrefab;
  public UIGrid     m_sGrid;
  public UIScrollView m_sScrollList;
  public UITweenReset m_sInOutAnim;
  protected List<EquipEvolRandomStatusListItem> m_vListItem = new List<EquipEvolRandomStatusListItem>();

  public void Init(List<Master.RecipeEquipInfo> recipeList,UserEquipItem baseItem)
  {
    gameObject.SetActive( true );

    foreach( EquipEvolRandomStatusListItem item in m_vListItem )
    {
      item.gameObject.SetActive( false );
    }
    int itemIndex = 0;
    // New rows are appended after the loop so the same pass never reuses one it has just created.
    List<EquipEvolRandomStatusListItem> addItems = new List<EquipEvolRandomStatusListItem>();
    for( int i = 0 ; i < recipeList.Count ; ++i )
    {
      EquipEvolRandomStatusListItem item = null;
      Master.RecipeEquipInfo recipe = recipeList[i];
      if( itemIndex < m_vListItem.Count )
      {
        item = m_vListItem[itemIndex];
        itemIndex++;
      }
      else
      {
        GameObject itemObject = Util.InstantiateInChildren( m_goListItemPrefab, m_sGrid.transform );
        item = itemObject.GetComponent<EquipEvolRandomStatusListItem>();
        addItems.Add( item );
      }
      item.gameObject.SetActive( true );
      // Each row is initialized with the recipe and the base's user data.
      item.Init( recipe, baseItem.m_userData );
    }
    m_vListItem.AddRange( addItems );
    m_sGrid.Reposition();
    m_sScrollList.ResetPosition();
    m_sInOutAnim.ResetTweenForward();

    Sound_Manager.SE.PlaySE(ESEMenuKind.eWINDOW_OPEN, false);
  }

  public void OnClose()
  {
    gameObject.SetActive( false );
  }
}
