using UnityEngine;

/// <summary>
/// 味方キャラの状態の基底: one component per state on the character (BattlePlayerStateFactory adds
/// them); BattlePlayer runs the current state's Execute every frame.
/// </summary>
public class BattleStateBase : MonoBehaviour
{
	protected BattlePlayer m_chara;
	protected BattleMain m_battleMain;

	public virtual void Init(BattlePlayer chara)
	{
		m_chara = chara;
		m_battleMain = chara.m_battleMain;
		if (m_battleMain == null) {
			m_battleMain = FindObjectOfType<BattleMain>();
		}
	}

	public virtual void Execute()
	{
	}

	/// <summary>
	/// 同じ列の敵を探す: whether a living, searchable enemy stands in this character's row. With
	/// setTarget the nearest of them becomes the character's target.
	/// </summary>
	protected bool SearchLineEnemy(bool setTarget = false)
	{
		int row = m_chara.m_onGroundId / 8;
		BattleEnemy nearest = null;
		float nearestDist = float.MaxValue;
		foreach (BattleEnemy enemy in m_battleMain.m_enemyArray) {
			if (!enemy || enemy.IsDead() || !enemy.IsSearchEnable() || enemy.IsState(BattleCharacter.EState.eJUMPIN)) {
				continue;
			}
			if (enemy.m_onGroundId / 8 != row) {
				continue;
			}
			float dist = Vector3.Distance(transform.position, enemy.transform.position);
			if (dist < nearestDist) {
				nearestDist = dist;
				nearest = enemy;
			}
		}
		if (nearest != null && setTarget) {
			m_chara.m_targetEnemy = nearest;
		}
		return nearest != null;
	}

	/// <summary>
	/// 一番近い敵の列: the row (0 to 2) of the nearest searchable enemy within range, or -1.
	/// </summary>
	protected int GetNearestEnemyLine(float range)
	{
		BattleEnemy enemy = m_chara.SearchNearestEnemy(range);
		if (enemy == null || enemy.IsDead()) {
			return -1;
		}
		return enemy.m_onGroundId / 8;
	}

	/// <summary>
	/// 移動: moves toward the target at speed; true once there.
	/// </summary>
	protected bool MoveTo(Vector3 target, float speed)
	{
		transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
		return Vector3.Distance(transform.position, target) < 0.01f;
	}

	/// <summary>
	/// 到着: the character stands on the ground it was sent to (kept as its last ground in its own
	/// zone), or on the ground under it, and waits facing the enemies.
	/// </summary>
	protected void Arrive()
	{
		transform.position = m_chara.m_target;
		m_chara.m_moveToChara = false;
		if (m_chara.m_targetGround != null) {
			m_chara.m_targetGround.SetOnChara(m_chara);
			m_chara.m_onGround = m_chara.m_targetGround;
			m_chara.m_onGroundId = m_chara.m_targetGround.GetGroundId();
			m_chara.m_targetGround = null;
			m_chara.SetLastGround(m_chara.m_onGround);
		}
		m_chara.SetState(BattleCharacter.EState.eIDLE);
		m_chara.CheckOnGround();
		m_chara.SetMotion(CharaModel.ECharaMotion.eSTAY);
		m_chara.SetDirection(BattleCharacter.EDir.eLEFT);
	}
}
