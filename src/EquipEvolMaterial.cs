/*
 * Shows the evolution materials, and any extra items the player adds, as rows in a grid built from
 * a reusable pool. SetMaterials hides and detaches every pooled row, then reuses rows in order for
 * the required materials and instantiates more when the pool is short. Items picked in the
 * add-material popup take hidden rows, and removing one hides it and moves it out of the grid.
 * Both changes call the notify callback so the owner can recompute. IsUseExItem reports whether
 * any visible row holds an item.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipEvolMaterial : MonoBehaviour
{
  public UIScrollView m_scrollView;
  public UIGrid m_materialPage;
  public GameObject m_listItemPrefab;
  /// <summary>
  /// Pool of rows. A row is in use when it is active and parented under the grid; otherwise it sits
  /// hidden under the prefab's parent, out of the layout.
  /// </summary>
  private List<EquipEvolMaterialListItem> m_materials = new List<EquipEvolMaterialListItem>();
  private EquipEvolAddMaterialWindow m_addMaterialWnd;
  private Master.RecipeEquipInfo m_recipe;
  private System.Action m_notifyUpdateMaterial;

  /// <summary>
  /// Only item rows set Item, so this is true once any visible row holds an extra item rather than
  /// a material.
  /// </summary>
  public bool IsUseExItem()
  {
    foreach( EquipEvolMaterialListItem mat in m_materials )
    {
      if( !mat.gameObject.activeSelf )
      {
        continue;
      }
      if( mat.Item != null )
      {
        return true;
      }
    }
    return false;
  }

  void OnEnable()
  {
    m_scrollView.ResetPosition();
  }
  public void SetMaterials( Master.RecipeEquipInfo recipe, List<EquipEvolManager.EquipmentEvolNeed> needMaterialList, System.Action notify )
  {
    m_notifyUpdateMaterial = notify;
    m_recipe = recipe;

    foreach( EquipEvolMaterialListItem mat in m_materials )
    {
      // 非表示にして親をプレファブ用の下の階層にして保持しておく
      mat.gameObject.SetActive( false );
      mat.gameObject.transform.parent = m_listItemPrefab.transform.parent;
    }
    int itemIndex = 0;
    // New rows are appended only after the loop. Adding them inside it would let itemIndex < Count
    // hand a just-filled row out a second time.
    List<EquipEvolMaterialListItem> addMate = new List<EquipEvolMaterialListItem>();
    for( int i = 0 ; i < needMaterialList.Count ; i++ )
    {
      EquipEvolMaterialListItem mat = null;
      if( itemIndex < m_materials.Count )
      {
        mat = m_materials[itemIndex++];
        mat.gameObject.transform.parent = m_materialPage.transform;
      }
      else
      {
        GameObject itemObject = Util.InstantiateInChildren( m_listItemPrefab, m_materialPage.transform );
        mat = itemObject.GetComponent<EquipEvolMaterialListItem>();
        addMate.Add(mat);
      }
      EquipEvolManager.EquipmentEvolNeed item = needMaterialList[i];
      mat.SetParam( item.material, item.needNum, item.quantity, item.isNoGet );
      mat.gameObject.SetActive( true );
    }
    m_materials.AddRange(addMate);
    m_materialPage.enabled = true;
    m_materialPage.Reposition();
  }

  /// <summary>
  /// item must come from the pool; otherwise IndexOf returns -1 and indexing throws.
  /// </summary>
  public void OnRemove( EquipEvolMaterialListItem item )
  {
    int index = m_materials.IndexOf( item );
    m_materials[index].gameObject.SetActive( false );
    // 非表示にした物のグリッドを表示中のグリッドの下の階層にもっていく
    m_materials[index].gameObject.transform.parent = m_listItemPrefab.transform.parent;
    m_materialPage.Reposition();
    if( null != m_notifyUpdateMaterial )
    {
      m_notifyUpdateMaterial();
    }
  }

  public void OnOpenAddMaterialWnd()
  {
    Sound_Manager.SE.PlaySE( ESEMenuKind.eSELECT,false );
    if( null == m_addMaterialWnd )
    {
      GameObject prefab = Instantiate( Resources.Load( "UI/Common/PopupUseEvolItem" ) ) as GameObject;
      m_addMaterialWnd = prefab.GetComponent<EquipEvolAddMaterialWindow>();
    }
    // Passes the recipe's item list, or null when no recipe is set, along with the current rows.
    m_addMaterialWnd.Open( (m_recipe != null) ? m_recipe.item : null, m_materials, OnAddMaterial );
  }

  private void OnAddMaterial( int[] selItem )
  {
    // Added items go into hidden slots of the pool, searched from as many entries in as are
    // visible.
    int itemIndex = 0;
    foreach( EquipEvolMaterialListItem mat in m_materials )
    {
      if( mat.gameObject.activeSelf )
      {
        itemIndex++;
      }
    }
    List<EquipEvolMaterialListItem> addMate = new List<EquipEvolMaterialListItem>();
    // Each id skips visible rows from itemIndex and creates a new row once the end is reached;
    // with 3 visible rows and 2 ids, two rows are created.
    foreach( int id in selItem )
    {
      EquipEvolMaterialListItem mat = null;
      while( itemIndex < m_materials.Count && m_materials[itemIndex].gameObject.activeSelf )
      {
        itemIndex++;
      }
      if( itemIndex < m_materials.Count )
      {
        mat = m_materials[itemIndex++];
        mat.gameObject.transform.parent = m_materialPage.transform;
      }
      else
      {
        GameObject itemObject = Util.InstantiateInChildren( m_listItemPrefab, m_materialPage.transform );
        mat = itemObject.GetComponent<EquipEvolMaterialListItem>();
        addMate.Add(mat);
      }
      // Extra items always need 1 and show the held count.
      mat.SetParam( MasterData.Item.Find( id ), 1,GameStateManager.GetInventoryItemNum( id ), false );
      mat.gameObject.SetActive( true );
    }
    m_materials.AddRange(addMate);
    m_materialPage.Reposition();
    if( null != m_notifyUpdateMaterial )
    {
      m_notifyUpdateMaterial();
    }
  }
}
