using UnityEngine;

/// <summary>
/// 敵の被ダメージ: flinches where it was hit for DAMAGE_TIME seconds, then idles.
/// </summary>
public class EnemyStateDamage : BattleEnemyStateBase
{
	private const float DAMAGE_TIME = 0.5f;

	public override void Execute()
	{
		m_enemy.m_damageWait += Time.deltaTime;
		MoveTo(m_enemy.m_knockBackPos, 2.0f);
		if (m_enemy.m_damageWait >= DAMAGE_TIME) {
			m_enemy.m_damageWait = 0.0f;
			m_enemy.CheckOnGround();
			m_enemy.SetMotion(EnemyModel.ECharaMotion.eSTAY);
			m_enemy.SetState(BattleCharacter.EState.eIDLE);
		}
	}
}
