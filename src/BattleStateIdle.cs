using UnityEngine;

/// <summary>
/// 待機 (melee weapons): an AI character hands over to its AI. Otherwise it waits facing the
/// enemies on its own zone (an enemy touching it starts the attack); away from its zone it walks
/// back to its last ground while the battle goes on.
/// </summary>
public class BattleStateIdle : BattleStateBase
{
	private const float CHECK_TIME = 0.5f;

	public override void Execute()
	{
		if (m_chara.IsAI()) {
			m_chara.SetState(BattleCharacter.EState.eAI_CONTROL);
			m_chara.m_idleTime = 0.0f;
			return;
		}

		m_chara.m_idleTime += Time.deltaTime;
		if (m_chara.m_idleTime < CHECK_TIME) {
			return;
		}
		m_chara.m_idleTime = 0.0f;

		if (m_chara.m_onGround && m_chara.m_onGround.GetGroundType() == BattleGround.EGroundType.ePLAYER_ZONE) {
			if (m_chara.GetDirection() != BattleCharacter.EDir.eLEFT) {
				m_chara.SetDirection(BattleCharacter.EDir.eLEFT);
			}
			return;
		}
		if (m_battleMain.m_state < BattleMain.EState.eWIN && m_chara.m_onGroundId != m_chara.m_lastGroundId) {
			m_chara.SetMoveToGround(m_battleMain.m_ground[m_chara.m_lastGroundId]);
		}
	}
}
