/*
 * Weapon detail panel. Besides the base labels, it shows the weapon type icon, the first ability,
 * an optional creator ability, the heavy-attack flick entries, and rows of element and
 * inflicted-ailment icons. Each row group is filled by index from the item's data, and any rows
 * beyond the data are hidden.
 */
using UnityEngine;
using Master;
using System.Collections.Generic;
using System.Linq;

public class EquipMenuListDetailWeapon : EquipMenuListDetailBase {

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
	
	/// <summary>
	/// DFの表示
	/// </summary>
	public ButtonFlick[]		m_flick;
	
	public UISprite				m_typeIcon;
	
	/// <summary>
	/// 情報設定
	/// </summary>
	public override void SetInfo( UserEquipItem equip ){
		base.SetInfo( equip );
		
		int cnt = 0;
		Dictionary< EHeavyAttackType, FlickData>	flick = null;
		EquipElement[]		element = null;
		AbilityInfo[]		ability = null;
		EquipElement[]		inflict = null;
		EquipType			type = null;
		if( equip != null ){
			flick = equip.GetFlickList();
			element = equip.GetAffeList();
			ability = equip.GetEquipAbility();
			inflict = equip.GetInflList();
			type = equip.GetEquipType();
		}
		m_typeIcon.gameObject.SetActive( equip != null );
		
		if( equip != null ){
			m_typeIcon.spriteName = GameStateManager.GetWeaponSpriteName( equip.m_masterData.cn );
		}
		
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
		// Flick entries come from a dictionary, so row order follows its enumeration order.
		// Skip(cnt) walks the dictionary again for every row.
		foreach( ButtonFlick item in m_flick ){
			if( flick != null && cnt < flick.Count ){
				KeyValuePair<EHeavyAttackType, FlickData>	data = (flick.Skip( cnt ).FirstOrDefault());
				item.SetParam( data.Value, data.Key );
			}else{
				item.SetNone();
			}
			cnt++;
		}

		cnt = 0;
		foreach( IconLabel item in m_element ){
			if( element != null && cnt < element.Length ){
				item.SetElement( element[cnt] );
			}else{
				item.SetNone();
			}
			cnt++;
		}
		
		cnt = 0;
		// Here the m_tole rows show the inflicted-ailment list from GetInflList.
		foreach( IconLabel item in m_tole ){
			if( inflict != null && cnt < inflict.Length ){
				item.SetAilent( inflict[cnt] );
			}else{
				item.SetNone();
			}
			cnt++;
		}
	}
}
