/// <summary>
/// 敵の待機・前進開始: an enemy heads for the last column of its row (reaching it loses the battle),
/// or for its own column when it has a placement; a player it touches on the way stops it to
/// attack (BattleEnemy's trigger).
/// </summary>
public class EnemyStateIdle : BattleEnemyStateBase
{
	public override void Execute()
	{
		if (m_enemy.IsAssign()) {
			m_enemy.SetMoveToAssignArea();
		} else if (m_enemy.CheckEndZone()) {
			CheckLose();
		} else {
			m_enemy.SetMoveToEndline();
		}
	}
}
