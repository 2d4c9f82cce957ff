using UnityEngine;

/// <summary>
/// 敵の通常攻撃: against the party member it touches, once its attack span has passed it swings and
/// hits after its damage time (a weapon's damage frame, or the enemy master's), with its weapon's
/// hit effect and stun; then waits WAIT_TIME seconds. It goes idle when the target is gone.
/// </summary>
public class EnemyStateAttack : BattleEnemyStateBase
{
	private const float WAIT_TIME = 0.25f;
	private float m_wait;

	public override void Execute()
	{
		BattlePlayer target = m_enemy.m_targetEnemy as BattlePlayer;
		switch (m_enemy.m_attackState) {
		case BattleCharacter.EAttackState.eNONE:
			if (target == null || target.IsDead()) {
				m_enemy.SetMotion(EnemyModel.ECharaMotion.eSTAY);
				m_enemy.SetState(BattleCharacter.EState.eIDLE);
				break;
			}
			if (m_enemy.m_bAttackWait) {
				break;
			}
			m_enemy.SetMotion(EnemyModel.ECharaMotion.eATTACK_0, true);
			m_enemy.m_attackDamageSpan = GetDamageTime();
			m_enemy.m_attackDamageFrame = 0.0f;
			m_enemy.m_attackFrame = 0.0f;
			m_enemy.m_bAttackWait = true;
			m_enemy.m_attackState = BattleCharacter.EAttackState.eATTACKING;
			m_enemy.SetDirectionToEnemy();
			break;
		case BattleCharacter.EAttackState.eATTACKING:
			m_enemy.m_attackDamageFrame += Time.deltaTime;
			if (m_enemy.m_attackDamageFrame < m_enemy.m_attackDamageSpan) {
				break;
			}
			if (target != null && !target.IsDead()) {
				BattleCharacter.SDamageInfo info = new BattleCharacter.SDamageInfo();
				m_enemy.SetBaseDamageInfo(info);
				if (BattleEnemy.IsWeaponEquip(m_enemy.m_param.m_detailType) && m_enemy.m_param.m_weapon != EEquipmentType.eNONE) {
					BattlePlayer.SWeaponInfo weapon = BattlePlayer.scWeaponInfo[(int)m_enemy.m_param.m_weapon];
					info.effectType = weapon.effectType;
					info.hitSe = weapon.hitSe_N;
				} else {
					info.effectType = EHitEffectType.eSTRIKE;
				}
				MasterWeaponDetailinfo detail = MasterWeaponDetailData.Find((int)m_enemy.m_param.m_weapon);
				if (detail != null) {
					info.stan = detail.m_stan;
				}
				m_enemy.SendDamage(target, info);
			}
			m_enemy.m_attackDamageFrame = 0.0f;
			m_enemy.m_attackState = BattleCharacter.EAttackState.eWAIT;
			m_wait = WAIT_TIME;
			break;
		case BattleCharacter.EAttackState.eWAIT:
			m_wait -= Time.deltaTime;
			if (m_wait <= 0.0f) {
				m_enemy.m_attackState = BattleCharacter.EAttackState.eNONE;
			}
			break;
		}
	}

	private float GetDamageTime()
	{
		if (BattleEnemy.IsWeaponEquip(m_enemy.m_param.m_detailType) && m_enemy.m_param.m_weapon != EEquipmentType.eNONE) {
			return BattlePlayer.scWeaponInfo[(int)m_enemy.m_param.m_weapon].damageFrameA;
		}
		return m_enemy.m_param.m_attackDamageTime;
	}
}
