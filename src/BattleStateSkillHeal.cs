/// <summary>
/// 必殺技 (heal): the special's sequence, healing every living party member by 40 % of the
/// character's attack (raised by the leader's staff bonus and a well-matched weapon) times the
/// special's rate; a revival heal also brings back the members that are down.
/// </summary>
public class BattleStateSkillHeal : BattleStateSkillAttack
{
	public bool m_revival = false;

	protected override void Act()
	{
		int heal = (int)(m_chara.m_attackPower * 0.40f * m_battleMain.m_leaderStuffHealUp * m_chara.GetGoodEquipRate() * GetSkillRate());
		foreach (BattlePlayer player in m_battleMain.m_playerArray) {
			if (!player) {
				continue;
			}
			if (player.IsDead()) {
				if (m_revival) {
					player.SetRevival(heal);
				}
			} else {
				player.SetHealHp(heal);
			}
		}
	}
}
