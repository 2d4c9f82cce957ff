/*
 * Shows one equipment slot. For a filled slot it reads the item's master entry and level stats
 * into the labels and icons, then shows the object; for an empty slot it writes placeholder text
 * and hides the object.
 */
using UnityEngine;

public class DetailFriendEquipInfo : MonoBehaviour {

	public UILabel		m_sName;
	public UILabel		m_sLevel;
	public UILabel		m_sATK;
	public UILabel		m_sDEF;
	public UISprite		m_sIcon;
	public ElementIcon	m_sElement;


	private EquipItemInfo		m_sEquip;
	private Master.LevelInfo	m_sLevelInfo;


	public Master.LevelInfo Param { get { return m_sLevelInfo; } }

	// -----------
	// public
	// -----------
	public void Init( EquipItemInfo equip )
	{
		// A cn of zero or less marks an empty slot.
		if( 0 < equip.cn )
		{
			m_sEquip	= equip;
			Master.EquipInfo info	= MasterData.Equip.Find( equip.cn );
			Master.LevelInfo level	= MasterData.Equip.GetLevelInfo( info, equip.level );
			Master.EquipType type	= MasterData.Equip.FindType( info.type );
			m_sLevelInfo			= level;
			m_sName.text			= info.name;
			m_sLevel.text			= equip.level.ToString();
			m_sATK.text				= level.atk.ToString();
			m_sDEF.text				= level.def.ToString();

			// Only the larger of ATK and DEF is shown, and a tie shows ATK; for example atk 30,
			// def 50 shows only the DEF row.
			if( level.atk < level.def )
			{
				m_sDEF.transform.parent.gameObject.SetActive( true );
				m_sATK.transform.parent.gameObject.SetActive( false );
			}
			else
			{
				m_sATK.transform.parent.gameObject.SetActive( true );
				m_sDEF.transform.parent.gameObject.SetActive( false );
			}

			m_sElement.InitNone();

			// Weapons get a weapon sprite and show their attack element; other categories keep the
			// current sprite and show their resistance element.
			if( type.category == (uint)EEquipCategory.eWEAPON )
			{
				m_sIcon.spriteName	= GameStateManager.GetWeaponSpriteName( type.attribute, ( 0 < info.hands ) );
				m_sElement.Init( info.affe );
			}
			else
			{
				m_sElement.Init( info.regi );
			}

			this.gameObject.SetActive( true );
		}
		else
		{
			m_sName.text		= "なし";
			m_sLevel.text		= "-----";
			m_sATK.text			= "-----";
			m_sDEF.text			= "-----";
			this.gameObject.SetActive( false );
		}
	}
}
