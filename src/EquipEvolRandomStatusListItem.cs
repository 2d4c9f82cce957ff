/*
 * Recipe status row with an extra rate label, read in units of 1/10000.
 */
using UnityEngine;

public class EquipEvolRandomStatusListItem : EquipEvolStatusListItem
{
  public UILabel m_sRate;

  public override void Init( Master.RecipeEquipInfo recipe, InventoryEquipInfo baseItem )
  {
    base.Init( recipe,baseItem );
    int rate = 1000;
    // The number of decimals follows the trailing digits; 1000 gives 0.1, both remainders are 0,
    // so P0 shows 10 percent.
    if( 0 < rate % 10 )
    {
      m_sRate.text = ( rate / 10000.0f ).ToString( "P2" );
    }
    else if( 0 < rate % 100 )
    {
      m_sRate.text = ( rate / 10000.0f ).ToString( "P1" );
    }
    else
    {
      m_sRate.text = ( rate / 10000.0f ).ToString( "P0" );
    }
    // A rate of zero or below hides the label's parent.
    if( 0 >= rate )
    {
      m_sRate.transform.parent.gameObject.SetActive( false );
    }
  }
}
