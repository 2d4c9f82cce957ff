using UnityEngine;

/// <summary>
/// 待機 (staff): as the melee idle, and once its attack span has passed it heals when an ally
/// within the staff's heal range is hurt.
/// </summary>
public class HealerStateIdle : BattleStateIdle
{
	public override void Execute()
	{
		HealerStateAttack heal = GetComponent<HealerStateAttack>();
		if (!m_chara.IsAI() && !m_chara.m_bAttackWait && heal && heal.FindHealTarget() != null) {
			m_chara.m_targetEnemy = null;
			m_chara.SetState(BattleCharacter.EState.eATTACK);
			return;
		}
		base.Execute();
	}
}
