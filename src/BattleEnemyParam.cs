/*
 * Holds one enemy's battle parameters plus a table of damage multipliers with one slot per
 * equipment type. The constructor fills every slot with 1.0. SetDamageRate overwrites slots from a
 * master add-data record and sets m_damageRateSet. GetDamageRate reads one slot.
 */
using UnityEngine;

/// <summary>
/// バトル中Enemy用パラメータ
/// </summary>
[System.Serializable]
public class BattleEnemyParam : CharaParamBase{
	/* マスタに設定する */
	public EEnemyType				m_enemyType;
	public EEquipmentType		m_weapon;			// 武器	
	public float						m_attackRange;		// 攻撃射程(問答無用で使う)
	public float						m_attackSpan;		// 攻撃間隔時間
	public float						m_attackDamageTime;	// 攻撃後ダメージが入るまでの計算
	public EAttackType			m_atkType;			// 攻撃タイプ
	public EBattleStyle			m_battleStyle;		// 戦闘スタイル。接近戦か遠距離攻撃主体か
	public float						m_moveSpeed;		// 移動スピード
	public float						m_size;				// サイズ(簡易バウンディングサイズ)
	public int						assetId;
	public EEnemyDetailType		m_detailType;
	public	bool				m_shield;
	public  string				m_weaponName = string.Empty;
	public  string				m_shieldName = string.Empty;

	public BattleEnemyParam()
	{
		// Field initializers run before this body, so the array already has eMAX slots here. Every
		// weapon type starts at a neutral 1.0 rate.
		for( int i = 0; i < m_damageRate.Length; ++i ){
			m_damageRate[i] = 1.0f;
		}
	}

	/// <summary>
	/// Becomes true only after SetDamageRate has run. Callers can use it to tell master rates from
	/// the 1.0 defaults.
	/// </summary>
	public	bool	m_damageRateSet = false;
	public	float[]	m_damageRate = new float[(int)EEquipmentType.eMAX];
	public	void	SetDamageRate( MasterEnemyAddDatainfo data )
	{
		m_damageRate[(int)EEquipmentType.eNONE]		= data.m_rate_none;
		m_damageRate[(int)EEquipmentType.eSWORD]		= data.m_rate_sword;
		m_damageRate[(int)EEquipmentType.eHAMMER]	= data.m_rate_hammer;
		m_damageRate[(int)EEquipmentType.eMACE]		= data.m_rate_mace;
		m_damageRate[(int)EEquipmentType.eROD]		= data.m_rate_rod;
		m_damageRate[(int)EEquipmentType.eBLADE]		= data.m_rate_blade;
		m_damageRate[(int)EEquipmentType.eSTAFF]		= data.m_rate_staff;
		m_damageRate[(int)EEquipmentType.eDUALSWORD]	= data.m_rate_dualsword;
		m_damageRate[(int)EEquipmentType.eBOW]		= data.m_rate_bow;
		m_damageRate[(int)EEquipmentType.eRANCE]		= data.m_rate_rance;
		m_damageRate[(int)EEquipmentType.eSPEAR]		= data.m_rate_spear;
		m_damageRate[(int)EEquipmentType.eRAPIER]	= data.m_rate_rapier;
		m_damageRate[(int)EEquipmentType.eKNUKCLE]	= data.m_rate_knukcle;
		m_damageRate[(int)EEquipmentType.eGUN]		= data.m_rate_gun;
		m_damageRate[(int)EEquipmentType.eRIFLE]		= data.m_rate_rifle;
		m_damageRate[(int)EEquipmentType.eHARP]		= data.m_rate_harp;
		m_damageRateSet = true;
	}
	public	float	GetDamageRate( EEquipmentType type )
	{
		// Out-of-table types give a neutral 1.0 instead of indexing past the array. For example,
		// after a record with m_rate_sword 0.5, eSWORD gives 0.5.
		if( type >= EEquipmentType.eMAX ){
			return 1.0f;
		}
		return m_damageRate[(int)type];
	}
};
