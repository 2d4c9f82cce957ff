using UnityEngine;

/// <summary>
/// 通常攻撃 (melee weapons): against the enemy it touches, once its attack span has passed it
/// swings (the weapon's damage frame after the motion starts) and hits; HitNum hits a swing, at
/// damage frames A and B of the weapon. It goes idle when the enemy is gone.
/// </summary>
public class BattleStateAttack : BattleStateBase
{
	protected virtual int HitNum { get { return 1; } }

	private int m_hit;

	public override void Execute()
	{
		BattleCharacter target = m_chara.m_targetEnemy;
		BattleEnemy enemy = target as BattleEnemy;
		if (!target || (enemy && enemy.IsDead())) {
			m_chara.m_targetEnemy = null;
			m_chara.m_attackState = BattleCharacter.EAttackState.eNONE;
			m_chara.SetMotion(CharaModel.ECharaMotion.eSTAY);
			m_chara.SetState(BattleCharacter.EState.eIDLE);
			return;
		}

		BattlePlayer.SWeaponInfo weapon = BattlePlayer.scWeaponInfo[(int)m_chara.GetWeaponType()];
		switch (m_chara.m_attackState) {
		case BattleCharacter.EAttackState.eNONE:
			if (m_chara.m_bAttackWait) {
				break;
			}
			m_chara.SetMotion(CharaModel.ECharaMotion.eATTACK_0, true);
			m_chara.m_attackDamageSpan = weapon.damageFrameA;
			m_chara.m_attackDamageFrame = 0.0f;
			m_chara.m_attackFrame = 0.0f;
			m_chara.m_bAttackWait = true;
			m_chara.m_attackState = BattleCharacter.EAttackState.eATTACKING;
			m_chara.SetDirectionToEnemy();
			m_hit = 0;
			break;
		case BattleCharacter.EAttackState.eATTACKING:
			m_chara.m_attackDamageFrame += Time.deltaTime;
			if (m_chara.m_attackDamageFrame < m_chara.m_attackDamageSpan) {
				break;
			}
			Hit(target, weapon);
			m_hit++;
			if (m_hit < HitNum) {
				m_chara.m_attackDamageSpan = weapon.damageFrameB;
				break;
			}
			m_chara.m_attackDamageFrame = 0.0f;
			m_chara.m_attackState = BattleCharacter.EAttackState.eNONE;
			break;
		case BattleCharacter.EAttackState.eWAIT:
			m_chara.m_attackState = BattleCharacter.EAttackState.eNONE;
			break;
		}
	}

	// 1回の攻撃
	protected virtual void Hit(BattleCharacter target, BattlePlayer.SWeaponInfo weapon)
	{
		BattleCharacter.SDamageInfo info = new BattleCharacter.SDamageInfo();
		m_chara.SetBaseDamageInfo(info, target, false, true);
		info.effectType = weapon.effectType;
		info.hitSe = weapon.hitSe_N;
		m_chara.SendDamage(target, info);
	}
}
