/// <summary>
/// 敵の移動: walks to the target ground and stands on it; an enemy that reaches the last column
/// during the battle loses it.
/// </summary>
public class EnemyStateMove : BattleEnemyStateBase
{
	public override void Execute()
	{
		if (MoveTo(m_enemy.m_target, m_enemy.m_moveSpeed)) {
			Arrive();
		}
		CheckLose();
	}
}
