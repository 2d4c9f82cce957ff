using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pages of the modifiers (design plans) the player holds; once a base is chosen, only those
/// that fit its equipment type. A tap on an icon goes to the page list's receiver.
/// </summary>
public class PlanListWindow : PageListBase
{
	private EEquipType	m_eEquipType = EEquipType.eNONE;

	/// <summary>
	/// The type of the base; eNONE lists every modifier held.
	/// </summary>
	public EEquipType EquipType
	{
		get { return m_eEquipType; }
		set { m_eEquipType = value; }
	}

	public void CreateItemList()
	{
		List<Master.ModifierInfo> list = new List<Master.ModifierInfo>();
		int total = 0;
		InventoryModifier[] haves = ( GameStateManager.Inventory.modifier != null ) ? GameStateManager.Inventory.modifier : new InventoryModifier[0];
		foreach( InventoryModifier have in haves )
		{
			Master.ModifierInfo info = MasterData.Modifier.Find( have.cn );
			if( info == null || have.count <= 0 )
			{
				continue;
			}
			total += have.count;
			if( IsFit( info ) )
			{
				list.Add( info );
			}
		}
		list.Sort( ( a, b ) => a.cn - b.cn );
		CreatePage<PlanIcon, Master.ModifierInfo>( list, SetIconParam );
		SetHaveText( list.Count, total );
	}

	/// <summary>
	/// A modifier fits when one of its types is the base's (helm and body variants as
	/// UIDefine.GetModifierTypeID groups them).
	/// </summary>
	private bool IsFit( Master.ModifierInfo info )
	{
		if( m_eEquipType == EEquipType.eNONE )
		{
			return true;
		}
		if( info.equip_type == null )
		{
			return false;
		}
		EModEquipType type = UIDefine.GetModifierTypeID( (int)m_eEquipType );
		foreach( Master.ModifierEquipType one in info.equip_type )
		{
			if( UIDefine.GetModifierTypeID( one.type ) == type )
			{
				return true;
			}
		}
		return false;
	}

	private void SetIconParam( PlanIcon icon, Master.ModifierInfo info )
	{
		icon.SetParam( info.cn );
	}
}
