/// <summary>
/// 突撃攻撃 (on a stunned enemy): leaps to the enemy at the speed SetDirectAttack worked out, hits
/// it once with the weapon's direct rate (and the leader's direct bonus), knocking it back while it
/// stays stunned, then goes back to its last ground.
/// </summary>
public class BattleStateDirectAttack : BattleStateBase
{
	public override void Execute()
	{
		if (!MoveTo(m_chara.m_target, m_chara.m_directAttackSpeed)) {
			return;
		}

		BattleCharacter enemy = m_chara.m_targetEnemy;
		if (enemy) {
			BattleCharacter.SDamageInfo info = new BattleCharacter.SDamageInfo();
			m_chara.SetBaseDamageInfo(info, enemy, true, true);
			info.damage = (int)(info.damage * m_battleMain.m_leaderDirectRateUp);
			info.knockBack = true;
			info.effectType = BattlePlayer.scWeaponInfo[(int)m_chara.GetWeaponType()].effectType;
			m_chara.SendDamage(enemy, info);
		}
		m_chara.m_targetEnemy = null;
		m_chara.m_bAttackWait = true;
		m_chara.m_attackFrame = 0.0f;
		m_chara.SetMoveToGround(m_battleMain.m_ground[m_chara.m_lastGroundId]);
	}
}
