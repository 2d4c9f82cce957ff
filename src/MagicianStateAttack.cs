/*
 * Drives a rod wielder's attack through the character's shared attack state. eNONE picks the
 * nearest enemy in range and starts the motion. eATTACKING adds frame time until CAST_TIME has
 * passed, spawns a magic bullet, then returns to eNONE. eWAIT only resets to eNONE. The chosen
 * target is kept in m_target between calls.
 */
using UnityEngine;

/// <summary>
/// 通常攻撃 (rod): casts at the nearest enemy within MAGIC_RANGE, a magic bullet leaving 0.4 seconds
/// after the motion starts. With no enemy in reach it walks back to its last ground, or idles there.
/// </summary>
public class MagicianStateAttack : BattleStateBase
{
	private const float MAGIC_RANGE = 4.0f;
	private const float CAST_TIME = 0.4f;

	private BattleEnemy m_target;

	public override void Execute()
	{
		switch (m_chara.m_attackState) {
		case BattleCharacter.EAttackState.eNONE:
			if (m_chara.m_bAttackWait) {
				break;
			}
			// With no enemy in reach, the character walks back to its last ground, or idles if it
			// already stands there.
			m_target = m_chara.SearchNearestEnemy(MAGIC_RANGE);
			if (m_target == null) {
				if (m_chara.m_onGroundId != m_chara.m_lastGroundId) {
					m_chara.SetMoveToGround(m_battleMain.m_ground[m_chara.m_lastGroundId]);
				} else {
					m_chara.SetState(BattleCharacter.EState.eIDLE);
				}
				break;
			}
			m_chara.SetMotion(CharaModel.ECharaMotion.eATTACK_0, true);
			m_chara.m_attackDamageSpan = CAST_TIME;
			m_chara.m_attackDamageFrame = 0.0f;
			m_chara.m_attackFrame = 0.0f;
			m_chara.m_bAttackWait = true;
			m_chara.m_attackState = BattleCharacter.EAttackState.eATTACKING;
			m_chara.SetDirection(m_target.gameObject);
			break;
		case BattleCharacter.EAttackState.eATTACKING:
			m_chara.m_attackDamageFrame += Time.deltaTime;
			if (m_chara.m_attackDamageFrame < m_chara.m_attackDamageSpan) {
				break;
			}
			// The target may have died or been destroyed during the cast. Then no bullet spawns,
			// but the state still resets to eNONE.
			if (m_target && !m_target.IsDead()) {
				GameObject obj = (GameObject)Instantiate(Resources.Load("Battle/MagicBullet"));
				obj.transform.position = new Vector3(transform.position.x, transform.position.y + 0.25f, transform.position.z);
				obj.GetComponent<BattleMagicBullet>().Init(m_chara, m_target);
			}
			m_target = null;
			m_chara.m_attackDamageFrame = 0.0f;
			m_chara.m_attackState = BattleCharacter.EAttackState.eNONE;
			break;
		case BattleCharacter.EAttackState.eWAIT:
			m_chara.m_attackState = BattleCharacter.EAttackState.eNONE;
			break;
		}
	}
}
