/*
 * Adds the equipment's description text to the shared detail labels and blanks it when no item is
 * given.
 */
using UnityEngine;

public class EquipMenuListDetailAccessory : EquipMenuListDetailBase {
	
	public UILabel m_detail;
	
	public override void SetInfo( UserEquipItem equip ){
		base.SetInfo( equip );
		if( equip != null ){
			m_detail.text = GameStateManager.GetEquipDetailText( equip.m_masterData );
		}else{
			m_detail.text = string.Empty;
		}
	}
}
