/// <summary>
/// 敵の追加情報 (battle/master/enemy_add_detail.dat) as stored.
/// </summary>
public class MasterEnemyAddDataBase
{
	public System.Int32 m_id;	// 敵CN
	public System.String m_weapon;	// 武器モデル (空か "NONE" で無し)
	public System.String m_shield;	// 盾モデル (空か "NONE" で無し)
	public System.Double m_rate_none;	// 武器種毎の被ダメージ倍率
	public System.Double m_rate_sword;
	public System.Double m_rate_hammer;
	public System.Double m_rate_mace;
	public System.Double m_rate_rod;
	public System.Double m_rate_blade;
	public System.Double m_rate_staff;
	public System.Double m_rate_dualsword;
	public System.Double m_rate_bow;
	public System.Double m_rate_rance;
	public System.Double m_rate_spear;
	public System.Double m_rate_rapier;
	public System.Double m_rate_knukcle;
	public System.Double m_rate_gun;
	public System.Double m_rate_rifle;
	public System.Double m_rate_harp;
}

/// <summary>
/// 敵の追加情報: the weapon and shield models an enemy carries and the rate of the damage it takes from each weapon kind (BattleEnemyParam.SetDamageRate).
/// </summary>
public class MasterEnemyAddDatainfo
{
	public int m_id;
	public string m_weapon;
	public string m_shield;
	public float m_rate_none;
	public float m_rate_sword;
	public float m_rate_hammer;
	public float m_rate_mace;
	public float m_rate_rod;
	public float m_rate_blade;
	public float m_rate_staff;
	public float m_rate_dualsword;
	public float m_rate_bow;
	public float m_rate_rance;
	public float m_rate_spear;
	public float m_rate_rapier;
	public float m_rate_knukcle;
	public float m_rate_gun;
	public float m_rate_rifle;
	public float m_rate_harp;

	public MasterEnemyAddDatainfo(MasterEnemyAddDataBase data)
	{
		m_id = data.m_id;
		m_weapon = data.m_weapon;
		m_shield = data.m_shield;
		m_rate_none = (float)data.m_rate_none;
		m_rate_sword = (float)data.m_rate_sword;
		m_rate_hammer = (float)data.m_rate_hammer;
		m_rate_mace = (float)data.m_rate_mace;
		m_rate_rod = (float)data.m_rate_rod;
		m_rate_blade = (float)data.m_rate_blade;
		m_rate_staff = (float)data.m_rate_staff;
		m_rate_dualsword = (float)data.m_rate_dualsword;
		m_rate_bow = (float)data.m_rate_bow;
		m_rate_rance = (float)data.m_rate_rance;
		m_rate_spear = (float)data.m_rate_spear;
		m_rate_rapier = (float)data.m_rate_rapier;
		m_rate_knukcle = (float)data.m_rate_knukcle;
		m_rate_gun = (float)data.m_rate_gun;
		m_rate_rifle = (float)data.m_rate_rifle;
		m_rate_harp = (float)data.m_rate_harp;
	}
}

public static class MasterEnemyAddData
{
	/// <summary>
	/// Set by BattleDownload before the battle starts.
	/// </summary>
	public static MasterEnemyAddDatainfo[] EnemyAddDataInfo { get; set; }

	/// <summary>
	/// The record of the enemy cn, or null when the enemy has none.
	/// </summary>
	public static MasterEnemyAddDatainfo Find(int id)
	{
		if (EnemyAddDataInfo == null) {
			return null;
		}
		foreach (MasterEnemyAddDatainfo info in EnemyAddDataInfo) {
			if (info.m_id == id) {
				return info;
			}
		}
		return null;
	}
}
