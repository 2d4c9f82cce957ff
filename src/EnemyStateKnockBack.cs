using UnityEngine;

/// <summary>
/// 敵のノックバック: thrown back to the knock-back position (another enemy in the way stops it);
/// a direct attack leaves it stunned afterwards, otherwise it idles.
/// </summary>
public class EnemyStateKnockBack : BattleEnemyStateBase
{
	private const float PUSH_SPEED = 4.0f;
	private const float MAX_TIME = 1.0f;

	public override void Execute()
	{
		m_enemy.m_damageWait += Time.deltaTime;
		bool arrived = !m_enemy.m_bKnockBack || MoveTo(m_enemy.m_knockBackPos, PUSH_SPEED);
		if (!arrived && m_enemy.m_damageWait < MAX_TIME) {
			return;
		}
		m_enemy.m_damageWait = 0.0f;
		m_enemy.m_bKnockBack = false;
		m_enemy.m_bCancelKnockBack = false;
		m_enemy.CheckOnGround();
		if (m_enemy.m_stanWait > 0.0f) {
			m_enemy.SetStan();
		} else {
			m_enemy.SetMotion(EnemyModel.ECharaMotion.eSTAY);
			m_enemy.SetState(BattleCharacter.EState.eIDLE);
		}
	}
}
