/// <summary>
/// 盾の性能 (battle/master/shielddata.dat) as stored.
/// </summary>
public class BattleShieldDataInfoBase
{
	public System.Int32 m_id;	// レアリティCN (敵の盾は 90000)
	public System.Double m_damageRate;	// 射撃・魔法の被ダメージ倍率
}

/// <summary>
/// 盾の性能: the rate of shooting and magic damage a shield of a rarity lets through.
/// </summary>
public class BattleShieldDataInfo
{
	public int m_id;
	public float m_damageRate;

	public BattleShieldDataInfo(BattleShieldDataInfoBase data)
	{
		m_id = data.m_id;
		m_damageRate = (float)data.m_damageRate;
	}
}

public static class MasterShieldData
{
	/// <summary>
	/// Set by BattleDownload before the battle starts.
	/// </summary>
	public static BattleShieldDataInfo[] ShieldDataInfo { get; set; }

	/// <summary>
	/// The record of the rarity cn, or null.
	/// </summary>
	public static BattleShieldDataInfo Find(int id)
	{
		if (ShieldDataInfo == null) {
			return null;
		}
		foreach (BattleShieldDataInfo info in ShieldDataInfo) {
			if (info.m_id == id) {
				return info;
			}
		}
		return null;
	}

	/// <summary>
	/// 1 (no guard) for a rarity with no record.
	/// </summary>
	public static float GetShieldDamageRate(int id)
	{
		BattleShieldDataInfo info = Find(id);
		return (info != null) ? info.m_damageRate : 1.0f;
	}
}
