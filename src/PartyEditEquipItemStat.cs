/*
 * Shows one equipment item's name, level, attack, defence, cost, type icon and element, and
 * exposes the resolved item, its level params and its cost. When the id has no inventory entry,
 * Init clears every value and hides the object.
 */
using UnityEngine;

/// <summary>
/// 装備品ステータス表示
/// </summary>
public class PartyEditEquipItemStat : MonoBehaviour
{
	public UILabel		m_sName;
	public UILabel		m_sLevel;
	public UILabel		m_sATK;
	public UILabel		m_sDEF;
	public UILabel		m_sCost;
	
	public UISprite		m_sIcon;
	public ElementIcon	m_sElement;
	
	private int			m_iCost;
	private InventoryEquipInfo	m_sEquipInfo = null;
	private Master.LevelInfo	m_sLevelInfo = null;
	
	public InventoryEquipInfo 	Equip { get { return m_sEquipInfo; } }
	public Master.LevelInfo		Param { get { return m_sLevelInfo; } }
	public int					Cost  { get { return m_iCost; } }
	
	/// <summary>表示更新</summary>
	public void Init(long itemID=-1)
	{
		InventoryEquipInfo info = GameStateManager.Inventory.GetEquip(itemID);
		
		if( info != null)
		{
			m_sEquipInfo = info;
			Master.EquipInfo equip = MasterData.Equip.Find(info.cn);
			Master.LevelInfo param = MasterData.Equip.GetLevelInfo(equip,info.level);
			Master.EquipType type = MasterData.Equip.FindType(equip.type);
			m_sLevelInfo = param;
			
			//表示
			m_sName.text		= equip.name;
			m_sLevel.text		= info.level.ToString();
			m_sATK.text			= param.atk.ToString();
			m_sDEF.text			= param.def.ToString();
			m_sCost.text		= equip.cost.ToString();
			m_iCost				= equip.cost;
			// Only weapons set the type icon; other categories keep the previous sprite.
			if(type.category==(int)EEquipCategory.eWEAPON )
			{
				m_sIcon.spriteName	= GameStateManager.GetWeaponSpriteName( type.attribute, (0<equip.hands));
			}
			
			// Weapons show their attack elements, and other items show their resistances.
			Master.EquipElement[] kEffect = type.category == (int)EEquipCategory.eWEAPON? equip.affe : equip.regi;
			if( m_sElement != null )
			{
				m_sElement.Init(kEffect);
			}
			gameObject.SetActive(true);
		}
		else
		{
			m_sEquipInfo = null;
			m_sLevelInfo = null;
			
			m_sName.text		= "なし";
			m_sLevel.text		= "-----";
			m_sATK.text			= "-----";
			m_sDEF.text			= "-----";
			m_sCost.text		= "---";
			// Cost reads 0 when empty, so sums over slots count nothing for this one.
			m_iCost				= 0;
			
			gameObject.SetActive(false);
		}
	}
}
