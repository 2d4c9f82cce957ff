/*
 * Shows the required materials on a fixed set of MaterialIcon children of a grid. It fills them in
 * order and hides the rest, so materials beyond the icon count are not shown. The icons, inactive
 * ones included, are collected by Start or by the first SetMaterialList, whichever runs first.
 * OutPopup closes the popup by playing every tweener on each listed object in reverse.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipEvolReady : MonoBehaviour
{
  public UIGrid m_iconGrid;
  public UITweener[] m_openTweens;
  private MaterialIcon[] m_items;

  // Use this for initialization
  void Start()
  {
    if( m_items == null )
    {
      m_items = m_iconGrid.GetComponentsInChildren<MaterialIcon>( true );
    }
  }

  public void SetMaterialList( List<EquipEvolManager.EquipmentEvolNeed> needMaterialList )
  {
    if( m_items == null )
    {
      m_items = m_iconGrid.GetComponentsInChildren<MaterialIcon>( true );
    }

    int i = 0;
    int size = needMaterialList.Count;
    // With 5 icons and 3 materials, the first 3 are filled and shown and the last 2 are hidden.
    foreach( MaterialIcon mat in m_items )
    {
      if( i < size )
      {
        mat.SetParam( needMaterialList[i].material, false, needMaterialList[i].needNum, false, false );
        mat.gameObject.SetActive( true );
      }
      else
      {
        mat.gameObject.SetActive( false );
      }
      i++;
    }
    m_iconGrid.enabled = true;
  }


  public void OutPopup()
  {
    foreach( UITweener tween in m_openTweens )
    {
      UITweener[] tweens = tween.GetComponents<UITweener>();

      foreach( UITweener twn in tweens )
      {
        twn.PlayReverse();
      }
    }
  }

}
