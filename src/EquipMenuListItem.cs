/*
 * One cell in the equipment choice grid. It stores its item and the owning choice panel, forwards
 * a tap to OnWeaponSelect (a null item selects none), and opens the item detail on a long tap. A
 * coroutine waits until that detail object is destroyed, then reloads the item by id and refreshes
 * the custody mark.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class EquipMenuListItem : PageIconBase {
	
	public EquipIcon			m_icon;
	
	/// <summary>
	/// なしの場合のみ表示されるアイコン
	/// </summary>
	public UISprite				m_none;
	
	private UserEquipItem 			m_equip;
	
	private EquipMenuChoiceEquip	m_choice;
	
	public void SetEnable( bool enable ){
		m_icon.SetEnable( enable );	
	}
	
	public void SetParam( UserEquipItem equip, bool isFilter, EquipIcon.EDispStatus eDispStatus, EquipMenuChoiceEquip choice ){
		m_equip = equip;
		m_choice = choice;
		
		if( equip != null ){
			m_icon.SetParam( equip, eDispStatus, isFilter, false );
		}else{
			m_icon.SetNone();
		}
	}
	
	public void OnWeaponSelect(){
		m_choice.OnWeaponSelect( m_equip );
	}
	
	public void OnLongTap(){
		if( m_equip == null ){
			return;
		}
		DetailEquip detail = DetailEquip.Create( m_equip.m_userData.id,false );
		StartCoroutine( CheckDestoryObject( detail.gameObject ) );
	}
	
	public IEnumerator CheckDestoryObject( GameObject obj ){
		// Polls once per frame. Unity's null comparison becomes true once the detail object has
		// been destroyed.
		while( obj != null ){
			yield return 1;
		}
		UserEquipItem equip = UserEquipItem.Find( m_equip.m_userData.id );
		if( equip != null ){
			m_equip = equip;
			m_icon.SetCustody( m_equip.m_userData.custody > 0 );
		}
	}
}
