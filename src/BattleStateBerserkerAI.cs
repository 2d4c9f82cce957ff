using UnityEngine;

/// <summary>
/// AI (berserker, melee weapons), as its ranged version: it heals only at or below 10 % HP, and
/// otherwise goes for the nearest enemy within 3 units, hitting a stunned one directly; every
/// decision is followed by a one second wait.
/// </summary>
public class BattleStateBerserkerAI : BattleStateBase
{
	private BattleEnemy m_aiTargetEnemy = null;
	private float m_aiWait = 0.0f;

	private float m_attackSetRange = 3.0f;
	private float m_healHpRate = 0.1f;

	public override void Execute()
	{
		switch (m_chara.m_aiState) {
		case BattlePlayer.EAIState.eINIT:
			m_chara.m_aiState = BattlePlayer.EAIState.eEXEC;
			break;
		case BattlePlayer.EAIState.eWAIT:
			if (m_aiWait >= 0.0f) {
				m_aiWait -= Time.deltaTime;
			} else {
				m_chara.m_aiState = BattlePlayer.EAIState.eEXEC;
				m_aiWait = 1.0f;
			}
			break;
		case BattlePlayer.EAIState.eEXEC:
			if (m_battleMain.HealItem > 0 && m_chara.GetHpRate() <= m_healHpRate) {
				m_chara.UseHealItem();
				m_chara.m_aiState = BattlePlayer.EAIState.eWAIT;
				break;
			}
			if (m_aiTargetEnemy == null) {
				BattleEnemy obj = m_chara.SearchNearestEnemy(m_attackSetRange);
				if (obj && !obj.IsDead()) {
					m_aiTargetEnemy = obj;
					m_chara.SetMoveToEnemy(obj);
					m_chara.m_aiState = BattlePlayer.EAIState.eWAIT;
				}
			} else if (m_aiTargetEnemy.IsDead() || !m_aiTargetEnemy.IsSearchEnable()) {
				m_chara.SetState(BattleCharacter.EState.eIDLE);
				m_aiTargetEnemy = null;
			} else {
				if (m_aiTargetEnemy.IsStan()) {
					m_chara.SetDirectAttack(m_aiTargetEnemy);
				} else {
					m_chara.SetMoveToEnemy(m_aiTargetEnemy);
				}
				m_chara.m_aiState = BattlePlayer.EAIState.eWAIT;
			}
			break;
		}
	}
}
