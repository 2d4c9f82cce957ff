/*
 * Runs the equipment selection panel for one part of the character chosen in EquipMenuManager.
 * CreateList builds the list of owned items that fit the part, marks the items already used by
 * this character or other party members, and shows the detail panel for that part. Each later pick
 * arrives at OnWeaponSelect, which updates the model, the status panel and the slot ids, then
 * rebuilds the list. m_equipment and m_part are shared by both paths and are first set in
 * CreateList, so CreateList must run before any selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EquipMenuChoiceEquip : MonoBehaviour {
	
	private EquipMenuManager	m_manager;

	/// <summary>
	/// スクロールビュー
	/// </summary>
	public UIScrollView			m_scroolViwe;
	
	/// <summary>
	/// 現在の装備情報
	/// </summary>
	public EquipMenuStatus		m_status;
	
	/// <summary>
	/// 対象キャラ
	/// </summary>
	public EquipMenuChara		m_charaModel;
	
	/// <summary>
	/// リストのグリッド
	/// </summary>
	public UIGrid				m_listGrid;
	
	/// <summary>
	/// リストアイテムのプレハブ
	/// </summary>
	public EquipMenuListItem	m_prefabIcon;
	
	private EEquipmentPart		m_part;
	
	public AnimationController	m_sInOut;

	/// <summary>
	/// 装備詳細グラフィック
	/// </summary>
	public EquipMenuListDetailBase[]		m_details	= new EquipMenuListDetailBase[6];
	
	private long[] m_equipment;
	
	public EquipMenuListWindow		m_window;
	
	/// <summary>
	/// Starts hidden by playing the out animation and jumping straight to its end state.
	/// </summary>
	private void Start () {
		m_sInOut.PlayOutAnimation();
		m_sInOut.SetOutAnimEnd();
	}
	
	public void	CreateList( EEquipmentPart part, long[] equipment ){
		
		if( m_manager == null ){
			m_manager = FindObjectOfType<EquipMenuManager>();
		}
		
		m_equipment = equipment;
		
		m_part = part;
		m_status.Init( equipment );
		
		Master.CharaInfo chara = MasterData.Chara.Find( m_manager.m_charaId );
		// The exclusion list starts with this character's own slot ids and adds the equipment of
		// every other party member. The character itself is skipped by its master cn, so its slots
		// are not added twice.
		List<long> excludeEquipId = new List<long>( equipment );
		{
			PartyInfo partyInfo = m_manager.GetPartyInfo();
			
			foreach( PartyCharaInfo item in partyInfo.chara ){
				if( item.cn == chara.cn ){
					continue;
				}
				
				excludeEquipId.AddRange( item.equip.ToArray() );
			}
		}
		
		
		List<UserEquipItem> choiceList = GetEquipChoiceList( part, excludeEquipId.ToArray(), chara.equip ).ToList();
		long equipper = 0;
		// A slot array shorter than the part index counts as an empty slot. For example, part
		// index 5 with a 4-element array gives equipper 0.
		if( (int)part < equipment.Length ){
			equipper = equipment[(int)part];
		}
		m_window.CreateEquipList( choiceList, equipper );
		
		m_scroolViwe.ResetPosition();

		// 装備詳細グラフィックを初期化
		foreach( EquipMenuListDetailBase item in m_details ){
			item.gameObject.SetActive( false );
		}
		
		// Uses the slot value read with the length check above.
		UserEquipItem equip = UserEquipItem.Find( equipper );
		m_details[(int)part].InitActive( equip, part );
	}
	
	/// <summary>
	/// 武器なしを装備させる
	/// </summary>
	public void OnWeaponNone(){
		OnWeaponSelect( null );
	}
	
	/// <summary>
	/// 武器装備した
	/// </summary>
	public void OnWeaponSelect( UserEquipItem equip ){
		
		// A null item means none and is carried as id 0 through the model and status calls.
		long cn = equip != null ? equip.GetID() : 0;
		
		switch( m_part ){
		// メインウェポン
		case EEquipmentPart.eMAIN_WEAPON:
			EEquipType type = EEquipType.eNONE;
			// For an empty main slot, the hand type comes from the character's default main
			// weapon. If that master record is missing, the type stays eNONE.
			if( cn == 0 ){
				// 装備なしになった場合は初期装備を参照
				int equipCn = GameStateManager.GetDefaultEquipCn( m_manager.m_charaId, EEquipmentPart.eMAIN_WEAPON );
				Master.EquipInfo info = MasterData.Equip.Find( equipCn );
				if( info != null ){
					type = (EEquipType)info.type;
				}
			}else{
				type = (EEquipType)equip.m_masterData.type;
			}
			
			// A two-handed weapon clears the sub slot in the status panel and removes the
			// left-hand model, but leaves m_equipment[1] unchanged. Choosing a one-handed weapon
			// later therefore re-equips the item still held there.
			if( GameUtil.GetEquipHandType( type ) == EHandType.eBOTH ){
				// 装備者を見た目だけ盾なしにする	
				m_charaModel.m_charaModel.RemoveLeftWeapon();
				
				m_status.SetEquip( EEquipmentPart.eSUB_WEAPON, 0 );
				
				
				m_charaModel.EquipMainWeapon( cn );
			}else{
				m_charaModel.EquipMainWeapon( cn );
				m_charaModel.EquipSubWeapon( m_equipment[1] ); // 1は盾な
				m_status.SetEquip( EEquipmentPart.eSUB_WEAPON, m_equipment[1] );
			}
			break;
		case EEquipmentPart.eSUB_WEAPON:
			m_charaModel.EquipSubWeapon( cn );
			break;
		case EEquipmentPart.eHEAD:
			m_charaModel.EquipHelm( cn );
			break;
		case EEquipmentPart.eBODY:
			m_charaModel.EquipBody( cn );
			break;
		default:
			break;
		}
		
		m_details[(int)m_part].SetInfo( equip );

		m_status.SetEquip( m_part, cn );
		
		// The slot array may have fewer than six entries. It is widened to six, keeping the
		// existing values, before the part's index is written.
		if( (int)m_part >= m_equipment.Length ){
			long[] newEquip = new long[6];
			m_equipment.CopyTo( newEquip, 0 );
			m_equipment = newEquip;
		}
		
		// The stored value is the owned item's user id, while the model and status calls above
		// received the value from GetID.
		if( equip != null ){
			m_equipment[(int)m_part] = equip.m_userData.id;
		}else{
			m_equipment[(int)m_part] = 0;
		}

		// The exclusion and choice lists are rebuilt from the updated slots, so the new pick is
		// marked as in use. ResetInfo keeps the current sort instead of reloading it.
		Master.CharaInfo chara = MasterData.Chara.Find( m_manager.m_charaId );
		List<long> excludeEquipId = new List<long>( m_equipment );
		{
			PartyInfo partyInfo = m_manager.GetPartyInfo();
			
			foreach( PartyCharaInfo item in partyInfo.chara ){
				if( item.cn == chara.cn ){
					continue;
				}
				
				excludeEquipId.AddRange( item.equip.ToArray() );
			}
		}

		List<UserEquipItem> choiceList = GetEquipChoiceList( m_part, excludeEquipId.ToArray(), chara.equip ).ToList();
		long equipper = 0;
		if( (int)m_part < m_equipment.Length ){
			equipper = m_equipment[(int)m_part];
		}
		m_window.ResetInfo( choiceList, equipper );

	}
	
	/// <summary>
	/// リストの内から装備選択ボタンを押したとき
	/// </summary>
	public void	OnChoiceEquipTap(){
		// Sends the status panel's slot ids rather than m_equipment, so a sub slot cleared for a
		// two-handed weapon goes out as 0.
		long[] equipment = m_status.GetEquipments();
		m_manager.OnChoiceEquipTap( equipment );
	}
	
	//現在装備をリセット
	public void OnResetEquipTap(){
		m_manager.OnResetEquipTap( m_part );
	}
	
	//装着可能武器リストを作成
	private UserEquipItem[] GetEquipChoiceList( EEquipmentPart part, long[] equipIds, Master.WeaponType[] permitType ){
		// Walks the whole inventory and keeps items whose master record and type record both exist
		// and that pass the part's filter. Experience items are dropped, and non-weapon items also
		// need their type in the character's permitted list. Each kept item records whether its id
		// is in equipIds.
		List<UserEquipItem> ret = new List<UserEquipItem>();
		
		Func< Master.EquipInfo, Master.EquipType, bool> filter = null;
		
		switch( part ){
		case EEquipmentPart.eMAIN_WEAPON:
			filter = this.IsMainWeapon;
			break;
		case EEquipmentPart.eSUB_WEAPON:
			filter = this.IsSubWeapon;
			break;
		case EEquipmentPart.eHEAD:
			filter = this.IsHead;
			break;
		case EEquipmentPart.eBODY:
			filter = this.IsBody;
			break;
		case EEquipmentPart.eACCESSORY_1:
			filter = this.IsAccessory;
			break;
		case EEquipmentPart.eACCESSORY_2:
			filter = this.IsAccessory;
			break;
		}
		
		foreach( InventoryEquipInfo item in GameStateManager.Inventory.equip ){
			Master.EquipInfo equipInfo = MasterData.Equip.Find( item.cn );
			if( equipInfo == null )	{ continue;}
			
			Master.EquipType typeInfo = MasterData.Equip.FindType( equipInfo.type );
			if( typeInfo == null )	{ continue;}
			
			if( !filter( equipInfo, typeInfo ) ){ continue; }
			
			
			// 経験地UPの武器は弾く
			if( GameUtil.IsExpEquipType((EEquipType)equipInfo.type) ){
				continue;
			}
			
			// 武器タイプのみの場合は弾く
			if( typeInfo.category != (int)EEquipCategory.eWEAPON && !IsEnableEquip( permitType, equipInfo.type ) ){
				continue;
			}
			
			ret.Add( new UserEquipItem( equipInfo, item, equipIds.Contains( (int)item.id ) ) );
		}
		
		return ret.ToArray();
	}
	
	private bool	IsEnableEquip( Master.WeaponType[] permitType, int	type ){
		// Linear search, so an empty permitType array permits nothing.
		for( int i = 0; i < permitType.Length; ++i ){
			if( permitType[i].type == type ){
				return true;
			}
		}
		return false;
	}
	
	// メインウェポンか？
	private bool IsMainWeapon( Master.EquipInfo equip, Master.EquipType type ){
		return type.category == (int)EEquipCategory.eWEAPON;
	}
	
	// サブウェポンか？(立場上サブなだけで種類はメインの場合がある）
	private bool IsSubWeapon( Master.EquipInfo equip, Master.EquipType type ){
		return type.category == 2;
	}
	
	// 頭か
	private bool IsHead( Master.EquipInfo equip, Master.EquipType type ){
		return type.category == (int)EEquipCategory.eHEAD;
	}
	
	private bool IsBody( Master.EquipInfo equip, Master.EquipType type ){
		return type.category == (int)EEquipCategory.eBODY;
	}
	
	private bool IsAccessory( Master.EquipInfo equip, Master.EquipType type ){
		return type.category == (int)EEquipCategory.eACCESSORY;
	}	
}
