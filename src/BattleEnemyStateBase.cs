using UnityEngine;

/// <summary>
/// 敵キャラの状態の基底: one component per state on the enemy (BattleEnemyStateFactory adds them);
/// BattleEnemy runs the current state's Execute every frame.
/// </summary>
public class BattleEnemyStateBase : MonoBehaviour
{
	protected BattleEnemy m_enemy;
	protected BattleMain m_battleMain;

	public virtual void Init(BattleEnemy enemy)
	{
		m_enemy = enemy;
		m_battleMain = enemy.m_battleMain;
		if (m_battleMain == null) {
			m_battleMain = FindObjectOfType<BattleMain>();
		}
	}

	public virtual void Execute()
	{
	}

	/// <summary>
	/// 一番近い味方: the nearest living party member within dist, or null.
	/// </summary>
	protected BattlePlayer SearchNearestEnemy(float dist)
	{
		BattlePlayer nearest = null;
		foreach (BattlePlayer player in m_battleMain.m_playerArray) {
			if (!player || player.IsDead()) {
				continue;
			}
			float d = Vector3.Distance(transform.position, player.transform.position);
			if (d <= dist) {
				dist = d;
				nearest = player;
			}
		}
		return nearest;
	}

	// 移動: true once at the target
	protected bool MoveTo(Vector3 target, float speed)
	{
		transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
		return Vector3.Distance(transform.position, target) < 0.01f;
	}

	// 到着: the enemy takes the ground it was sent to and stands
	protected void Arrive()
	{
		transform.position = m_enemy.m_target;
		m_enemy.m_moveToChara = false;
		if (m_enemy.m_targetGround != null) {
			m_enemy.m_targetGround.SetOnChara(m_enemy);
			m_enemy.m_onGround = m_enemy.m_targetGround;
			m_enemy.m_onGroundId = m_enemy.m_targetGround.GetGroundId();
			m_enemy.m_targetGround = null;
		}
		m_enemy.m_enemyModel.SetMotion(EnemyModel.ECharaMotion.eSTAY, false);
		m_enemy.SetState(BattleCharacter.EState.eIDLE);
	}

	// 敵が端まで来たら負け
	protected void CheckLose()
	{
		if (m_enemy.CheckEndZone() && m_battleMain.m_state == BattleMain.EState.eMAIN) {
			m_battleMain.SetState(BattleMain.EState.eLOSE);
		}
	}
}
