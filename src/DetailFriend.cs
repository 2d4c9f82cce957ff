/*
 * Builds the detail popup for another player's character from a prefab and fills it from a
 * FriendUserInfo. The overloads that take a friend, assist or ranking entry instantiate through
 * the plain Create and then call the matching Init. Ranking and assist entries are first copied
 * into a new FriendUserInfo holding only the character and name, so one Init does the real work.
 * That Init passes the character's equipment to the equip list, status, skill, element and ability
 * panels, builds the model and plays the in-animation.
 */
using UnityEngine;
using System;

public class DetailFriend : MonoBehaviour {
	public AnimationController		m_sAnim;
	public UILabel					m_sName;
	public UILabel					m_sLevel;
	public UILabel					m_sTitle;
	public UIGrid					m_sTabGrid;
	public GameObject				m_goStatusTab;
	public GameObject				m_goAbilityTab;
	public GameObject				m_goSkillTab;
	public GameObject				m_goElementAtkTab;
	public GameObject				m_goElementDefTab;
	public DetailFriendEquipList	m_sEquipList;
	public DetailFriendStatus		m_sStatus;
	public PartyEditEquipAbility	m_sAbility;
	public PartyEditEquipSkill		m_sSkill;
	public PartyEditEquipElementTable	m_sAtkElement;
	public PartyEditEquipElementTable	m_sDefkElement;
	public DetailEquipInfo			m_sInfo;
	public UILabel					m_sCost;
	public MenuCharaModel			m_sModel;

	private EquipInfoList		m_sEquip		= null;
	private Master.EquipInfo	m_sMaster		= null;
	private EEquipCategory		m_eCategory;
	private bool				m_bDismiss;

	/// <summary>
	/// Returns null when the prefab cannot be loaded or has no DetailFriend component; the
	/// overloads below then skip Init and pass the null on.
	/// </summary>
	public static DetailFriend Create()
	{
		GameObject obj	= UnityEngine.Object.Instantiate( Resources.Load( "UI/Info/InfoFriend" ) ) as GameObject;
		if( obj == null )
		{
			return null;
		}
		DetailFriend view	= obj.GetComponent<DetailFriend>();
		if( view == null )
		{
			return null;
		}
		return view;
	}

	public static DetailFriend Create( FriendUserInfo friend )
	{
		DetailFriend view	= DetailFriend.Create();
		if( view != null )
		{
			view.Init( friend );
		}
		return view;
	}
	public static DetailFriend Create( AssistCandidateUserInfo assist )
	{
		DetailFriend view	= DetailFriend.Create();
		if( view != null )
		{
			view.Init( assist );
		}
		return view;
	}

	public static DetailFriend Create( RankingUser user )
	{
		DetailFriend view	= DetailFriend.Create();
		if( view != null )
		{
			view.Init( user );
		}
		return view;
	}

	// ----------------------------
	// private
	// ----------------------------
	private void Init( RankingUser user )
	{
		FriendUserInfo friend	= new FriendUserInfo();
		friend.chara			= user.chara;
		friend.name				= user.user_name;
		this.Init( friend );
	}
	private void Init( AssistCandidateUserInfo assist )
	{
		FriendUserInfo friend	= new FriendUserInfo();
		friend.chara			= assist.chara;
		friend.name				= assist.user.name;
		this.Init( friend );
		// Set after the shared Init, so the assist title replaces the prefab's title text.
		m_sTitle.text			= "助っ人キャラ詳細";
	}
	private void Init( FriendUserInfo friend )
	{
		m_sEquip				= friend.chara.equip;

		Master.CharaInfo charaMaster	= MasterData.Chara.Find( friend.chara.cn );
		m_sName.text			= charaMaster.name;
		// The hero character shows the owning player's name instead of its master-data name.
		if( friend.chara.cn == Master.MasterChara.HERO_CN )
		{
			m_sName.text			= friend.name;
		}
		m_sLevel.text			= friend.chara.level.ToString();
		m_sEquipList.Init( m_sEquip );
		m_sStatus.Init( friend );

		// Skills are built from the character master together with the master entry of the
		// equipped main weapon.
		m_sSkill.Init( charaMaster, MasterData.Equip.Find( friend.chara.equip.wpn_m.cn ) );

		Master.EquipInfo equip	= MasterData.Equip.Find( m_sEquip.wpn_m.cn );
		if( equip == null )
		{
			equip				= MasterData.Equip.Find( GameStateManager.GetDefaultEquipCn( friend.chara.cn, EEquipmentPart.eMAIN_WEAPON ) );
		}

		m_sAtkElement.InitAttack( friend.chara, m_sEquip );
		m_sDefkElement.InitDef( friend.chara.cn, m_sEquip );

		// Model IDs go in a fixed slot order (main weapon, sub weapon, head, body, accessory 1,
		// accessory 2), and CreateCharaModel receives them in that order.
		int[] asAfe				= new int[6];
		asAfe[0]				= GameStateManager.GetEquipModelId( m_sEquip.wpn_m );
		asAfe[1]				= GameStateManager.GetEquipModelId( m_sEquip.wpn_s );
		asAfe[2]				= GameStateManager.GetEquipModelId( m_sEquip.head );
		asAfe[3]				= GameStateManager.GetEquipModelId( m_sEquip.body );
		asAfe[4]				= GameStateManager.GetEquipModelId( m_sEquip.acce1 );
		asAfe[5]				= GameStateManager.GetEquipModelId( m_sEquip.acce2 );
		m_sModel.CreateCharaModel( asAfe );

		m_sAbility.Init( friend );

		m_sAnim.PlayInAnimation();
		Sound_Manager.SE.PlaySE( ESEMenuKind.eBOOK_NEXT_1, false );
	}

	// ----------------------------
	// public
	// ----------------------------
	public void OnClose()
	{
		// Only starts the out-animation; the object stays alive until OnCloseEnd destroys it.
		m_sAnim.PlayOutAnimation();
	}

	public void OnCloseEnd()
	{
		Destroy( this.gameObject );
	}
}
