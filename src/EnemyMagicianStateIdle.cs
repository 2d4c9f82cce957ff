/// <summary>
/// Each frame, attacks a player within 3 units after facing right; otherwise moves to its assigned
/// area, or toward the end line if it has none.
/// </summary>
public class EnemyMagicianStateIdle : BattleEnemyStateBase
{
	public override void Execute()
	{
		BattlePlayer battlePlayer = SearchNearestEnemy(3f);
		if (battlePlayer != null)
		{
			m_enemy.SetDirection(BattleCharacter.EDir.eRIGHT);
			m_enemy.SetState(BattleCharacter.EState.eATTACK);
			return;
		}
		if (!m_enemy.IsAssign())
		{
			m_enemy.SetMoveToEndline();
			return;
		}
		m_enemy.SetMoveToAssignArea();
	}
}
