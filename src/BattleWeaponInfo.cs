using System.Collections.Generic;

/// <summary>
/// バトルで使う武器の情報 (main weapon): its kind, physical attribute, hands, attack at its level,
/// flick skills, attack elements (main, sub) and the ailments it gives, from the equipment master.
/// The weapon's defence, resistances and ability go to the character's parameters; its attack is
/// added by the battle (BattlePlayer: base attack plus GetAtk).
/// </summary>
public class BattleWeaponInfo
{
	public int m_cn;
	public int m_lv;
	public int m_flickUp;		// 上フリック (MasterFlickAction cn)
	public int m_flickLeft;		// 左フリック
	public BattleElementInfo[] m_element = NewElements();
	public List<BattleAilmentInfo> m_ailment = new List<BattleAilmentInfo>();

	private EEquipmentType m_weaponType;
	private EAttackType m_atkType;
	private EHandType m_handType;
	private int m_atk;

	/// <summary>
	/// From an owned equipment; an empty slot (0) or an equipment not owned gives the character's
	/// default weapon at level 1.
	/// </summary>
	public void SetWeaponInfoFromId(long itemId, int charaId, BattleCharaParam param)
	{
		if (itemId != 0 && GameStateManager.Inventory != null) {
			InventoryEquipInfo item = GameStateManager.Inventory.GetEquip(itemId);
			if (item != null) {
				SetWeaponInfoFromCn(item.cn, item.level, param);
				return;
			}
		}
		SetWeaponInfoFromCn(GameStateManager.GetDefaultEquipCn(charaId, EEquipmentPart.eMAIN_WEAPON), 1, param);
	}

	public void SetWeaponInfoFromCn(int cn, int lv, BattleCharaParam param)
	{
		m_cn = cn;
		m_lv = lv;
		Master.EquipInfo equip = MasterData.Equip.Find(cn);
		if (equip == null) {
			return;
		}

		m_weaponType = GameUtil.EquipTypeToEquipmentType((EEquipType)equip.type);
		Master.EquipType type = MasterData.Equip.FindType(equip.type);
		m_atkType = (type != null) ? (EAttackType)type.attribute : EAttackType.eNONE;
		m_handType = (equip.hands != 0) ? EHandType.eBOTH : EHandType.eONE;

		Master.LevelInfo level = MasterData.Equip.GetLevelInfo(equip, lv);
		m_atk = (level != null) ? level.atk : 0;

		if (equip.flick != null) {
			m_flickUp = equip.flick.up;
			m_flickLeft = equip.flick.left;
		}

		// 攻撃属性
		m_element = NewElements();
		for (int i = 0; i < (int)EElementPriority.eNUM; i++) {
			Master.EquipElement element = equip.GetElementInfo((EElementPriority)i, EParamType.eATK);
			if (element != null) {
				m_element[i].m_element = (EElement)element.cn;
				m_element[i].m_power = element.power;
			}
		}

		// 付与する状態異常
		m_ailment = new List<BattleAilmentInfo>();
		if (equip.infl != null) {
			foreach (Master.EquipElement infl in equip.infl) {
				BattleAilmentInfo ailment = new BattleAilmentInfo();
				ailment.m_ailment = (EStatusAilment)infl.cn;
				ailment.m_power = infl.power;
				m_ailment.Add(ailment);
			}
		}

		if (param == null) {
			return;
		}
		if (level != null) {
			param.m_totalDef += level.def;
		}
		// 状態異常耐性 (the same kind adds up)
		if (equip.tole != null) {
			foreach (Master.EquipElement tole in equip.tole) {
				BattleAilmentInfo def = param.m_defAilment.Find(x => (int)x.m_ailment == tole.cn);
				if (def == null) {
					def = new BattleAilmentInfo();
					def.m_ailment = (EStatusAilment)tole.cn;
					param.m_defAilment.Add(def);
				}
				def.m_power += tole.power;
			}
		}
		// アビリティ
		if (equip.ability != null && equip.ability.Length > 0) {
			Master.AbilityInfo ability = MasterData.Ability.Find(equip.ability[0].cn);
			if (ability != null && ability.property != null && ability.property.Length > 0 && ability.property[0] != null) {
				param.m_equipAbility.Add(new Master.BattleAbilityInfo(ability.property, ability.target_enemy));
			}
		}
	}

	public EEquipmentType GetWeaponType()
	{
		return m_weaponType;
	}

	public EAttackType GetWeaponAtkType()
	{
		return m_atkType;
	}

	public EHandType GetWeaponHandType()
	{
		return m_handType;
	}

	public EElement GetMainAtkElement()
	{
		return m_element[(int)EElementPriority.eMAIN].m_element;
	}

	public BattleElementInfo[] GetAtkElement()
	{
		return m_element;
	}

	public int GetAtk()
	{
		return m_atk;
	}

	private static BattleElementInfo[] NewElements()
	{
		BattleElementInfo[] elements = new BattleElementInfo[(int)EElementPriority.eNUM];
		for (int i = 0; i < elements.Length; i++) {
			elements[i] = new BattleElementInfo();
		}
		return elements;
	}
}
