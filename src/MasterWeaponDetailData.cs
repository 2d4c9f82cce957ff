/// <summary>
/// 武器種毎の戦闘値 (battle/master/weapon.dat) as stored.
/// </summary>
public class MasterWeaponDetailBase
{
	public System.Int32 m_id;	// EEquipmentType
	public System.Int32 m_skillCharge;	// 通常攻撃で溜まる技ゲージ
	public System.Double m_normalAtkRate;	// 通常攻撃の技倍率
	public System.Double m_directAtkRate;	// 突撃攻撃の技倍率
	public System.Int32 m_stan;	// スタン値
	public System.Int32 m_critical;	// クリティカル率 (%)
}

/// <summary>
/// 武器種毎の戦闘値: what a normal hit of a weapon kind charges and how hard it hits and stuns.
/// </summary>
public class MasterWeaponDetailinfo
{
	public int m_id;
	public int m_skillCharge;
	public float m_normalAtkRate;
	public float m_directAtkRate;
	public int m_stan;
	public int m_critical;

	public MasterWeaponDetailinfo(MasterWeaponDetailBase data)
	{
		m_id = data.m_id;
		m_skillCharge = data.m_skillCharge;
		m_normalAtkRate = (float)data.m_normalAtkRate;
		m_directAtkRate = (float)data.m_directAtkRate;
		m_stan = data.m_stan;
		m_critical = data.m_critical;
	}
}

public static class MasterWeaponDetailData
{
	/// <summary>
	/// Set by BattleDownload before the battle starts.
	/// </summary>
	public static MasterWeaponDetailinfo[] WeaponDetailDataInfo { get; set; }

	/// <summary>
	/// The record of the weapon kind (EEquipmentType as int), or null.
	/// </summary>
	public static MasterWeaponDetailinfo Find(int id)
	{
		if (WeaponDetailDataInfo == null) {
			return null;
		}
		foreach (MasterWeaponDetailinfo info in WeaponDetailDataInfo) {
			if (info.m_id == id) {
				return info;
			}
		}
		return null;
	}
}
