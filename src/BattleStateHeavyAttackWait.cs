using UnityEngine;

/// <summary>
/// フリック攻撃の後: waits for the flick motion to finish (at most MAX_WAIT seconds), then idle.
/// </summary>
public class BattleStateHeavyAttackWait : BattleStateBase
{
	private const float MIN_WAIT = 0.5f;
	private const float MAX_WAIT = 3.0f;

	public override void Execute()
	{
		m_chara.m_heavyAttackWait += Time.deltaTime;
		bool playing = m_chara.m_model && m_chara.m_model.IsLoad && m_chara.m_model.IsPlaying();
		if ((m_chara.m_heavyAttackWait >= MIN_WAIT && !playing) || m_chara.m_heavyAttackWait >= MAX_WAIT) {
			m_chara.m_heavyAttackWait = 0.0f;
			m_chara.SetMotion(CharaModel.ECharaMotion.eSTAY);
			m_chara.SetState(BattleCharacter.EState.eIDLE);
		}
	}
}
