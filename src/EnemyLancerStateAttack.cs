/// <summary>
/// Runs one frame of a lance enemy's attack as a three-phase cycle on the enemy's shared
/// m_attackState. In eNONE it walks toward its target until the target is within 1.5 units, then
/// starts the attack motion. In eATTACKING it counts time up to the lance's damage frame, then
/// spawns a hit collider in front of itself. In eWAIT it pauses 0.25 s and then goes back to eNONE.
/// With no target it falls back to idle, and a new swing starts only while m_bAttackWait is false,
/// a flag this class sets but never clears.
/// </summary>
public class EnemyLancerStateAttack : BattleEnemyStateBase
{
	/// <summary>
	/// Seconds left in the eWAIT pause after a swing; the ATTACKING branch sets it to 0.25.
	/// </summary>
	private float m_wait;
	public override void Execute()
		{
		switch (m_enemy.m_attackState)
		{
		case BattleCharacter.EAttackState.eNONE:
			// The range is rewritten on every eNONE frame, so any other value set on the enemy
			// does not last into this check.
			m_enemy.m_attackRange = 1.5f;
			if (m_enemy.m_targetEnemy != null)
			{
				if (!m_enemy.m_bAttackWait)
				{
					UnityEngine.Vector3 position = m_enemy.m_targetEnemy.transform.position;
					float distance = UnityEngine.Vector3.Distance(base.transform.position, position);
					if (distance <= m_enemy.m_attackRange)
					{
						m_enemy.SetMotion(EnemyModel.ECharaMotion.eATTACK_0, true);
						// The delay before damage comes from the player weapon table's lance
						// entry, so this enemy's swing timing matches that weapon.
						m_enemy.m_attackDamageSpan = BattlePlayer.scWeaponInfo[(int)EEquipmentType.eRANCE].damageFrameA;
						m_enemy.m_attackDamageFrame = 0f;
						m_enemy.m_attackFrame = 0f;
						m_enemy.m_bAttackWait = true;
						m_enemy.m_attackState = BattleCharacter.EAttackState.eATTACKING;
						m_enemy.SetDirectionToEnemy();
						m_wait = 0f;
					}
					else
					{
						// The target is saved and written back around SetMoveToEnemy so the enemy
						// keeps the same target whatever that call does to the field.
						BattleCharacter targetEnemy = m_enemy.m_targetEnemy;
						m_enemy.SetMoveToEnemy(m_enemy.m_targetEnemy);
						m_enemy.m_targetEnemy = targetEnemy;
					}
				}
				else
				{
					m_enemy.SetMotion(EnemyModel.ECharaMotion.eSTAY, false);
				}
			}
			else
			{
				m_enemy.SetState(BattleCharacter.EState.eIDLE, false);
				m_enemy.CheckOnGround();
			}
			break;
		case BattleCharacter.EAttackState.eWAIT:
			// The pause counts down while it is non-negative. Example: 0.25 with a 0.016 s frame
			// goes below zero after 16 frames, and the next frame resets it and returns to eNONE.
			if (m_wait >= 0f)
			{
				m_wait -= UnityEngine.Time.deltaTime;
			}
			else
			{
				m_wait = 0f;
				m_enemy.m_attackState = BattleCharacter.EAttackState.eNONE;
			}
			break;
		case BattleCharacter.EAttackState.eATTACKING:
			if (m_enemy.m_attackDamageFrame < m_enemy.m_attackDamageSpan)
			{
				m_enemy.m_attackDamageFrame += UnityEngine.Time.deltaTime;
			}
			else
			{
				if (m_enemy.m_targetEnemy != null)
				{
					BattleCharacter.SDamageInfo sDamageInfo = new BattleCharacter.SDamageInfo();
					sDamageInfo.type = BattleCharacter.EDamageType.ePLAYER;
					// Damage is attack power times the battle's rate, truncated toward zero.
					// Example: 10 × 1.25 = 12.5 becomes 12.
					sDamageInfo.damage = (int)((float)m_enemy.m_attackPower * m_battleMain.WhaleAtkAddRate);
					MasterWeaponDetailinfo masterWeaponDetailinfo = MasterWeaponDetailData.Find((int)EEquipmentType.eRANCE);
					sDamageInfo.stan = masterWeaponDetailinfo.m_stan;
					sDamageInfo.effectType = BattlePlayer.scWeaponInfo[(int)EEquipmentType.eRANCE].effectType;
					UnityEngine.GameObject gameObject = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Battle/EnemyAtkCol_Rance_000")) as UnityEngine.GameObject;
					EnemyLancerAtkCol component = gameObject.GetComponent<EnemyLancerAtkCol>();
					component.SetCharaInfo(m_enemy);
					component.SetDamageInfo(sDamageInfo);
					UnityEngine.Vector3 hitPosition = base.gameObject.transform.position;
					// The collider goes 0.75 units ahead in the facing direction and 0.5 units up,
					// so a left-facing enemy at x = 2 hits at x = 1.25.
					if (m_enemy.GetDirection() == BattleCharacter.EDir.eLEFT)
					{
						hitPosition.x -= 0.75f;
					}
					else
					{
						hitPosition.x += 0.75f;
					}
					hitPosition.y += 0.5f;
					gameObject.transform.position = hitPosition;
				}
				// These resets run even when the target is gone, so the cycle still moves to eWAIT
				// without spawning a collider.
				m_enemy.m_attackDamageFrame = 0f;
				m_enemy.m_attackState = BattleCharacter.EAttackState.eWAIT;
				m_wait = 0.25f;
			}
			break;
		}
	}
}
