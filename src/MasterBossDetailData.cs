/// <summary>
/// ボスの見た目 (battle/master/enemy_boss.dat) as stored.
/// </summary>
public class MasterBossDetailDataBase
{
	public System.Int32 m_id;	// モデルID (Master.EnemyInfo.model)
	public System.String m_model;	// モデル ("model/enemy/" + name)
	public System.String m_motion;	// モーション
	public System.String m_info;	// 攻撃の設定 ("battle/boss/" + name, BossEnemyInfo)
}

/// <summary>
/// ボスの見た目: the model and motions of a boss and its attack settings (BossEnemyInfo prefab).
/// </summary>
public class MasterBossDetailDatainfo
{
	public int m_id;
	public string m_model;
	public string m_motion;
	public string m_info;

	public MasterBossDetailDatainfo(MasterBossDetailDataBase data)
	{
		m_id = data.m_id;
		m_model = data.m_model;
		m_motion = data.m_motion;
		m_info = data.m_info;
	}
}

public static class MasterBossDetailData
{
	/// <summary>
	/// Set by BattleDownload before the battle starts.
	/// </summary>
	public static MasterBossDetailDatainfo[] BossDetailDataInfo { get; set; }

	/// <summary>
	/// The record of the model id, or null.
	/// </summary>
	public static MasterBossDetailDatainfo Find(int id)
	{
		if (BossDetailDataInfo == null) {
			return null;
		}
		foreach (MasterBossDetailDatainfo info in BossDetailDataInfo) {
			if (info.m_id == id) {
				return info;
			}
		}
		return null;
	}
}
