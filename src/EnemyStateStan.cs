using UnityEngine;

/// <summary>
/// 敵のスタン: does nothing until its stun time runs out (a party member may hit it directly
/// meanwhile), then idles.
/// </summary>
public class EnemyStateStan : BattleEnemyStateBase
{
	public override void Execute()
	{
		m_enemy.m_stanWait -= Time.deltaTime;
		if (m_enemy.m_stanWait <= 0.0f) {
			m_enemy.m_stanWait = 0.0f;
			m_enemy.DeleteStanEffect();
			m_enemy.SetMotion(EnemyModel.ECharaMotion.eSTAY);
			m_enemy.SetState(BattleCharacter.EState.eIDLE);
		}
	}
}
