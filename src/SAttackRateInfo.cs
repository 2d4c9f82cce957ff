/// <summary>
/// 攻撃倍率の幅 (BattleDefine.scAttackRateInfo, one row per level-up step).
/// </summary>
public struct SAttackRateInfo
{
	public float m_minRate;
	public float m_maxRate;

	public SAttackRateInfo(float minRate, float maxRate)
	{
		m_minRate = minRate;
		m_maxRate = maxRate;
	}
}
