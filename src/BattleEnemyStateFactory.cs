/// <summary>
/// Adds every state to an enemy: the common ones, and the idle, move and attack of its kind
/// (magic attackers cast from a distance; lance users thrust with a reach).
/// </summary>
public class BattleEnemyStateFactory
{
	/// <summary>
	/// Each state is a separate component added to the enemy's GameObject; the common reaction
	/// states are set up first for every enemy, then exactly one of the branches below adds idle,
	/// move and attack.
	/// </summary>
	public static void SetupEnemyState(BattleEnemy enemy)
	{
		enemy.SetupBattleState(BattleCharacter.EState.eJUMPIN, enemy.gameObject.AddComponent<EnemyStateJumpIn>());
		enemy.SetupBattleState(BattleCharacter.EState.eDAMAGE, enemy.gameObject.AddComponent<EnemyStateDamage>());
		enemy.SetupBattleState(BattleCharacter.EState.eKNOCK_BACK, enemy.gameObject.AddComponent<EnemyStateKnockBack>());
		enemy.SetupBattleState(BattleCharacter.EState.eSTAN, enemy.gameObject.AddComponent<EnemyStateStan>());
		enemy.SetupBattleState(BattleCharacter.EState.eDEAD, enemy.gameObject.AddComponent<EnemyStateDead>());

		if (enemy.m_param.m_atkType == EAttackType.eMAGIC) {
			EnemyMagicianStateIdle idle = enemy.gameObject.AddComponent<EnemyMagicianStateIdle>();
			// One idle component is registered under both eSTART and eIDLE, so the start state
			// runs the same idle logic.
			enemy.SetupBattleState(BattleCharacter.EState.eSTART, idle);
			enemy.SetupBattleState(BattleCharacter.EState.eIDLE, idle);
			enemy.SetupBattleState(BattleCharacter.EState.eMOVE, enemy.gameObject.AddComponent<EnemyMagicianStateMove>());
			enemy.SetupBattleState(BattleCharacter.EState.eATTACK, enemy.gameObject.AddComponent<EnemyMagicianStateAttack>());
			// Returning here keeps magic attackers away from the weapon check below, so their
			// weapon type never changes their attack.
			return;
		}

		EnemyStateIdle normalIdle = enemy.gameObject.AddComponent<EnemyStateIdle>();
		enemy.SetupBattleState(BattleCharacter.EState.eSTART, normalIdle);
		enemy.SetupBattleState(BattleCharacter.EState.eIDLE, normalIdle);
		enemy.SetupBattleState(BattleCharacter.EState.eMOVE, enemy.gameObject.AddComponent<EnemyStateMove>());
		// Only eRANCE selects the lancer attack; every other weapon gets the generic
		// EnemyStateAttack.
		if (enemy.m_param.m_weapon == EEquipmentType.eRANCE) {
			enemy.SetupBattleState(BattleCharacter.EState.eATTACK, enemy.gameObject.AddComponent<EnemyLancerStateAttack>());
		} else {
			enemy.SetupBattleState(BattleCharacter.EState.eATTACK, enemy.gameObject.AddComponent<EnemyStateAttack>());
		}
	}
}
