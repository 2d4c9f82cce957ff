/*
 * Builds the battle stats of one friendly character from one of three sources: the player's saved
 * party (SetParam(int)), the fixed tutorial table (SetTutorialParam) or the selected assist
 * candidate (SetParamAssist). Each loader sets level and base stats from master data, the six
 * equipment model ids and the weapon info, then folds armour in through SetEquipInfoFromCn. That
 * call adds attack and defence, merges ailment resistances and defence elements, and appends
 * equipment abilities. The ailment lists, m_totalDef and m_equipAbility accumulate rather than
 * reset, so loading twice into one instance adds to them again.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BattleCharaParam : CharaParamBase
{
	public enum EFlickAttackType
	{
		eLEFT,
		eUP,
		eNUM,
	}

	public enum ECharaType
	{
		eNONE,
		ePLAYER,
		eTUTORIAL,
		eFRIEND,
		eGUEST,
	}

	public EGender	m_gender;
	public ESorceryGroup	m_sorcery;
	public int							m_skillCharge;
	/// <summary>
	/// These two-slot arrays are indexed by EFlickAttackType, eLEFT as 0 and eUP as 1.
	/// </summary>
	public int[]						m_flickAttackId = new int[2];
	public string[]						m_flickAttackName = new string[2];
	public int[]						m_flickGauge = new int[2];
	public BattleFlickSkillInfo[]		m_flickSkillInfo = new BattleFlickSkillInfo[2];

	public EAttackType	m_atkType;
	public EHandType	m_handType;

	public float			m_moveSpeed;

	public int				m_formationId;

	public int				m_friendly;

	/// <summary>
	/// Records which loader filled this instance: ePLAYER or eNONE from SetParam(int), eTUTORIAL
	/// from SetTutorialParam, eFRIEND from SetParamAssist.
	/// </summary>
	public ECharaType		m_charaType;

	public BattleWeaponInfo		m_weaponInfo = new BattleWeaponInfo();

	public bool				m_bGoodEquip;

	private BattleMain m_battleMain;

	public Master.AbilityInfo m_leaderAbility;

	/// <summary>
	/// Filled by SetEquipInfoFromCn for armour abilities and by SetModifierAbility for modified
	/// items; entries are only ever appended.
	/// </summary>
	public List<Master.BattleAbilityInfo> m_equipAbility = new List<Master.BattleAbilityInfo>(); 

    /// <summary>
    /// The moveSpeed argument is stored here because SetParam(string, ...) does not keep it.
    /// </summary>
    public BattleCharaParam(string charaName, int charaId, int hp, int atk, int def, float moveSpeed)
	{
		SetParam(charaName, charaId, hp, atk, def, moveSpeed);
		m_moveSpeed = moveSpeed;
		m_speciesType = ESpeciesType.eHUMAN;
	}

	public BattleCharaParam()
	{

	}

	public void SetAtkType(EAttackType type)
	{
		m_atkType = type;
	}

	public void SetHandType(EHandType type)
	{
		m_handType = type;
	}

    /// <summary>
    /// Current, max and base HP all take the same value; atk and def go to the base fields only.
    /// </summary>
    public void SetParam(string charaName, int charaId, int hp, int atk, int def, float moveSpeed)
    {
        m_name = charaName; 
		m_charaId = charaId; 
        m_hp = hp; 
		m_maxHp = hp; 
		m_baseHp = hp; 
		m_baseAtk = atk; 
		m_baseDef = def;
    }

    /// <summary>
    /// -1 is also what SetParam(int) stores when the party slot's character is missing from the
    /// roster.
    /// </summary>
    public void ResetParam()
    {
        m_charaId = -1;
    }

	/// <summary>
	/// id is a slot number in the party chosen by QuestManager.PartyNo. With no party data or an
	/// empty slot, nothing is changed.
	/// </summary>
	public void SetParam(int id)
	{
        m_battleMain = UnityEngine.Object.FindObjectOfType<BattleMain>();
        bool bAssigned = false;
		if (GameStateManager.Party != null)
		{
            PartyInfo partyInfo = GameStateManager.Party.Find(QuestManager.PartyNo);
			PartyCharaInfo pcInfo = partyInfo.GetCharaFromNo(id);
			if (pcInfo != null)
			{
				CharaInfo cInfo = GameStateManager.CharaList.Find(pcInfo.cn);
                if (cInfo != null)
                {
                    m_lv = cInfo.level;
                    m_exp = cInfo.level_exp;
                    m_charaId = cInfo.cn;
                    m_friendly = cInfo.friendly;

                    Master.CharaInfo masterChara = MasterData.Chara.Find(m_charaId);
                    // Stats are replaced with the master values for the saved level; equipment is
                    // added on top of them further down.
                    Master.LevelInfo masterLv = masterChara.GetLevelInfo(m_lv);

                    // The leader ability is the first entry of the master character's ability
                    // list; if it is not found, the previous value is kept.
                    Master.AbilityInfo ability = MasterData.Ability.Find(masterChara.ability[0].cn);

                    if (ability != null)
                    {
                        m_leaderAbility = ability;
                    }

                    m_baseAtk = masterLv.atk;
                    m_baseDef = masterLv.def;
                    m_hp = masterLv.hp;
	                m_maxHp = masterLv.hp;
	                m_baseHp = masterLv.hp;
                    m_name = masterChara.name;

                    m_moveSpeed = 1.0f;

                    m_formationId = pcInfo.position;

                    // Slots 0 to 5 are main weapon, sub weapon, head, body and the two
                    // accessories; an item id of 0 falls back to the character's default model.
                    m_equipment[0] = GetModelId(pcInfo.equip.wpn_m, EEquipmentPart.eMAIN_WEAPON);
                    m_equipment[1] = GetModelId(pcInfo.equip.wpn_s, EEquipmentPart.eSUB_WEAPON);
                    m_equipment[2] = GetModelId(pcInfo.equip.head, EEquipmentPart.eHEAD);
                    m_equipment[3] = GetModelId(pcInfo.equip.body, EEquipmentPart.eBODY);
                    m_equipment[4] = GetModelId(pcInfo.equip.acce_1, EEquipmentPart.eACCESSORY_1);
                    m_equipment[5] = GetModelId(pcInfo.equip.acce_2, EEquipmentPart.eACCESSORY_2);

                    m_weaponInfo.SetWeaponInfoFromId(pcInfo.equip.wpn_m, m_charaId, this);

                    m_bGoodEquip = GameStateManager.CheckGoodEquipType(pcInfo.equip.wpn_m, m_charaId);

					// The ids come from the weapon, while names and gauges come from master flick
					// data only when an entry is found.
					m_flickAttackId[(int)EFlickAttackType.eUP] = m_weaponInfo.m_flickUp;
					m_flickAttackId[(int)EFlickAttackType.eLEFT] = m_weaponInfo.m_flickLeft;

					Master.FlickData flickData = MasterData.Flick.Find(m_weaponInfo.m_flickUp);
					if (flickData != null)
					{
						m_flickAttackName[(int)EFlickAttackType.eUP] = flickData.name;
						m_flickGauge[(int)EFlickAttackType.eUP] = flickData.gage;
					}
					Master.FlickData flickData2 = MasterData.Flick.Find(m_weaponInfo.m_flickLeft);
					if (flickData2 != null)
					{
						m_flickAttackName[(int)EFlickAttackType.eLEFT] = flickData2.name;
						m_flickGauge[(int)EFlickAttackType.eLEFT] = flickData2.gage;
					}

					// The unacquired marker overrides the lookups above with id 0, an empty name
					// and gauge 1000, so the id check below leaves that slot without skill info.
					if (m_weaponInfo.m_flickUp == BattleDefine.scFlickUnacquired)
					{
						m_flickAttackId[(int)EFlickAttackType.eUP] = 0;
						m_flickAttackName[(int)EFlickAttackType.eUP] = string.Empty;
						m_flickGauge[(int)EFlickAttackType.eUP] = 1000;
					}
					if (m_weaponInfo.m_flickLeft == BattleDefine.scFlickUnacquired)
					{
						m_flickAttackId[(int)EFlickAttackType.eLEFT] = 0;
						m_flickAttackName[(int)EFlickAttackType.eLEFT] = string.Empty;
						m_flickGauge[(int)EFlickAttackType.eLEFT] = 1000;
					}

					// Only positive ids get a MasterFlick lookup; any other slot keeps its current
					// m_flickSkillInfo entry, null on a fresh instance.
					if (m_flickAttackId[(int)EFlickAttackType.eUP] > 0)
					{
						m_flickSkillInfo[(int)EFlickAttackType.eUP] = MasterFlick.Find(m_flickAttackId[(int)EFlickAttackType.eUP]);
					}
					if (m_flickAttackId[(int)EFlickAttackType.eLEFT] > 0)
					{
						m_flickSkillInfo[(int)EFlickAttackType.eLEFT] = MasterFlick.Find(m_flickAttackId[(int)EFlickAttackType.eLEFT]);
					}

                    //属性
					m_atkElement = m_weaponInfo.m_element;
                    SetAtkAilment(m_weaponInfo.m_ailment);

                    // An empty slot (id 0) contributes the character's default equipment at level
                    // 1 through SetEquipInfoFromId.
                    SetEquipInfoFromId(pcInfo.equip.head, EEquipmentPart.eHEAD, this);
                    SetEquipInfoFromId(pcInfo.equip.body, EEquipmentPart.eBODY, this);
                    SetEquipInfoFromId(pcInfo.equip.acce_1, EEquipmentPart.eACCESSORY_1, this);
                    SetEquipInfoFromId(pcInfo.equip.acce_2, EEquipmentPart.eACCESSORY_2, this);

					// The sub weapon adds stats like armour. Only a real item sets the shield: its
					// master durability fills both shield HP and its maximum, and its rarity picks
					// the damage rate.
					SetEquipInfoFromId(pcInfo.equip.wpn_s, EEquipmentPart.eSUB_WEAPON, this);
					if (pcInfo.equip.wpn_s > 0)
					{
						InventoryEquipInfo equip = GameStateManager.Inventory.GetEquip(pcInfo.equip.wpn_s);
						if (equip != null)
						{
							Master.EquipInfo masterEquip = MasterData.Equip.Find(equip.cn);
							if (masterEquip != null)
							{
								m_shieldHp = masterEquip.durability;
								m_shieldHpMax = masterEquip.durability;
								m_shieldDamageRate = MasterShieldData.GetShieldDamageRate(masterEquip.rarity_cn);
							}
						}
					}

                    //改造武器
                    SetModifierAbility(pcInfo.equip.wpn_m);
                    // Every slot, including the main weapon above, may add a modifier ability; an
                    // id of 0 is skipped inside SetModifierAbility.
                    SetModifierAbility(pcInfo.equip.wpn_s);
                    SetModifierAbility(pcInfo.equip.head);
                    SetModifierAbility(pcInfo.equip.body);
                    SetModifierAbility(pcInfo.equip.acce_1);
                    SetModifierAbility(pcInfo.equip.acce_2);
                    
                    // m_aiType ends up equal to cInfo.behavior in both branches.
                    if (cInfo.behavior != 0)
                    {
                        m_aiType = cInfo.behavior;
                    }
                    else
                    {
                        m_aiType = 0;
                    }

					// m_bAI is true only when the party slot's own behavior equals 1, independent
					// of the character's m_aiType.
					m_bAI = (pcInfo.behavior == 1) ? true : false;

                    bAssigned = true;
					m_charaType = ECharaType.ePLAYER;
                }
                else
                {
                    // A slot whose character is missing from the roster is marked with -1 and
                    // eNONE; its other fields are left as they were.
                    m_charaId = -1;
                    bAssigned = true;
                    m_charaType = ECharaType.eNONE;
                }
			}
		}
	}

	/// <summary>
	/// id is 1-based into BattleMain.scTutorialChara. Level and move speed are fixed at 1, all
	/// equipment uses defaults, and only head and body add stats. No flick attacks, weapon ailments
	/// or shield values are set.
	/// </summary>
	public void SetTutorialParam(int id)
	{
        m_battleMain = UnityEngine.Object.FindObjectOfType<BattleMain>();
		BattleCharaParam chara = BattleMain.scTutorialChara[id-1];
		m_lv = 1;
		m_exp = chara.m_exp;
		m_charaId = chara.m_charaId;

		m_baseAtk = chara.m_baseAtk;
		m_baseDef = chara.m_baseDef;
		m_hp = chara.m_hp;
		m_maxHp = chara.m_hp;
		m_baseHp = chara.m_hp;
		m_name = chara.m_name;

        m_moveSpeed = 1.0f;

		m_equipment[0] = GameStateManager.GetDefaultModelId(m_charaId, EEquipmentPart.eMAIN_WEAPON);
		m_equipment[1] = GameStateManager.GetDefaultModelId(m_charaId, EEquipmentPart.eSUB_WEAPON);
		m_equipment[2] = GameStateManager.GetDefaultModelId(m_charaId, EEquipmentPart.eHEAD);
		m_equipment[3] = GameStateManager.GetDefaultModelId(m_charaId, EEquipmentPart.eBODY);
		m_equipment[4] = GameStateManager.GetDefaultModelId(m_charaId, EEquipmentPart.eACCESSORY_1);
		m_equipment[5] = GameStateManager.GetDefaultModelId(m_charaId, EEquipmentPart.eACCESSORY_2);

		m_weaponInfo.SetWeaponInfoFromId(0, m_charaId, this);

        m_bGoodEquip = GameStateManager.CheckGoodEquipType(0, m_charaId);

		// id 1 is placed at formation 3; any other id is placed at 6.
		if (id == 1)
		{
			m_formationId = 3;
		}
		else
		{
			m_formationId = 6;
		}

		m_atkElement = m_weaponInfo.m_element;

        SetEquipInfoFromId(0, EEquipmentPart.eHEAD, this);
        SetEquipInfoFromId(0, EEquipmentPart.eBODY, this);

		m_charaType = ECharaType.eTUTORIAL;
	}

	/// <summary>
	/// Acts only when QuestManager.AssistID is positive and an AssistList entry has that user id;
	/// otherwise nothing changes.
	/// </summary>
	public void SetParamAssist()
	{
        m_battleMain = UnityEngine.Object.FindObjectOfType<BattleMain>();
        bool bAssigned = false;
        if (QuestManager.AssistID > 0)
        {
            AssistCandidateUserInfo assistInfo = QuestManager.AssistList.Find(x => x.user.id == QuestManager.AssistID);
            if (assistInfo != null)
            {
                // A candidate without a character only sets the formation, from party position
                // entry 5, and logs a warning; the type and stats stay as they were.
                if (assistInfo.chara.cn == 0)
                {
                    Debug.LogWarning("Friend Chara Not Set : " + assistInfo.chara.cn);
                    PartyInfo partyInfo = GameStateManager.Party.Find(QuestManager.PartyNo);
                    m_formationId = partyInfo.GetPosition(5);
                }
                else
                {
                    m_lv = assistInfo.chara.level;

                    m_charaId = assistInfo.chara.cn;

                    Master.CharaInfo masterChara = MasterData.Chara.Find(m_charaId);

                    Master.LevelInfo masterLv = masterChara.GetLevelInfo(m_lv);

                    Master.AbilityInfo ability = MasterData.Ability.Find(masterChara.ability[0].cn);
                    if (ability != null)
                    {
                        m_leaderAbility = ability;
                    }

                    m_baseAtk = masterLv.atk;
                    m_baseDef = masterLv.def;
                    m_hp = masterLv.hp;
                    m_maxHp = masterLv.hp;
                    m_baseHp = masterLv.hp;
                    // The displayed name is the assisting user's name rather than the master
                    // character name.
                    m_name = assistInfo.user.name;

                    m_moveSpeed = 1.0f;

                    // Assist equipment arrives as records with a master cn, level and modifier
                    // instead of inventory ids, so lookups go through master data.
                    m_equipment[0] = GetModelIdFromEquipInfo(assistInfo.chara.equip.wpn_m, EEquipmentPart.eMAIN_WEAPON);
                    m_equipment[1] = GetModelIdFromEquipInfo(assistInfo.chara.equip.wpn_s, EEquipmentPart.eSUB_WEAPON);
                    m_equipment[2] = GetModelIdFromEquipInfo(assistInfo.chara.equip.head, EEquipmentPart.eHEAD);
                    m_equipment[3] = GetModelIdFromEquipInfo(assistInfo.chara.equip.body, EEquipmentPart.eBODY);
                    m_equipment[4] = GetModelIdFromEquipInfo(assistInfo.chara.equip.acce1, EEquipmentPart.eACCESSORY_1);
                    m_equipment[5] = GetModelIdFromEquipInfo(assistInfo.chara.equip.acce2, EEquipmentPart.eACCESSORY_2);

                    // An empty slot (cn 0) falls back to the character's default cn; the level is
                    // still read from the slot record. The armour lines below do the same.
                    int weaponCn = (assistInfo.chara.equip.wpn_m.cn > 0) ? assistInfo.chara.equip.wpn_m.cn : GameStateManager.GetDefaultEquipCn(m_charaId, EEquipmentPart.eMAIN_WEAPON);

                    m_weaponInfo.SetWeaponInfoFromCn(weaponCn, assistInfo.chara.equip.wpn_m.level, this);

                    m_bGoodEquip = GameStateManager.CheckGoodEquipTypeFromCn(weaponCn, m_charaId);

                    m_atkElement = m_weaponInfo.m_element;
                    SetAtkAilment(m_weaponInfo.m_ailment);

                    int bodyCn = (assistInfo.chara.equip.body.cn > 0) ? assistInfo.chara.equip.body.cn : GameStateManager.GetDefaultEquipCn(m_charaId, EEquipmentPart.eBODY);
                    int headCn = (assistInfo.chara.equip.head.cn > 0) ? assistInfo.chara.equip.head.cn : GameStateManager.GetDefaultEquipCn(m_charaId, EEquipmentPart.eHEAD);
                    int acce1Cn = (assistInfo.chara.equip.acce1.cn > 0) ? assistInfo.chara.equip.acce1.cn : GameStateManager.GetDefaultEquipCn(m_charaId, EEquipmentPart.eACCESSORY_1);
                    int acce2Cn = (assistInfo.chara.equip.acce2.cn > 0) ? assistInfo.chara.equip.acce2.cn : GameStateManager.GetDefaultEquipCn(m_charaId, EEquipmentPart.eACCESSORY_2);
                    SetEquipInfoFromCn(headCn, assistInfo.chara.equip.head.level, this);
                    SetEquipInfoFromCn(bodyCn, assistInfo.chara.equip.body.level, this);
                    SetEquipInfoFromCn(acce1Cn, assistInfo.chara.equip.acce1.level, this);
                    SetEquipInfoFromCn(acce2Cn, assistInfo.chara.equip.acce2.level, this);

					// The shield is set only for a real sub weapon; an empty slot has no default
					// fallback here.
					if (assistInfo.chara.equip.wpn_s.cn > 0)
					{
						Master.EquipInfo equip = MasterData.Equip.Find(assistInfo.chara.equip.wpn_s.cn);
						if (equip != null)
						{
							m_shieldHp = equip.durability;
							m_shieldHpMax = equip.durability;
							m_shieldDamageRate = MasterShieldData.GetShieldDamageRate(equip.rarity_cn);
						}
					}

                    // Assist characters always get AI type 205, and their AI flag comes from the
                    // quest setting.
                    m_aiType = 205;
                    m_bAI = QuestManager.AssistAI;

                    bAssigned = true;
					m_charaType = ECharaType.eFRIEND;
                }
            }
        }
	}

    /// <summary>
    /// Returns the master cn for an inventory item id. It returns 0, with a warning, when the item
    /// is not owned or has no master entry, and returns 0 for id 0.
    /// </summary>
    int GetEquipCn(long itemId)
    {
        int cn = 0;
        if (itemId != 0)
        {
            InventoryEquipInfo item = GameStateManager.Inventory.GetEquip(itemId);
            if (item == null)
            {
                Debug.LogWarning("所持情報にない");
            }
            else
            {
                Master.EquipInfo equip = MasterData.Equip.Find(item.cn);
                if (equip == null)
                {
                    Debug.LogWarning("アイテム情報がない");
                }
                else
                {
                    cn = equip.cn;
                }
            }
        }
        return cn;
    }

	/// <summary>
	/// Merges by ailment type. For example, existing type A at 10 plus weapon A 5 and B 3 gives A
	/// 15 and adds B. A new type is added as the weapon's own object, so power added to it later
	/// shows in both lists.
	/// </summary>
	void SetAtkAilment(List<BattleAilmentInfo> weaponAilment)
	{
		foreach (BattleAilmentInfo info in weaponAilment)
		{
			bool bSameType = false;
            foreach (BattleAilmentInfo charaInfo in m_atkAilment)
			{
				if (charaInfo.m_ailment == info.m_ailment)
				{
					charaInfo.m_power += info.m_power;
					bSameType = true;
					break;
				}
			}
			if (!bSameType)
			{
				m_atkAilment.Add(info);
			}
		}
	}

    
    /// <summary>
    /// An id of 0 uses the part's default cn at level 1. An id not in the inventory logs a warning
    /// and adds nothing.
    /// </summary>
    void SetEquipInfoFromId(long itemId, EEquipmentPart part, BattleCharaParam param)
    {
        if (itemId != 0)
        {
            InventoryEquipInfo item = GameStateManager.Inventory.GetEquip(itemId);
            if (item == null)
			{
				Debug.LogWarning("所持情報にない");
			}
			else
			{
				SetEquipInfoFromCn(item.cn, item.level, param);
			}
        }
		else
		{
			SetEquipInfoFromCn(GameStateManager.GetDefaultEquipCn(m_charaId, part), 1, param);
		}
    }

    /// <summary>
    /// A cn of 0 adds nothing. Attack goes to m_baseAtk and defence to m_totalDef on this instance;
    /// param is used only to receive the equipment ability.
    /// </summary>
    public void SetEquipInfoFromCn(int cn, int lv, BattleCharaParam param)
    {
        if (cn == 0)
        {
            return;
        }
        Master.EquipInfo equip = MasterData.Equip.Find(cn);
        if (equip == null)
        {
            Debug.LogWarning("アイテム情報がない : " + cn);
        }
        else
        {
            Master.LevelInfo level = MasterData.Equip.GetLevelInfo(equip, lv);
            m_baseAtk += level.atk;
            m_totalDef += level.def;

            // Each resistance adds its power to the m_defAilment entry with the same id, or
            // creates a new entry.
            foreach (Master.EquipElement element in equip.tole)
            {
                bool bSameType = false;
                foreach (BattleAilmentInfo defAilment in m_defAilment)
                {
                    if ((int)defAilment.m_ailment == element.cn)
                    {
                        defAilment.m_power += element.power;
                        bSameType = true;
                        break;
                    }
                }
                if (!bSameType)
                {
                    BattleAilmentInfo info = new BattleAilmentInfo();
                    info.m_ailment = (EStatusAilment)element.cn;
                    info.m_power = element.power;
                    m_defAilment.Add(info);
                }
            }

            // m_defElement is a fixed array scanned in order. A matching element adds power, and
            // the first slot with element 0 is claimed for a new element. If neither is found, the
            // value is not recorded. Example: slots (A,10),(empty) plus B 15 give B the second
            // slot; the sort then puts (B,15) before (A,10).
            Master.EquipElement defElementInfo = equip.GetElementInfo(EElementPriority.eMAIN, EParamType.eDEF);
            if (defElementInfo != null)
            {
                bool bNewInfo = false;
                foreach (BattleElementInfo element in m_defElement)
                {
                    if ((int)element.m_element == defElementInfo.cn)
                    {
                        element.m_power += defElementInfo.power;
                        break;
                    }
                    else if ((int)element.m_element == 0)
                    {
                        element.m_element = (EElement)defElementInfo.cn;
                        element.m_power = defElementInfo.power;
                        bNewInfo = true;
                        break;
                    }
                }

                if (bNewInfo)
                {
                    List<BattleElementInfo> elements = new List<BattleElementInfo>(m_defElement);
                    elements.Sort(ComparePow);
                    m_defElement = elements.ToArray();
                }
            }


            // Only the equipment's first ability is used, and only when its first property exists.
            if (equip.ability != null && equip.ability.Length > 0)
            {
                Master.AbilityInfo ability = MasterData.Ability.Find(equip.ability[0].cn);
                if (ability != null && ability.property.Length > 0 && ability.property[0] != null)
                {
                    Master.BattleAbilityInfo eab = new Master.BattleAbilityInfo(ability.property, ability.target_enemy);
                    param.m_equipAbility.Add(eab);
                }
            }
        }
    }

    /// <summary>
    /// Sorts by power in descending order: a=5, b=9 returns 4, so b comes first.
    /// </summary>
    static int ComparePow(BattleElementInfo a, BattleElementInfo b)
    {
        return (b.m_power - a.m_power);
    }

	/// <summary>
	/// An id of 0 means the default model for the part; any other id is looked up as an inventory
	/// item.
	/// </summary>
	private int GetModelId(long id, EEquipmentPart part)
	{
		int ret = 0;
        if (id == 0)
        {
            ret = GameStateManager.GetDefaultModelId(m_charaId, part);
        }
        else
        {
            ret = GameStateManager.GetEquipModelId(id);
        }

		return ret;
	}

	/// <summary>
	/// Order of choice: an empty cn gives the default model; a positive modifier gives the
	/// modifier's model id plus 10000000. Otherwise the family cn is used when positive, else the
	/// cn itself (cn 500 with family 0 gives 500).
	/// </summary>
	private int GetModelIdFromEquipInfo(EquipItemInfo info, EEquipmentPart part)
	{
		int ret = 0;
		if (info.cn == 0)
		{
			ret = GameStateManager.GetDefaultModelId(m_charaId, part);
		}
        else if (0 < info.modifier)
        {
            Master.ModifierInfo modifierInfo = MasterData.Modifier.Find(info.modifier);
            ret = modifierInfo.model_id + 10000000;
        }
		else
		{
			Master.EquipInfo equip = MasterData.Equip.Find(info.cn);
            ret = (equip.family_cn > 0) ? equip.family_cn : equip.cn;
		}

		return ret;
	}

	/// <summary>
	/// Same choice as GetModelIdFromEquipInfo, without the modifier step.
	/// </summary>
	private int GetModelIdFromCn(int cn, EEquipmentPart part)
	{
		int ret = 0;
		if (cn == 0)
		{
			ret = GameStateManager.GetDefaultModelId(m_charaId, part);
		}
		else
		{
			Master.EquipInfo equip = MasterData.Equip.Find(cn);
            ret = (equip.family_cn > 0) ? equip.family_cn : equip.cn;
		}

		return ret;
	}

    /// <summary>
    /// An id of 0 or an item not in the inventory adds nothing, with no warning. Only an ability
    /// whose first property exists is appended.
    /// </summary>
    private void SetModifierAbility(long itemId)
    {
        if (itemId == 0)
        {
            return;
        }
        InventoryEquipInfo item = GameStateManager.Inventory.GetEquip(itemId);
        if (item != null)
        {
            Master.AbilityInfo ability = item.GetModifierAbility();
            if (ability != null && ability.property != null && ability.property.Length > 0 && ability.property[0] != null)
            {
                Master.BattleAbilityInfo eab = new Master.BattleAbilityInfo(ability.property, ability.target_enemy);
                m_equipAbility.Add(eab);
            }
        }
    }
}
