/// <summary>
/// ウェーブに出る敵1体 (EnemySpawn builds one per forward slot of the wave master).
/// Wave and forward numbers are 1-based, as the treasure table counts them.
/// </summary>
public struct SWaveEnemy
{
	public int m_enemyId;
	public int m_lv;
	public int m_posId;				// 出現位置 (0-based)
	public float m_generateTime;	// 出現時間 (秒)
	public int m_waveNo;
	public int m_fwdNo;
	public EEnemyAssign m_assign;	// 配置
	public EDropGrade m_dropGrade;	// ドロップグレード
	public int m_dropProb;			// ドロップ発生確率
	public bool m_dead;				// 撃破済み
}
