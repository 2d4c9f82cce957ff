using UnityEngine;

/// <summary>
/// スタン: the character can do nothing until its stun time runs out, then idles again.
/// </summary>
public class BattleStateStan : BattleStateBase
{
	public override void Execute()
	{
		m_chara.m_stanWait -= Time.deltaTime;
		if (m_chara.m_stanWait <= 0.0f) {
			m_chara.m_stanWait = 0.0f;
			m_chara.DeleteStanEffect();
			m_chara.SetMotion(CharaModel.ECharaMotion.eSTAY);
			m_chara.SetState(BattleCharacter.EState.eIDLE);
		}
	}
}
