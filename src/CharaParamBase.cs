/*
 * Holds a battle character's stats: name, level, HP, base attack and defence, two attack and two
 * defence element slots indexed by priority, ailment lists, six equipment entries and a shield HP
 * pool. The six-argument constructor sets only the basic stats. The parameterless one fills both
 * element arrays with eNONE at power 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaParamBase {
    public CharaParamBase(string charaName, int charaId, int lv, int hp, int atk, int def) {
        SetParam(charaName, charaId, lv, hp, atk, def);
        SetAI(0);
    }

    public CharaParamBase() {
        SetAI(0);
        for (int i = 0; i < m_atkElement.Length; i++)
        {
            m_atkElement[i] = new BattleElementInfo();
            m_atkElement[i].m_element = EElement.eNONE;
            m_atkElement[i].m_power = 0;
        }
        for (int i = 0; i < m_defElement.Length; i++)
        {
            m_defElement[i] = new BattleElementInfo();
            m_defElement[i].m_element = EElement.eNONE;
            m_defElement[i].m_power = 0;
        }
    }

    public EElement GetAtkElement(EElementPriority prio) {
        // The priority is used directly as an array index, so only values 0 and 1 fit the
        // two-entry arrays.
        return m_atkElement[(int)prio].m_element;
    }

    public EElement GetDefElement(EElementPriority prio) {
        return m_defElement[(int)prio].m_element;
    }

    /// <summary>
    /// Returns the live array, so callers who change its entries change this character.
    /// </summary>
    public BattleElementInfo[] GetAtkElementInfo() {
        return m_atkElement;
    }
    
    public int GetDefAilmentPower(EStatusAilment ailment) {
        int power = 0;
        // The first entry with the given ailment wins; no matching entry gives 0.
        foreach(BattleAilmentInfo info in m_defAilment) {
            if (info.m_ailment == ailment)
            {
                power = info.m_power;
                break;
            }
        }
        return power;
    }

    public void SetAI(int aiType) {
        m_aiType = aiType;
    }

    public void SetParam(string charaName, int charaId, int lv, int hp, int atk, int def) {
        m_name = charaName;
        m_charaId = charaId;
        m_lv = lv;
        // Current, maximum and base HP all start from the same value.
        m_hp = hp;
        m_maxHp = hp;
        m_baseHp = hp;
        m_baseAtk = atk;
        m_baseDef = def;
    }
	//シールド状態か取得
	public bool IsShield() {
		// Any positive shield HP counts as shielded.
		return ( 0 < m_shieldHp ) ? true : false;
	}
	
	//シールドＨＰを取得
	public int GetShieldHp() {
		return m_shieldHp;
	}
	
	//シールドＨＰを加算
	public void AddShieldHp(int damage) {
		// Negative amounts drain the shield, and the result is clamped only at zero; for example,
		// 30 plus -50 leaves 0.
		m_shieldHp += damage;
		if (0 >= m_shieldHp) {
			m_shieldHp	= 0;
		}
	}

    public string m_name;
    public int m_charaId;
    public int m_lv;
    public int m_exp;
    public int m_hp;
    public int m_maxHp;
    public int m_aiType;
    public int m_baseHp;
    public int m_baseAtk;
    public int m_baseDef;
    public int m_totalAtk;
    public int m_totalDef;
    public ESpeciesType m_speciesType;
    public bool m_bAI;

    public int m_shieldHp;
    public int m_shieldHpMax;
    public float    m_shieldDamageRate = 1.0f;

    /// <summary>
    /// Six equipment entries, zero until set.
    /// </summary>
    public int[] m_equipment = new int[6];

    public BattleElementInfo[] m_atkElement = new BattleElementInfo[2];
    public BattleElementInfo[] m_defElement = new BattleElementInfo[2];

    public List<BattleAilmentInfo> m_atkAilment = new List<BattleAilmentInfo>();
    public List<BattleAilmentInfo> m_defAilment = new List<BattleAilmentInfo>();
}
