/// <summary>
/// 敵の見た目と動き (battle/master/enemy_visual.dat) as stored.
/// </summary>
public class MasterEnemyDetailDataBase
{
	public System.Int32 m_id;	// モデルID (Master.EnemyInfo.model)
	public System.String m_model;	// モデル ("model/enemy/" + name)
	public System.String m_motion;	// モーション ("motion/chara/" + name + "_" + motion)
	public System.Int32 m_type;	// EEnemyType
	public System.Double m_moveSpeed;	// 移動速度
	public System.Double m_size;	// 大きさ
	public System.Double m_attackRange;	// 射程
	public System.Double m_attackSpan;	// 攻撃間隔 (秒)
	public System.Double m_attackDamageTime;	// 攻撃からダメージまで (秒)
}

/// <summary>
/// 敵の見た目と動き: model, motions, size and the movement and attack timing of an enemy model.
/// </summary>
public class MasterEnemyDetailDatainfo
{
	public int m_id;
	public string m_model;
	public string m_motion;
	public int m_type;
	public float m_moveSpeed;
	public float m_size;
	public float m_attackRange;
	public float m_attackSpan;
	public float m_attackDamageTime;

	public MasterEnemyDetailDatainfo(MasterEnemyDetailDataBase data)
	{
		m_id = data.m_id;
		m_model = data.m_model;
		m_motion = data.m_motion;
		m_type = data.m_type;
		m_moveSpeed = (float)data.m_moveSpeed;
		m_size = (float)data.m_size;
		m_attackRange = (float)data.m_attackRange;
		m_attackSpan = (float)data.m_attackSpan;
		m_attackDamageTime = (float)data.m_attackDamageTime;
	}
}

public static class MasterEnemyDetailData
{
	/// <summary>
	/// Set by BattleDownload before the battle starts.
	/// </summary>
	public static MasterEnemyDetailDatainfo[] EnemyDetailDataInfo { get; set; }

	/// <summary>
	/// The record of the model id, or null.
	/// </summary>
	public static MasterEnemyDetailDatainfo Find(int id)
	{
		if (EnemyDetailDataInfo == null) {
			return null;
		}
		foreach (MasterEnemyDetailDatainfo info in EnemyDetailDataInfo) {
			if (info.m_id == id) {
				return info;
			}
		}
		return null;
	}
}
