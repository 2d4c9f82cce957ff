/// <summary>
/// 敵の飛び込み (entering the field): jumps to its first ground, shows its life gauge, then
/// advances.
/// </summary>
public class EnemyStateJumpIn : BattleEnemyStateBase
{
	private const float JUMP_SPEED = 3.0f;

	public override void Execute()
	{
		if (!MoveTo(m_enemy.m_target, JUMP_SPEED)) {
			return;
		}
		if (m_enemy.m_lifeGauge) {
			m_enemy.m_lifeGauge.gameObject.SetActive(true);
		}
		Arrive();
	}
}
