/*
 * Base for the equipment detail panels. SetInfo fills the name, cost and level, and InitActive
 * also sets the slot title and shows the panel. Subclasses override SetInfo and call this version
 * first before filling their own parts. The nested IconLabel pairs a sprite with a number and is
 * used by subclasses for element and ailment rows.
 */
using System;
using UnityEngine;
using Master;

public class EquipMenuListDetailBase : MonoBehaviour{
	public int		m_itemId;
	/// <summary>
	/// 名前
	/// </summary>
	public UILabel				m_name;
	/// <summary>
	/// レベル
	/// </summary>
	public UILabel				m_lv;
	
	/// <summary>
	/// 強化コスト
	/// </summary>
	public UILabel				m_cost;
	
	/// <summary>
	/// 武器名
	/// </summary>
	public UILabel				m_title;
	
	private static readonly	string[] scElementIconName = new string[]{ 	"nothing"	,
																		"fire"		,
																		"water"		,
																		"ground"	,
																		"light"		,
																		"dark"		};
	
	/// <summary>
	/// SetInfo runs before the object is activated, so subclass overrides fill their labels while
	/// the panel is still hidden.
	/// </summary>
	public virtual void InitActive( UserEquipItem equip, EEquipmentPart part ){
		SetInfo( equip );
		m_title.text = GetTitleName( part );
		gameObject.SetActive( true );
	}
	
	public string GetTitleName( EEquipmentPart part ){
		switch( part ){
		case EEquipmentPart.eMAIN_WEAPON:
			return "武器";
		case EEquipmentPart.eSUB_WEAPON:
			return "シールド";
		case EEquipmentPart.eHEAD:
			return "頭装備";
		case EEquipmentPart.eBODY:
			return "体装備";
		case EEquipmentPart.eACCESSORY_1:
			return "装飾品1";
		case EEquipmentPart.eACCESSORY_2:
			return "装飾品2";
		default:
			return string.Empty;
		}
	}

	//パラメーターの設定
	public virtual void	SetInfo( UserEquipItem equip ){
		if( equip != null ){
			m_name.text = equip.m_masterData.name;
			m_cost.text = equip.m_masterData.cost.ToString();
			m_lv.text = equip.m_userData.level.ToString();
		}else{
			m_name.text = "-------";
			m_cost.text = "0";
			m_lv.text = "---";
		}
	}
	
	private void SetRarity( int rarity ){
		for( int i = 0; i < 7; ++i ){
			if( rarity - 1 <= i ){
				continue;
			}
		}
	}
	private void SetElement( EElement element ){
	}
	
	[System.Serializable]
	public class IconLabel{
		public UISprite	m_icon;
		public UILabel	m_num;
		
		public void SetElement( Master.EquipElement info ){
			// The entry's cn is read as the element enum, and its power is the number shown.
			SetElement( (EElement)info.cn, info.power );
		}
		
		public void SetElement( EElement cn, int num ){
			m_icon.spriteName = UIDefine.GetElementIconName( cn ) ;
			m_num.text = num.ToString();
			m_icon.gameObject.SetActive( true );
			m_num.gameObject.SetActive( true );
		}
		
		public void SetAilent( Master.EquipElement info ){
			SetAilent( (EStatusAilment)info.cn, info.power );
		}
		
		public void SetAilent( EStatusAilment cn, int num ){
			m_icon.spriteName = UIDefine.GetAilmentSpriteName( cn );
			m_num.text = num.ToString();
			m_icon.gameObject.SetActive( true );
			m_num.gameObject.SetActive( true );
		}
		
		/// <summary>
		/// Hides both sprite and number. The detail panels use this for rows beyond the length of
		/// the item's data.
		/// </summary>
		public void SetNone(){
			m_icon.gameObject.SetActive( false );
			m_num.gameObject.SetActive( false );
		}
	}
}
