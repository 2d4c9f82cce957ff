/// <summary>
/// Moves a caster enemy toward m_enemy.m_target each frame and switches to attack as soon as a
/// player is within 3 units. When it arrives or switches to attack, any pending target ground takes
/// the enemy on and becomes its current ground. Reaching the end zone while the battle is in its
/// main state makes the battle lost.
/// </summary>
public class EnemyMagicianStateMove : BattleEnemyStateBase
{
	public override void Execute()
	{
		BattlePlayer battlePlayer = SearchNearestEnemy(3f);
		if (battlePlayer != null)
		{
			m_enemy.SetState(BattleCharacter.EState.eATTACK);
			if (m_enemy.m_targetGround != null)
			{
				m_enemy.m_targetGround.SetOnChara(m_enemy);
				m_enemy.m_onGround = m_enemy.m_targetGround;
				m_enemy.m_targetGround = null;
			}
			return;
		}
		//移動処理
		base.transform.position = UnityEngine.Vector3.MoveTowards(base.transform.position, m_enemy.m_target, m_enemy.m_moveSpeed * UnityEngine.Time.deltaTime);

		//目標位置に到達したら
		if (UnityEngine.Vector3.Distance(base.transform.position, m_enemy.m_target) < 0.01f)
		{
			// Snapping to the target removes the leftover gap of under 0.01 units.
			base.transform.position = m_enemy.m_target;
			m_enemy.m_enemyModel.SetMotion(EnemyModel.ECharaMotion.eSTAY, false);
			m_enemy.SetState(BattleCharacter.EState.eIDLE, false);
			m_enemy.m_moveToChara = false;
			if (m_enemy.m_targetGround != null)
			{
				m_enemy.m_targetGround.SetOnChara(m_enemy);
				m_enemy.m_onGround = m_enemy.m_targetGround;
				m_enemy.m_targetGround = null;
			}
		}
		// The end-zone check runs on every frame that reaches this point, including the frame of
		// arrival.
		if (m_enemy.CheckEndZone() && m_battleMain.m_state == BattleMain.EState.eMAIN)
		{
			m_battleMain.SetState(BattleMain.EState.eLOSE);
		}
	}
}
