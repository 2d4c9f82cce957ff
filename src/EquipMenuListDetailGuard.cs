/*
 * Detail panel that adds to the base labels a gender icon, the first ability, an optional creator
 * ability, and fixed rows of element and tolerance icons taken from the item's lists. With no
 * item, the icon is hidden and every row is cleared.
 */
using UnityEngine;
using Master;

public class EquipMenuListDetailGuard : EquipMenuListDetailBase {
	
	public UISprite m_genderIcon;
	
	/// <summary>
	/// 属性情報
	/// </summary>
	public IconLabel[]			m_element;
	
	// 耐性情報
	public IconLabel[]			m_tole;
	
	/// <summary>
	/// ボタンアビリティ
	/// </summary>
	public ButtonAbility		m_ability;
	/// <summary>
	/// MC装備用ボタンアビリティ
	/// </summary>
	public ButtonAbility		m_abilityMod;
	
	public override void SetInfo( UserEquipItem equip ){
		base.SetInfo( equip );

		
		
		int cnt = 0;
		AbilityInfo[]		ability = null;
		EquipElement[]		element = null;
		EquipElement[]		tole = null;
		if( equip != null ){
			
			ability = equip.GetEquipAbility();
			element = equip.GetRegistList();
			tole = equip.GetToleranceList();
			m_genderIcon.spriteName = UIDefine.GetGenderIconName( (EEquipType)equip.m_masterData.type );
		}
		m_genderIcon.gameObject.SetActive( equip != null );
		
		// Only the first ability is displayed, because the loop stops after one entry.
		if( ability != null && 0 < ability.Length ){
			foreach( AbilityInfo item in ability ){
				m_ability.SetParam( item );
				break;
			}
		}else{
			m_ability.SetNone();
		}
		
		if( m_abilityMod != null ){
			if( equip != null ){
				m_abilityMod.SetParam( equip.GetCreatorAbility() );
			}else{
				m_abilityMod.SetNone();
			}
		}
		
		cnt = 0;
		// Rows are filled by index, and any row past the end of the list is hidden, as is every
		// row when there is no item. For example, 2 entries and 4 rows show 2 and hide 2.
		foreach( IconLabel item in m_element ){
			if( element != null && cnt < element.Length ){
				item.SetElement( element[cnt] );
			}else{
				item.SetNone();
			}
			cnt++;
		}
		
		cnt = 0;
		foreach( IconLabel item in m_tole ){
			if( tole != null && cnt < tole.Length ){
				item.SetAilent( tole[cnt] );
			}else{
				item.SetNone();
			}
			cnt++;
		}
	}
}
