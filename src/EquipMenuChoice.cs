/*
 * Drives one equipment slot row in the equip menu. Init fixes which part the row stands for,
 * SetInfo fills the labels and icon from the inventory item and its master record, and OnTap hands
 * the row to the EquipMenuManager found in Awake. If either the inventory item or its master
 * record is missing, SetNone empties the row and clears both cached records, so the getters return
 * null.
 */
using UnityEngine;
using Master;

public class EquipMenuChoice : MonoBehaviour{

	private int				m_itemId;
	private EquipInfo		m_masterEquip;
	private InventoryEquipInfo	m_inventoryEquip;
	private EEquipmentPart		m_part;

	private EquipMenuManager	m_manager;

	public UILabel			m_name;

	public UILabel			m_lv;

	public UILabel			m_cost;

	public UILabel			m_statusName;

	public UILabel			m_statusNum;

	public UISprite			m_icon;
	
	/// <summary>
	/// なしテキスト
	/// </summary>
	public UILabel			m_noneText;

	public GameObject		m_statusObject;
	
	public EquipIcon	m_equipIcon;
	
	public UIButton[]	m_button;

	private void Awake(){
		// The manager is looked up once here. OnTap relies on it, so the row needs an
		// EquipMenuManager in the scene.
		m_manager = FindObjectOfType<EquipMenuManager>();
	}

	public EEquipmentPart GetPart(){
		return m_part;
	}

	/// <summary>
	/// 押せるかどうかの設定
	/// </summary>
	public void SetButtonEnable( bool enable ){
		foreach( UIButton item in m_button ){
			item.isEnabled = enable;
		}
		
		if( m_noneText == null ){
			return;
		}

		// The none text also gives a reason: an enabled row asks for a tap to choose, and a
		// disabled row says the slot is blocked by a two-handed weapon.
		if( enable ){
			m_noneText.text = "タップして装備選択";
		}else{
			m_noneText.text = "両手持ちのため装備不可";
		}
	}
	
	/// <summary>
	/// マスターデータのゲッター
	/// </summary>
	public EquipInfo	GetMasterEquip(){
		return m_masterEquip;
	}
	
	/// <summary>
	/// インベントリー上のデータゲッター
	/// </summary>
	public InventoryEquipInfo	GetInventoryEquip(){
		return m_inventoryEquip;
	}
	
	/// <summary>
	/// マスターデータのレベル情報
	/// </summary>
	public Master.LevelInfo		GetLevelInfo(){
		// Both records are needed because the level table is keyed by the master equipment
		// together with the owned item's level.
		if( m_masterEquip == null || m_inventoryEquip == null ){
			return null;
		}
		return MasterData.Equip.GetLevelInfo( m_masterEquip, m_inventoryEquip.level );
	}
	
	public EquipType	GetEquipType(){
		if( m_masterEquip == null ){
			return null;
		}
		return MasterData.Equip.FindType( m_masterEquip.type );
	}
	
	public void SetNone(){
		m_statusObject.SetActive( false );
		m_icon.gameObject.SetActive( true );
		// なし用装備アイコン
		m_equipIcon.gameObject.SetActive( false );
		m_inventoryEquip = null;
		m_masterEquip = null;
	}

	public void Init( EEquipmentPart part ){
		m_part = part;
	}

	//パラメーターの設定
	public void SetInfo( long itemId ){
		m_inventoryEquip = GameStateManager.Inventory.GetEquip( itemId );
		
		
		if( m_inventoryEquip == null ){
			SetNone();
			return;
		}
		m_masterEquip = MasterData.Equip.Find( m_inventoryEquip.cn );
		
		if( m_masterEquip == null ){
			SetNone();
			return;
		}

		m_statusObject.SetActive( true );
		
		
		m_equipIcon.SetParam( m_masterEquip, 
							  m_inventoryEquip.level, 
							  EquipIcon.EDispStatus.eNONE, false,
							  m_inventoryEquip.custody > 0,
							  false, false,
							  m_inventoryEquip.modifier > 0);
		
		Master.LevelInfo levelTable;
		levelTable = MasterData.Equip.GetLevelInfo( m_masterEquip, m_inventoryEquip.level );
		
		// Only one stat is shown, the first positive one in the order ATK, DEF, HP. For example,
		// atk 0, def 12, hp 30 shows DEF 12. If all three are zero, both status labels keep their
		// previous text.
		if( levelTable != null ){
			if( levelTable.atk > 0){
				m_statusName.text = "ATK";
				m_statusNum.text = levelTable.atk.ToString();
			}else if( levelTable.def > 0 ){
				m_statusName.text = "DEF";
				m_statusNum.text = levelTable.def.ToString();
			}else if( levelTable.hp > 0 ){
				m_statusName.text = "HP";
				m_statusNum.text = levelTable.hp.ToString();
			}
			
			m_lv.text= levelTable.level.ToString();
		}
		
		m_name.text = m_masterEquip.name;
		
		m_cost.text = m_masterEquip.cost.ToString();
	}
	
	/// <summary>
	/// 押した
	/// </summary>
	public void OnTap(){
		m_manager.OnChoiceTap( this );
	}
}
