/*
 * Fills one party-slot panel with a character's name, level, icon, equipment cost, HP/ATK/DEF,
 * element and weapon type. Init does this for the player's own party member and InitAssist for a
 * support candidate. Both paths start from the character's level stats and add the stat values of
 * every equipped slot, and both find the "lab_AI" child and attach OnClickAI to its button.
 * m_sInfo decides where the AI choice goes: Init sets it, InitAssist and InitEmpty clear it, and
 * OnClickAI writes to that party entry when it is set or to QuestManager.AssistAI when it is null.
 */
using UnityEngine;

public class PartySelectUnitInfo : MonoBehaviour {

	//--------------------------------------------------
	// public static

	//--------------------------------------------------
	// public

	public UILabel		m_sLV;
	public UILabel		m_sName;
	public UILabel 		m_sAI;
	public UILabel      m_sCost;
	public UILabel		m_sDisable;
    public UILabel      m_sHP;
    public UILabel      m_sATK;
    public UILabel      m_sDEF;
	public ElementIcon	m_sElement;
	public UISprite     m_sWeponType;
	public UITexture    m_sCharaIcon;
	public GameObject	m_goDisableObj;
	public GameObject	m_goLeaderMark;
	public GameObject	m_goFriendMark;
	public UILabel		m_sFriendType;

	//--------------------------------------------------
	// private

	private PartyCharaInfo	m_sInfo;
	/// <summary>
	/// Toggle on the AI label's parent; cached in Awake and fetched again in Init and InitAssist.
	/// </summary>
	private UIToggle		m_sToggle;

	//*******************************************************************
	// Public Functions

	public PartyCharaInfo Info{get{return m_sInfo;}}
	//-------------------------------------------------------------------
	/* キャラ設定 */
	//-------------------------------------------------------------------
	void Awake(){
		if(null != m_sAI){
			m_sToggle = m_sAI.GetComponentInParent<UIToggle>();
		}

		m_sElement.DispNone = false;
	}
	//-------------------------------------------------------------------
	/* Click */
	//-------------------------------------------------------------------
	public void OnClickAI(){
		// For a party member, toggle on stores behavior 0 and off stores 1; for a support slot
		// AssistAI becomes the inverse of the toggle value.
		if (m_sInfo != null) { // キャラ管理ページの場合
			m_sInfo.behavior = m_sToggle.value ? 0 : 1;
		} else { // サポートページの場合
			QuestManager.AssistAI = !m_sToggle.value;
		}
	}

	/**
	 * Lv情報取得
	 * @param id 装備キー
	 * @return Lv情報
	 */
	private Master.LevelInfo GetParam(long id){
		
		// Returns null when the key is not in the inventory (an empty or unowned slot), so callers
		// skip that slot; otherwise stats come from the master table for the item's cn at its
		// current level.
		InventoryEquipInfo equip = GameStateManager.Inventory.GetEquip(id);
		if(null == equip){
			return null;
		}
		
		Master.LevelInfo info = MasterData.GetEquipParam(equip.cn, equip.level);
		return info;
	}
	
	//-------------------------------------------------------------------
	/* 初期化 */
	//-------------------------------------------------------------------
	public void Init(PartyCharaInfo info ){
		// A null entry hides the whole slot through InitEmpty and clears m_sInfo.
		if(null == info){
			InitEmpty();
			return;
		}
		gameObject.SetActive (true);
		m_sInfo  = info;
		
		CharaInfo charaInfo = GameStateManager.CharaList.Find(info.cn);
		// A character missing from the owned list stops here with the slot active and m_sInfo set,
		// while every label keeps its earlier text.
		if(null == charaInfo){return;}
		Master.CharaInfo data = MasterData.Chara.Find( charaInfo.cn  );
		Master.LevelInfo levelData = data.GetLevelInfo( charaInfo.level );

		m_sName.text =  data.name;
		// info.no is the one-based party position, so member 1 uses colour index 0 and also gets
		// the leader mark below.
		m_sName.effectColor = GameDefine.sPARTY_MEMBER_COL[info.no - 1];
		m_sLV.text = charaInfo.level.ToString();

		m_sCharaIcon.mainTexture = null;
		AttachAssetBundleTexture.Set( m_sCharaIcon ,
		                             GameStateManager.GetHomeCharaIcon(charaInfo.cn),
		                             null ,
		                             true);
		
		// Capacity is the level's equip_capacity (0 without level data), plus extend while
		// CheckCloseDate reports false for extend_expire; for example capacity 30 and extend 5
		// give 35, so a cost of 36 shows red and 35 shows white.
		int  Cost = GameStateManager.GetCost(info.equip);
		int  LVCost = (levelData != null) ? levelData.equip_capacity : 0;
		if( ( 0 < charaInfo.extend ) && !GameStateManager.CheckCloseDate( charaInfo.extend_expire, true ) ){
			LVCost += charaInfo.extend;
		}
		
		m_sCost.text = Cost.ToString();
		if( Cost > LVCost ){
			m_sCost.color =  Color.red;
		}else{
			m_sCost.color =  Color.white;
		}
		
		//-------------------------------
		// パーティ表示.
		//-------------------------------
		m_goLeaderMark.SetActive( info.no == 1 );
		m_goFriendMark.SetActive( false );

		m_goDisableObj.SetActive(QuestManager.DisableChara.Contains( charaInfo.cn ) );
		m_sToggle.gameObject.SetActive(true);
		if(null != m_sAI){
			m_sToggle = m_sAI.GetComponentInParent<UIToggle>();
			// The label shows the behavior item's name only when behavior is above zero and the
			// item exists in master data, otherwise the default text; either way the button
			// collider and toggle stay enabled.
			Master.ItemInfo ai_item = MasterData.Item.Find(charaInfo.behavior);
			if(0 < charaInfo.behavior && null != ai_item){
				m_sAI.text = ai_item.name;
				m_sAI.transform.parent.collider.enabled = true;
				m_sToggle.enabled = true;
			}else{
				m_sAI.transform.parent.collider.enabled = true;
				m_sToggle.enabled = true;
				m_sAI.text = "AI設定";
			}
		}
	
		//--------------------------------
		// ステータスを計算.
		//--------------------------------
		if(levelData != null){
			// Each of the six slots adds its HP, ATK and DEF to these base values; without level
			// data the whole block is skipped and the stat labels keep earlier text.
			int HP = levelData.hp;
			int ATK  = levelData.atk;
			int DEF  = levelData.def;

			Master.LevelInfo	param		= null;
			
			//メインウェポン.
			param = GetParam(info.equip.wpn_m);
			// The element is cleared first, then set from the owned main weapon's affe, or from
			// the character's default main-weapon equipment when none is owned.
			m_sElement.InitNone();
			if(null != param ){
				ATK += param.atk;
				DEF += param.def;
				HP += param.hp;

				InventoryEquipInfo equipInfo = GameStateManager.Inventory.GetEquip(info.equip.wpn_m);
				if(null != equipInfo){
					Master.EquipInfo equipMaster = MasterData.Equip.Find(equipInfo.cn);
					m_sElement.Init( equipMaster.affe );
				}

			}else{	// メインが未所持の場合は素手で戦闘する属性表示.
				Master.EquipInfo equipMaster = MasterData.Equip.Find( GameStateManager.GetDefaultEquipCn(charaInfo.cn, EEquipmentPart.eMAIN_WEAPON ));
				m_sElement.Init( equipMaster.affe );
			}
			//サブウェポン.
			param = GetParam(info.equip.wpn_s);
			if(null != param ){
				ATK += param.atk;
				DEF += param.def;
				HP += param.hp;
			}

			//頭.
			param = GetParam(info.equip.head);
			if(null != param ){
				ATK += param.atk;
				DEF += param.def;
				HP  += param.hp;
			}
			
			//体.
			param = GetParam(info.equip.body);
			if(null != param ){
				ATK += param.atk;
				DEF += param.def;
				HP  += param.hp;
			}
			
			//アクセサリ1.
			param = GetParam(info.equip.acce_1);
			if(null != param ){
				ATK += param.atk;
				DEF += param.def;
				HP  += param.hp;
			}
			
			//アクセサリ2.
			param = GetParam(info.equip.acce_2);
			if(null != param ){
				ATK += param.atk;
				DEF += param.def;
				HP  += param.hp;
			}
			
			// The multiplier is applied after every slot is summed, so base and equipment ATK
			// scale together and the result truncates: 100 becomes 120, 101 becomes 121.
			if( GameStateManager.CheckGoodEquipType( info.equip.wpn_m , info.cn ) ){
				ATK = (int)(ATK * 1.2f);
			}

			m_sHP.text = HP.ToString();
			m_sATK.text = ATK.ToString();
			m_sDEF.text = DEF.ToString();
		}

		// The weapon-type sprite is always shown; a key of zero or less uses the character's naked
		// main weapon.
		if( 0 < info.equip.wpn_m ){
			InventoryEquipInfo equipInfo = GameStateManager.Inventory.GetEquip(info.equip.wpn_m);
			// A key above zero that is not owned gives a null equipInfo; the bare-hand weapon
			// type is shown then.
			if(null != equipInfo){
				m_sWeponType.spriteName = GameStateManager.GetWeaponSpriteName(equipInfo.cn);
			}else{
				m_sWeponType.spriteName = GameStateManager.GetWeaponSpriteName((int)(data.naked.wpn_m));
			}
			m_sWeponType.gameObject.SetActive(true);
		}else{
			m_sWeponType.spriteName = GameStateManager.GetWeaponSpriteName(
				(int)(data.naked.wpn_m)
			);
			
			m_sWeponType.gameObject.SetActive(true);
		}
		

		// The AI label is rebound by child name and its button gets OnClickAI; the toggle starts
		// on when the entry's behavior is above zero.
		if (null != Util.FindOfName(transform, "lab_AI"))
		{
			m_sAI = Util.FindOfName(transform, "lab_AI").GetComponent<UILabel>();
			UIButton button = m_sAI.GetComponentInParent<UIButton>();
			m_sToggle.value = 0 < m_sInfo.behavior;
			button.onClick.Add( new EventDelegate( this, "OnClickAI" ));	
		}
	}
	
	//-------------------------------------------------------------------
	/* 初期化 */
	/* サポートウィンドウ */
	//-------------------------------------------------------------------
	public void InitAssist(AssistCandidateUserInfo info){
		// A null candidate leaves the slot unchanged, without hiding it. Clearing m_sInfo makes
		// OnClickAI write to QuestManager.AssistAI, whose current value sets the toggle.
		if(null != info){
			m_sInfo       = null;
			
			gameObject.SetActive(true);
			m_sToggle.gameObject.SetActive(true);
			if(null != m_sAI){
				m_sToggle = m_sAI.GetComponentInParent<UIToggle>();
				m_sAI.text = "AI設定";
				m_sAI.transform.parent.collider.enabled = true;
				m_sToggle.enabled = true;
			}
			if (null != Util.FindOfName(transform, "lab_AI"))
			{
				m_sAI = Util.FindOfName(transform, "lab_AI").GetComponent<UILabel>();
				UIButton button = m_sAI.GetComponentInParent<UIButton>();
				m_sToggle.value = QuestManager.AssistAI;
				button.onClick.Add( new EventDelegate( this, "OnClickAI" ));	
			}

			Master.CharaInfo 	data	   = MasterData.Chara.Find( info.chara.cn );
			Master.LevelInfo	param      = null;

			m_sName.text  = info.user.name;
			// Support members always use the fifth colour entry and never show the leader mark.
			m_sName.effectColor = GameDefine.sPARTY_MEMBER_COL[4];
			m_sLV.text    = info.chara.level.ToString();
			
			m_sCharaIcon.mainTexture = null;
			AttachAssetBundleTexture.Set( m_sCharaIcon ,GameStateManager.GetHomeCharaIcon(info.chara.cn)  , null , true);
			
			// Types 2 and 3 get their own labels; type 1 and any unknown type fall to GUEST
			// through the shared default.
			switch(info.type)
			{
				default:
				case 1://ゲスト.
					m_sFriendType.text = "GUEST";
					break;
				case 2://フレンド.
					m_sFriendType.text = "FRIEND";
					break;
				case 3://スペシャルゲスト.
					m_sFriendType.text = "SPGUEST";
					break;
			}
			
			m_goFriendMark.SetActive( true );
			m_goLeaderMark.SetActive(false);
			// The cost comes from GetAssistCost on the candidate's own equipment and is never
			// compared with a capacity, so its colour is left unchanged.
			m_sCost.text = GameStateManager.GetAssistCost(info.chara.equip).ToString();

			//--------------------------------
			// ステータスを計算.
			//--------------------------------
			Master.LevelInfo li = data.GetLevelInfo( info.chara.level );
			if(li != null){
				int HP = li.hp;
				int ATK  = li.atk;
				int DEF  = li.def;
				
				param = null;
				//メインウェポン.
				param = MasterData.GetEquipParam(info.chara.equip.wpn_m.cn, info.chara.equip.wpn_m.level);
				m_sElement.InitNone();
				if(null != param ){
					ATK += param.atk;
					DEF += param.def;
					HP += param.hp;

					Master.EquipInfo equip = MasterData.Equip.Find( info.chara.equip.wpn_m.cn );
					if( equip != null ){
						m_sElement.Init( equip.affe );
					}
				}
				//サブウェポン.
				param = MasterData.GetEquipParam(info.chara.equip.wpn_s.cn, info.chara.equip.wpn_s.level);
				if(null != param ){
					ATK += param.atk;
					DEF += param.def;
					HP += param.hp;
				}
				
				//頭.
				param = MasterData.GetEquipParam(info.chara.equip.head.cn, info.chara.equip.head.level);
				if(null != param ){
					ATK += param.atk;
					DEF += param.def;
					HP  += param.hp;
				}
				
				//体.
				param = MasterData.GetEquipParam(info.chara.equip.body.cn, info.chara.equip.body.level);
				if(null != param ){
					ATK += param.atk;
					DEF += param.def;
					HP  += param.hp;
				}
				
				//アクセサリ1.
				param = MasterData.GetEquipParam(info.chara.equip.acce1.cn, info.chara.equip.acce1.level);
				if(null != param ){
					ATK += param.atk;
					DEF += param.def;
					HP  += param.hp;
				}
				
				//アクセサリ2.
				param = MasterData.GetEquipParam(info.chara.equip.acce2.cn, info.chara.equip.acce2.level);
				if(null != param ){
					ATK += param.atk;
					DEF += param.def;
					HP  += param.hp;
				}

				m_sHP.text  = HP.ToString();
				m_sATK.text = ATK.ToString();
				m_sDEF.text = DEF.ToString();
			}


			//--------------------------------
			// 武器タイプ.
			//--------------------------------
			m_sElement.InitNone();
			m_sWeponType.gameObject.SetActive(false);


			Master.EquipInfo weapon = null;
			if( 0 < info.chara.equip.wpn_m.cn ){
				weapon = MasterData.Equip.Find( info.chara.equip.wpn_m.cn );
			}else{
				weapon = MasterData.Equip.Find( (int)data.naked.wpn_m );
			}

			if( weapon != null ){
				m_sElement.Init( weapon.affe );
				m_sWeponType.spriteName = GameStateManager.GetWeaponSpriteName( weapon.cn );
				m_sWeponType.gameObject.SetActive(true);
			}
		}
	}

	//*******************************************************************
	// Private Functions

	//-------------------------------------------------------------------
	/*-- 未選択状態に初期化--*/
	//-------------------------------------------------------------------
	private void InitEmpty(){
		m_sInfo = null;
		gameObject.SetActive(false);
	}
}
