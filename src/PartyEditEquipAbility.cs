/*
 * Fills an equipment ability panel for one character: the leader ability, main-weapon abilities
 * and modifier, and the abilities and modifiers of sub weapon, body and head packed into shared
 * armor slots, plus accessory abilities. Three Init overloads feed the same steps: a friend's
 * embedded equipment, a list of inventory unique ids, or an equipment set converted to that id
 * list. Each Init zeroes the armor slot counters, hides every slot and section root through Reset,
 * and shows the slots it fills. It then shows each section root that has an active slot and relays
 * out the grids and table. SetArmorAbility and SetArmorModAbility advance the shared counters, so
 * call order decides slot order.
 */
using System.Linq;
using UnityEngine;


public class PartyEditEquipAbility : MonoBehaviour {
	/// <summary>
	/// Optional: Reposition skips it when unset, after repositioning every child UIGrid.
	/// </summary>
	public UITable 		m_sTable;
	/// <summary>
	/// The leader ability1.
	/// </summary>
	public ButtonAbility	m_sLeaderAbility1;
	
	/// <summary>
	/// The leader ability2.
	/// </summary>
	public ButtonAbility	m_sLeaderAbility2;
	
	/// <summary>
	/// ロールを格納しているオブジェクト(リーダー)
	/// </summary>
	public GameObject		m_rootLeaderAbility;
	
	/// <summary>
	/// ロールを格納しているオブジェクト(武器)
	/// </summary>
	public GameObject		m_rootWeaponAbility;
	
	/// <summary>
	/// ロールを格納しているオブジェクト(防具)
	/// </summary>
	public GameObject		m_rootArmorAbility;
	
	/// <summary>
	/// ロールを格納しているオブジェクト(アクセサリー)
	/// </summary>
	public GameObject		m_rootAccessoryAbility;

	/// <summary>
	/// The weapon ability.
	/// </summary>
	public ButtonAbility[]	m_asWeaponAbility = new ButtonAbility[ 0 ];
	
	/// <summary>
	/// The armor ability.
	/// </summary>
	public ButtonAbility[]	m_asArmorAbility = new ButtonAbility[ 0 ];
	
	/// <summary>
	/// The weapon mod ability.
	/// </summary>
	public ButtonAbility[]	m_asWeaponModAbility = new ButtonAbility[ 0 ];
	
	/// <summary>
	/// The armor mod ability.
	/// </summary>
	public ButtonAbility[]	m_asArmorModAbility = new ButtonAbility[ 0 ];
	
	/// <summary>
	/// The  accessory s_ ability1.
	/// </summary>
	public ButtonAbility	m_sAccAbility1;
	
	/// <summary>
	/// The  accessory s_ ability2.
	/// </summary>
	public ButtonAbility	m_sAccAbility2;
	
	/// <summary>
	/// Next free index into m_asArmorAbility, shared by the sub weapon, body and head calls in that
	/// order. Example with three slots: a sub weapon with two abilities fills 0 and 1, a body with
	/// two fills 2 and its second is dropped, and head gets none. Init must zero it before filling.
	/// </summary>
	private int				m_armorModIndex;
	/// <summary>
	/// Same role for m_asArmorModAbility; each armor piece adds at most one modifier.
	/// </summary>
	private int				m_armorIndex;

	/// <summary>
	/// Re-lays out whatever rows are active each time the panel is enabled.
	/// </summary>
	void OnEnable() {
		Reposition();
	}
	
	private void Reposition() {
		// GetComponentsInChildren finds only active grids by default, so hidden sections are not
		// repositioned.
		foreach (UIGrid grid in GetComponentsInChildren<UIGrid>()) {
			grid.Reposition();
		}
		
		if (m_sTable != null) {
			m_sTable.Reposition();
		}
	}
		
	/// <summary>
	/// Init only ever shows slots, so this hides every slot and section root first; without it,
	/// rows from a previously shown character would stay visible. Every slot field and array
	/// element must be assigned, or this throws.
	/// </summary>
	protected void Reset() {		
		// 非表示に
		m_sLeaderAbility1.gameObject.SetActive( false );
		m_sLeaderAbility2.gameObject.SetActive( false );

		for( int i = 0; i < m_asWeaponAbility.Length; i++ ) {
			m_asWeaponAbility[ i ].gameObject.SetActive( false );
		}
		
		for( int i = 0; i < m_asArmorAbility.Length; i++ ) {
			m_asArmorAbility[ i ].gameObject.SetActive( false );
		}
		
		for( int i = 0; i < m_asWeaponModAbility.Length; i++ ) {
			m_asWeaponModAbility[ i ].gameObject.SetActive( false );
		}
		
		for( int i = 0; i < m_asArmorModAbility.Length; i++ ) {
			m_asArmorModAbility[ i ].gameObject.SetActive( false );
		}
		
		m_sAccAbility1.gameObject.SetActive( false );
		m_sAccAbility2.gameObject.SetActive( false );
		
		m_rootLeaderAbility.gameObject.SetActive( false );
		m_rootWeaponAbility.gameObject.SetActive( false );
		m_rootArmorAbility.gameObject.SetActive( false );
		m_rootAccessoryAbility.gameObject.SetActive( false );
	}
	
	/// <summary>
	/// 指定された使用者を作成.
	/// </summary>
	/// <param name='friend'>
	/// Friend.
	/// </param>
	public void Init( FriendUserInfo friend ) {
		//
		MainUnit mainUnit		= friend.chara;
		
		// 装備の取得
		EquipInfoList equipInfoList = mainUnit.equip;		

		
		// A friend's equipment comes embedded in the unit's equip list, so each slot is tested by
		// its master id cn being positive and wrapped directly, with no inventory lookup.
		m_armorModIndex		= 0;
		m_armorIndex		= 0;
		
		Reset();
		
		// キャラ情報の取得
		Master.CharaInfo characInfo = MasterData.Chara.Find(mainUnit.cn);

		// LVで分からないものの初期設定
		Master.AbilityInfo abilityInfo = null;

		//リーダーロール
		abilityInfo = MasterData.Ability.FindLeaderAbility( characInfo.ability );
		// The leader section root is shown here directly, since the section checks at the end
		// cover only weapon, armor and accessory slots.
		if( abilityInfo != null ) {
			m_sLeaderAbility1.SetParam( abilityInfo );
			m_sLeaderAbility1.gameObject.SetActive( true );
			m_rootLeaderAbility.gameObject.SetActive( true );
		}
				
		// 武器スロットが入っていたら
		if ( 0 < equipInfoList.wpn_m.cn ) {
			InventoryEquipInfo weaponMain	= new InventoryEquipInfo( equipInfoList.wpn_m );
			Master.EquipInfo weaponMainInfo	= MasterData.Equip.Find( weaponMain.cn );
			
			if ( weaponMainInfo != null && weaponMainInfo.ability != null ) {
				// Clamp caps the count at the slot array: a weapon with five abilities and three
				// slots fills 0 to 2; with no slots nothing is filled.
				for( int i = Mathf.Clamp( weaponMainInfo.ability.Length, 0, m_asWeaponAbility.Length), j = 0; j < i; j++) {
					abilityInfo = MasterData.Ability.Find( weaponMainInfo.ability[ j ].cn );
					m_asWeaponAbility[ j ].SetParam( abilityInfo );
					m_asWeaponAbility[ j ].gameObject.SetActive( true );
				}
				
				// 排他修飾子
				Master.AbilityInfo abilitymodInfo = weaponMain.GetModifierAbility();
				// The modifier is written to slot 0, which SetParam shows, so the any-active check
				// below sees it.
				if( abilitymodInfo != null && abilitymodInfo.cn > 0 ) {
					// The length check keeps an empty modifier array from throwing; only slot 0
					// ever gets the weapon modifier.
					if( 0 < m_asWeaponModAbility.Length ) {
						m_asWeaponModAbility[ 0 ].SetParam( abilitymodInfo );
					}
				}
			}
		}
		
		// The sub weapon goes to the armor slots, not the weapon slots; processing sub weapon,
		// body, then head sets their slot order.
		if ( 0 < equipInfoList.wpn_s.cn ) {
			InventoryEquipInfo weaponSub	= new InventoryEquipInfo( equipInfoList.wpn_s );
			SetArmorAbility( weaponSub );
			SetArmorModAbility( weaponSub );
		}
		
		if ( 0 < equipInfoList.body.cn ) {
			InventoryEquipInfo body = new InventoryEquipInfo( equipInfoList.body );
			SetArmorAbility( body );
			SetArmorModAbility( body );
		}
		
		if ( 0 < equipInfoList.head.cn ) {
			InventoryEquipInfo head = new InventoryEquipInfo( equipInfoList.head );
			SetArmorAbility( head );
			SetArmorModAbility( head );
		}
				
		if ( 0 < equipInfoList.acce1.cn ) {
			InventoryEquipInfo mAcce1	= new InventoryEquipInfo( equipInfoList.acce1 );
			Master.EquipInfo acce1Info	= MasterData.Equip.Find( mAcce1.cn );
			
			if ( acce1Info != null && acce1Info.ability != null ) {
				// Each ability found overwrites the single accessory slot, so with abilities A and
				// B both found, B is what remains shown.
				for ( int i = 0; i < acce1Info.ability.Length; i++ ) {
					Master.AbilityInfo mAcce1Ability = MasterData.Ability.Find( acce1Info.ability[ i ].cn );
					
					if (mAcce1Ability != null) {
						m_sAccAbility1.SetParam( mAcce1Ability );
						m_sAccAbility1.gameObject.SetActive( true );
					}
				}
			}
		}
		
		if ( 0 < equipInfoList.acce2.cn ) {
			InventoryEquipInfo mAcce2	= new InventoryEquipInfo( equipInfoList.acce2 );
			Master.EquipInfo acce2Info	= MasterData.Equip.Find( mAcce2.cn );

			if ( acce2Info != null && acce2Info.ability != null ) {
				for ( int i = 0; i < acce2Info.ability.Length; i++ ) {
					Master.AbilityInfo mAcce2Ability = MasterData.Ability.Find( acce2Info.ability[ i ].cn );
			
					if (mAcce2Ability != null) {
						m_sAccAbility2.SetParam( mAcce2Ability );
						m_sAccAbility2.gameObject.SetActive( true );
					}
				}
			}
		}
		
		// アクティブなロールを表示
		if( m_asWeaponAbility.Any( x => x.gameObject.activeSelf ) ||
			m_asWeaponModAbility.Any( x => x.gameObject.activeSelf ) ) {
			// activeSelf reads each slot's own flag, so the check works while its root is still
			// hidden from Reset.
			m_rootWeaponAbility.gameObject.SetActive( true ); 
		}
		
		if( m_asArmorAbility.Any( x => x.gameObject.activeSelf ) ||
			m_asArmorModAbility.Any( x => x.gameObject.activeSelf ) ) {
			m_rootArmorAbility.gameObject.SetActive( true ); 
		}
		
		if( m_sAccAbility1.gameObject.activeSelf || m_sAccAbility2.gameObject.activeSelf ) {
			m_rootAccessoryAbility.gameObject.SetActive( true ); 
		}

		// Re-lays out after all toggling so the grids and table match the final set of rows.
		Reposition();
	}
	
	/// <summary>
	/// スキル欄を生成.
	/// </summary>
	/// <param name='chara'>
	/// Chara.
	/// </param>
	/// <param name='equipment'>
	/// Equipment unique identifiers.
	/// </param>
	public void Init( CharaInfo chara, long[] equipment ) {
		//武器
		var mainWeaponUniqueId	= equipment.Length > 0 ? equipment[ 0 ] : 0;
		//武器（サブ）
		var subWeaponUniqueId	= equipment.Length > 1 ? equipment[ 1 ] : 0;
		//兜/頭
		var headUniqueId		= equipment.Length > 2 ? equipment[ 2 ] : 0;
		//鎧/体
		var bodyUniqueId		= equipment.Length > 3 ? equipment[ 3 ] : 0;
		//アクセサリー1 
		var acce1UniqueId		= equipment.Length > 4 ? equipment[ 4 ] : 0;
		//アクセサリー2
		var acce2UniqueId		= equipment.Length > 5 ? equipment[ 5 ] : 0;
		
		// Ids are read by position: 0 main weapon, 1 sub weapon, 2 head, 3 body, 4 and 5
		// accessories; a shorter array leaves the rest 0, meaning empty. For a two-element array
		// only the weapons are processed.
		m_armorModIndex = 0;
		m_armorIndex = 0;
		
		Reset();
		
		// キャラ情報の取得
		Master.CharaInfo characInfo = MasterData.Chara.Find(chara.cn);
		
		// LVで分からないものの初期設定
		Master.AbilityInfo abilityInfo = null;
		
		//リーダーロール
		abilityInfo = MasterData.Ability.FindLeaderAbility( characInfo.ability );
		if( abilityInfo != null ) {
			m_sLeaderAbility1.SetParam( abilityInfo );
			m_sLeaderAbility1.gameObject.SetActive( true );
			m_rootLeaderAbility.gameObject.SetActive( true );
		}
		
		// 武器スロットが入っていたら
		if (mainWeaponUniqueId != 0) {
			// Unique ids are resolved through the player's inventory, and master data is then
			// found by the entry's cn.
			InventoryEquipInfo weaponMain	= GameStateManager.Inventory.GetEquip( mainWeaponUniqueId );
			Master.EquipInfo weaponMainInfo	= MasterData.Equip.Find( weaponMain.cn );
			
			if ( weaponMainInfo != null && weaponMainInfo.ability != null ) {
				for( int i = Mathf.Clamp( weaponMainInfo.ability.Length, 0, m_asWeaponAbility.Length), j = 0; j < i; j++) {
					abilityInfo = MasterData.Ability.Find( weaponMainInfo.ability[ j ].cn );
					m_asWeaponAbility[ j ].SetParam( abilityInfo );
					m_asWeaponAbility[ j ].gameObject.SetActive( true );
				}
				
				// 排他修飾子
				Master.AbilityInfo abilitymodInfo = weaponMain.GetModifierAbility();
				if( abilitymodInfo != null && abilitymodInfo.cn > 0 ) {
					if( 0 < m_asWeaponModAbility.Length ) {
						m_asWeaponModAbility[ 0 ].SetParam( abilitymodInfo );
					}
				}
			}
		}
		
		if (subWeaponUniqueId != 0) {
			InventoryEquipInfo weaponSub	= GameStateManager.Inventory.GetEquip( subWeaponUniqueId );
			SetArmorAbility( weaponSub );
			SetArmorModAbility( weaponSub );
		}
		
		// Body is processed before head even though head comes first in the id array, so body
		// abilities take the earlier armor slots.
		if (bodyUniqueId != 0) {
			InventoryEquipInfo body = GameStateManager.Inventory.GetEquip( bodyUniqueId );
			SetArmorAbility( body );
			SetArmorModAbility( body );
		}
		
		if (headUniqueId != 0) {
			InventoryEquipInfo head = GameStateManager.Inventory.GetEquip( headUniqueId );
			SetArmorAbility( head );
			SetArmorModAbility( head );
		}
		
		if (acce1UniqueId != 0) {
			InventoryEquipInfo mAcce1	= GameStateManager.Inventory.GetEquip( acce1UniqueId );
			Master.EquipInfo acce1Info	= MasterData.Equip.Find( mAcce1.cn );
			
			if ( acce1Info != null && acce1Info.ability != null ) {
				for ( int i = 0; i < acce1Info.ability.Length; i++ ) {
					Master.AbilityInfo mAcce1Ability = MasterData.Ability.Find( acce1Info.ability[ i ].cn );
					
					if (mAcce1Ability != null) {
						m_sAccAbility1.SetParam( mAcce1Ability );
						m_sAccAbility1.gameObject.SetActive( true );
					}
				}
			}
		}
		
		if (acce2UniqueId != 0) {
			InventoryEquipInfo mAcce2	= GameStateManager.Inventory.GetEquip( acce2UniqueId );
			Master.EquipInfo acce2Info	= MasterData.Equip.Find( mAcce2.cn );
			
			if ( acce2Info != null && acce2Info.ability != null ) {
				for ( int i = 0; i < acce2Info.ability.Length; i++ ) {
					Master.AbilityInfo mAcce2Ability = MasterData.Ability.Find( acce2Info.ability[ i ].cn );
					
					if (mAcce2Ability != null) {
						m_sAccAbility2.SetParam( mAcce2Ability );
						m_sAccAbility2.gameObject.SetActive( true );
					}
				}
			}
		}
		
		// アクティブなロールを表示
		if( m_asWeaponAbility.Any( x => x.gameObject.activeSelf ) ||
		    m_asWeaponModAbility.Any( x => x.gameObject.activeSelf ) ) {
			m_rootWeaponAbility.gameObject.SetActive( true ); 
		}
		
		if( m_asArmorAbility.Any( x => x.gameObject.activeSelf ) ||
		    m_asArmorModAbility.Any( x => x.gameObject.activeSelf ) ) {
			m_rootArmorAbility.gameObject.SetActive( true ); 
		}
		
		if( m_sAccAbility1.gameObject.activeSelf || m_sAccAbility2.gameObject.activeSelf ) {
			m_rootAccessoryAbility.gameObject.SetActive( true ); 
		}
		
		Reposition();
	}
	
	/// <summary>
	/// Appends each ability of the piece that master data resolves into the next armor slot;
	/// unresolved abilities are skipped, and once the slots are full the rest are dropped without
	/// error. Returns early when the piece has no master entry or ability list.
	/// </summary>
	public void SetArmorAbility( InventoryEquipInfo inventory ) {
		Master.EquipInfo StyleInfo = MasterData.Equip.Find( inventory.cn );
		
		if ( StyleInfo == null || StyleInfo.ability == null ) {
			return;
		}
		
		for ( int j = 0; j < StyleInfo.ability.Length; j++ ) {
			Master.AbilityInfo SubWpnAbility = MasterData.Ability.Find( StyleInfo.ability[ j ].cn );
			
			if ( SubWpnAbility != null && m_armorIndex < m_asArmorAbility.Length ) {
				// SetParam shows the slot, so the any-active check turns m_rootArmorAbility on.
				m_asArmorAbility[ m_armorIndex ].SetParam( SubWpnAbility );
				m_armorIndex++;
			}
		}
	}
	
	/// <summary>
	/// Adds the piece's modifier ability, if any, to the next modifier slot, at most one per call;
	/// it is dropped when all slots are taken.
	/// </summary>
	public void SetArmorModAbility( InventoryEquipInfo inventory ) {
		Master.AbilityInfo StyleMod = inventory.GetModifierAbility();
		
		if ( StyleMod != null && m_armorModIndex < m_asArmorModAbility.Length ) {
			m_asArmorModAbility[ m_armorModIndex ].SetParam( StyleMod );
			m_armorModIndex++;
		}
	}
	
	public void Init( CharaInfo chara, PartyEditEquipSet info ) {
		// Builds the six ids in the order the array overload expects, with 0 for an empty slot so
		// that slot is skipped.
		long[] equipment = new long[]{
			info.m_sMainWeapon.Equip == null ? 0 : info.m_sMainWeapon.Equip.id,
			info.m_sSubWeapon.Equip == null ? 0 : info.m_sSubWeapon.Equip.id,
			info.m_sHead.Equip == null ? 0 : info.m_sHead.Equip.id,
			info.m_sBody.Equip == null ? 0 : info.m_sBody.Equip.id,
			info.m_sAcc1.Equip == null ? 0 : info.m_sAcc1.Equip.id,
			info.m_sAcc2.Equip == null ? 0 : info.m_sAcc2.Equip.id };
		
		Init( chara, equipment );
	}
}
