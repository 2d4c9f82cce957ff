/// <summary>
/// 属性とその強さ (攻撃属性・防御属性の1つ)
/// </summary>
public class BattleElementInfo
{
	public EElement m_element;
	public int m_power;
}
