/// <summary>
/// Runs a caster enemy's ranged attack. In eNONE, unless m_bAttackWait is set, it looks for the
/// nearest player within 3 units, faces that player and starts the attack motion, or returns to
/// idle if there is none. In eATTACKING, after 0.4 s it fires an EnemyMagicBullet 0.25 units above
/// itself at the nearest player still in range and goes back to eNONE. eWAIT does nothing.
/// </summary>
public class EnemyMagicianStateAttack : BattleEnemyStateBase
{
	public override void Execute()
	{
		switch (m_enemy.m_attackState)
		{
		case BattleCharacter.EAttackState.eNONE:
		{
			if (m_enemy.m_bAttackWait)
			{
				break;
			}
			m_enemy.m_attackRange = 3f;
			BattlePlayer battlePlayer = SearchNearestEnemy(m_enemy.m_attackRange);
			if (battlePlayer != null)
			{
				m_enemy.SetMotion(EnemyModel.ECharaMotion.eATTACK_0, true);
				m_enemy.m_attackDamageSpan = 0.4f;
				m_enemy.m_attackDamageFrame = 0f;
				m_enemy.m_attackFrame = 0f;
				m_enemy.m_bAttackWait = true;
				m_enemy.m_attackState = BattleCharacter.EAttackState.eATTACKING;
				m_enemy.SetDirection(battlePlayer.gameObject);
			}
			else
			{
				m_enemy.SetState(BattleCharacter.EState.eIDLE, false);
			}
			break;
		}
		case BattleCharacter.EAttackState.eWAIT:
			break;
		case BattleCharacter.EAttackState.eATTACKING:
			if (m_enemy.m_attackDamageFrame < m_enemy.m_attackDamageSpan)
			{
				m_enemy.m_attackDamageFrame += UnityEngine.Time.deltaTime;
				break;
			}
			{
				// With no player in range at release time nothing is fired and the state stays
				// eATTACKING with the timer full, so the bullet goes on the first later frame a
				// player is in range.
				BattlePlayer target = SearchNearestEnemy(m_enemy.m_attackRange);
				if (target != null)
				{
					UnityEngine.GameObject bulletObject = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Battle/EnemyMagicBullet")) as UnityEngine.GameObject;
					EnemyMagicBullet bullet = bulletObject.GetComponent<EnemyMagicBullet>();
					bullet.transform.position = new UnityEngine.Vector3(base.transform.position.x, base.transform.position.y + 0.25f, base.transform.position.z);
					// The position is set before Init because Init aims from the bullet's current
					// position.
					bullet.Init(m_enemy, target);
					m_enemy.m_attackDamageFrame = 0f;
					m_enemy.m_attackState = BattleCharacter.EAttackState.eNONE;
				}
				break;
			}
		}
	}
}
