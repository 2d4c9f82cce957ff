/*
 * Computes and shows a friend character's HP, ATK and DEF, and builds its model with a weapon icon
 * and element. Init stores the friend, then GetEquip picks a model ID for each slot, falling back
 * to the character's naked defaults for empty slots. SetStatus adds the base level stats to the
 * stats of the equipped items. The naked defaults affect only the model, icon and element, not the
 * numbers.
 */
using UnityEngine;
using System.Collections.Generic;

public class DetailFriendStatus : MonoBehaviour {

	public MenuCharaModel	m_sModel;
	public UILabel			m_sHP;
	public UILabel			m_sATK;
	public UILabel			m_sDEF;
	public UISprite			m_sWeaponIcon;
	public ElementIcon		m_sElement;


	private FriendUserInfo		m_sFriend;


	// -----------
	// public
	// -----------
	public void Init( FriendUserInfo friend )
	{
		m_sFriend				= friend;
		int[] 	asModel			= GetEquip();

		// idから武器アイコンを定義する
		Master.EquipInfo info	= MasterData.Equip.Find( asModel[0] );
		// asModel[0] is the equipped main weapon or its naked default, so the icon, element and
		// model weapon type follow whichever was picked.
		m_sWeaponIcon.spriteName			= GameStateManager.GetWeaponSpriteName( asModel[0] );
		m_sElement.InitNone();
		m_sElement.Init( info.affe );

		SetStatus();
		m_sModel.SetCharaID( m_sFriend.chara.cn );
		m_sModel.SetWeapon( GameUtil.EquipTypeToEquipmentType( (EEquipType)info.type ) );
		m_sModel.CreateCharaModel( asModel );
		m_sModel.SetLayer( LayerMask.NameToLayer( "Chara" ) );
	}

	// -----------
	// private
	// -----------
	private int[] GetEquip()
	{
		Master.CharaInfo info		= MasterData.Chara.Find( m_sFriend.chara.cn );

		int[]	asModel		= new int[6];
		// A cn above zero means the slot is filled; otherwise the character master's naked entry
		// for that slot is used, e.g. wpn_m.cn 0 gives info.naked.wpn_m.
		asModel[0]			= ( 0 < m_sFriend.chara.equip.wpn_m.cn ) ? m_sFriend.chara.equip.wpn_m.cn : (int)info.naked.wpn_m;
		asModel[1]			= ( 0 < m_sFriend.chara.equip.wpn_s.cn ) ? m_sFriend.chara.equip.wpn_s.cn : (int)info.naked.wpn_s;
		asModel[2]			= ( 0 < m_sFriend.chara.equip.head.cn ) ? m_sFriend.chara.equip.head.cn : (int)info.naked.head;
		asModel[3]			= ( 0 < m_sFriend.chara.equip.body.cn ) ? m_sFriend.chara.equip.body.cn : (int)info.naked.body;
		asModel[4]			= ( 0 < m_sFriend.chara.equip.acce1.cn ) ? m_sFriend.chara.equip.acce1.cn : (int)info.naked.acce_1;
		asModel[5]			= ( 0 < m_sFriend.chara.equip.acce2.cn ) ? m_sFriend.chara.equip.acce2.cn : (int)info.naked.acce_2;
		return asModel;
	}

	private void SetStatus()
	{
		Master.CharaInfo info		= MasterData.Chara.Find( m_sFriend.chara.cn );
		Master.LevelInfo level		= info.GetLevelInfo( m_sFriend.chara.level );

		int hp				= level.hp;
		int atk				= level.atk;
		int def				= level.def;
		// atk defを取得する
		List<EquipItemInfo>		list	= new List<EquipItemInfo>();
		// Empty slots become null here, and GetParam turns null into zero for all three stats, so
		// only filled slots add to the totals.
		list.Add( GetEquipInfo( m_sFriend.chara.equip.wpn_m, EEquipmentPart.eMAIN_WEAPON ) );
		list.Add( GetEquipInfo( m_sFriend.chara.equip.wpn_s, EEquipmentPart.eSUB_WEAPON ) );
		list.Add( GetEquipInfo( m_sFriend.chara.equip.head, EEquipmentPart.eHEAD ) );
		list.Add( GetEquipInfo( m_sFriend.chara.equip.body, EEquipmentPart.eBODY ) );
		list.Add( GetEquipInfo( m_sFriend.chara.equip.acce1, EEquipmentPart.eACCESSORY_1 ) );
		list.Add( GetEquipInfo( m_sFriend.chara.equip.acce2, EEquipmentPart.eACCESSORY_2 ) );
		foreach( EquipItemInfo item in list )
		{
			int		ehp, eatk, edef;
			GetParam( item, out ehp, out eatk, out edef );
			hp				+= ehp;
			atk				+= eatk;
			def				+= edef;
		}
		// When the main weapon passes CheckGoodEquipTypeFromCn, ATK gets 20 percent more,
		// truncated: 100 becomes 120 and 57 becomes 68. HP and DEF are not scaled.
		if( GameStateManager.CheckGoodEquipTypeFromCn( m_sFriend.chara.equip.wpn_m.cn, m_sFriend.chara.cn ) )
		{
			atk				= (int)( atk * 1.20f );
		}

		m_sHP.text			= hp.ToString();
		m_sATK.text			= atk.ToString();
		m_sDEF.text			= def.ToString();
	}

	private EquipItemInfo GetEquipInfo( EquipItemInfo equip, EEquipmentPart part )
	{
		if( equip != null && 0 < equip.cn )
		{
			return equip;
		}
		return null;
	}
	/// <summary>
	/// The outputs are zeroed first, so a null item or an item with no master entry contributes
	/// nothing.
	/// </summary>
	public void GetParam( EquipItemInfo info, out int hp, out int atk, out int def )
	{
		hp				= 0;
		atk				= 0;
		def				= 0;
		if( info == null )
		{
			return;
		}

		Master.EquipInfo equip		= MasterData.Equip.Find( info.cn );
		if( equip != null )
		{
			Master.LevelInfo level		= MasterData.Equip.GetLevelInfo( equip, info.level );
			hp				= level.hp;
			atk				= level.atk;
			def				= level.def;
		}
	}
}
