using UnityEngine;

/// <summary>
/// 被ダメージ: pushed back to the knock-back position while the damage motion plays, then idle
/// again after DAMAGE_TIME seconds.
/// </summary>
public class BattleStateDamage : BattleStateBase
{
	private const float DAMAGE_TIME = 0.5f;
	private const float PUSH_SPEED = 2.0f;

	public override void Execute()
	{
		m_chara.m_damageWait += Time.deltaTime;
		MoveTo(m_chara.m_knockBackPos, PUSH_SPEED);
		if (m_chara.m_damageWait >= DAMAGE_TIME) {
			m_chara.m_damageWait = 0.0f;
			m_chara.SetMotion(CharaModel.ECharaMotion.eSTAY);
			m_chara.SetState(BattleCharacter.EState.eIDLE);
		}
	}
}
