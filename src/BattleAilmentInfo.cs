/// <summary>
/// 状態異常とその強さ (付与する側は付与率、受ける側は耐性)
/// </summary>
public class BattleAilmentInfo
{
	public EStatusAilment m_ailment;
	public int m_power;
}
