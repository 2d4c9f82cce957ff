using UnityEngine;

/// <summary>
/// ノックバック (an enemy's body blow): thrown back to the knock-back position, then idle again
/// after KNOCKBACK_TIME seconds.
/// </summary>
public class BattleStateKnockBack : BattleStateBase
{
	private const float KNOCKBACK_TIME = 0.8f;
	private const float PUSH_SPEED = 3.0f;

	public override void Execute()
	{
		m_chara.m_damageWait += Time.deltaTime;
		MoveTo(m_chara.m_knockBackPos, PUSH_SPEED);
		if (m_chara.m_damageWait >= KNOCKBACK_TIME) {
			m_chara.m_damageWait = 0.0f;
			m_chara.CheckOnGround();
			m_chara.SetMotion(CharaModel.ECharaMotion.eSTAY);
			m_chara.SetState(BattleCharacter.EState.eIDLE);
		}
	}
}
