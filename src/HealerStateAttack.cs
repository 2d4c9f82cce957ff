using UnityEngine;

/// <summary>
/// 通常攻撃 (staff): once its attack span has passed, a swing heals every living, hurt ally within
/// m_healRange (this one too) by 40 % of its attack power, raised by the leader's staff bonus and a
/// well-matched weapon, as the heal flicks count it. With nobody to heal it strikes the enemy it
/// touches like a melee weapon, and idles when there is neither.
/// </summary>
public class HealerStateAttack : BattleStateBase
{
	public float m_healRange = 2.0f;

	public override void Execute()
	{
		BattlePlayer.SWeaponInfo weapon = BattlePlayer.scWeaponInfo[(int)m_chara.GetWeaponType()];
		BattleEnemy enemy = m_chara.m_targetEnemy as BattleEnemy;
		if (enemy && enemy.IsDead()) {
			m_chara.m_targetEnemy = null;
			enemy = null;
		}

		switch (m_chara.m_attackState) {
		case BattleCharacter.EAttackState.eNONE:
			if (FindHealTarget() == null && enemy == null) {
				m_chara.SetMotion(CharaModel.ECharaMotion.eSTAY);
				m_chara.SetState(BattleCharacter.EState.eIDLE);
				break;
			}
			if (m_chara.m_bAttackWait) {
				break;
			}
			m_chara.SetMotion(CharaModel.ECharaMotion.eATTACK_0, true);
			m_chara.m_attackDamageSpan = weapon.damageFrameA;
			m_chara.m_attackDamageFrame = 0.0f;
			m_chara.m_attackFrame = 0.0f;
			m_chara.m_bAttackWait = true;
			m_chara.m_attackState = BattleCharacter.EAttackState.eATTACKING;
			break;
		case BattleCharacter.EAttackState.eATTACKING:
			m_chara.m_attackDamageFrame += Time.deltaTime;
			if (m_chara.m_attackDamageFrame < m_chara.m_attackDamageSpan) {
				break;
			}
			if (FindHealTarget() != null) {
				Heal(weapon);
			} else if (enemy) {
				BattleCharacter.SDamageInfo info = new BattleCharacter.SDamageInfo();
				m_chara.SetBaseDamageInfo(info, enemy, false, true);
				info.effectType = weapon.effectType;
				m_chara.SendDamage(enemy, info);
			}
			m_chara.m_attackDamageFrame = 0.0f;
			m_chara.m_attackState = BattleCharacter.EAttackState.eNONE;
			break;
		case BattleCharacter.EAttackState.eWAIT:
			m_chara.m_attackState = BattleCharacter.EAttackState.eNONE;
			break;
		}
	}

	private void Heal(BattlePlayer.SWeaponInfo weapon)
	{
		int heal = (int)(m_chara.m_attackPower * 0.40f * m_battleMain.m_leaderStuffHealUp * m_chara.GetGoodEquipRate());
		foreach (BattlePlayer player in m_battleMain.m_playerArray) {
			if (IsHealTarget(player)) {
				player.SetHealHp(heal);
			}
		}
		Sound_Manager.SE.PlaySE(weapon.hitSe_N);
	}

	// 回復する味方 (null when nobody in range is hurt)
	public BattlePlayer FindHealTarget()
	{
		foreach (BattlePlayer player in m_battleMain.m_playerArray) {
			if (IsHealTarget(player)) {
				return player;
			}
		}
		return null;
	}

	private bool IsHealTarget(BattlePlayer player)
	{
		return player && !player.IsDead() && !player.IsHpMax()
			&& Vector3.Distance(transform.position, player.transform.position) <= m_healRange;
	}
}
