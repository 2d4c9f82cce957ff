using UnityEngine;

/// <summary>
/// 敵の死亡: slides to where the finishing blow threw it while the down motion plays, and after
/// DEAD_TIME seconds leaves the field: it may drop its treasure box (the wave master's chance,
/// raised by the party's and the leader's drop abilities and the drop boost, at most 4 a battle),
/// it counts as defeated for its wave, and the last enemy of a wave starts the slot before the
/// next wave, or wins the battle after the last wave.
/// </summary>
public class EnemyStateDead : BattleEnemyStateBase
{
	private const float DEAD_TIME = 1.0f;
	private const int DROP_MAX = 4;

	public override void Execute()
	{
		MoveTo(m_enemy.m_knockBackPos, 3.0f);
		m_enemy.m_deadWait += Time.deltaTime;
		if (m_enemy.m_deadWait < DEAD_TIME) {
			return;
		}
		m_enemy.SetState(BattleCharacter.EState.eEND);
		m_battleMain.m_battleStats.LastDefeatType = m_enemy.m_deadReason;
		Drop();

		if (m_enemy.m_onGround && m_enemy.m_onGround.GetOnChara() == m_enemy) {
			m_enemy.m_onGround.SetOnChara(null);
		}
		if (m_enemy.m_lifeGauge) {
			Destroy(m_enemy.m_lifeGauge.gameObject);
		}
		Destroy(m_enemy.gameObject);

		EnemySpawn spawn = m_battleMain.m_spawn;
		spawn.m_defeatedEnemy++;
		if (m_battleMain.m_state == BattleMain.EState.eMAIN) {
			if (spawn.IsAllWaveEnd()) {
				m_battleMain.SetState(BattleMain.EState.eWIN);
			} else if (spawn.IsWaveEnd()) {
				spawn.SlotStart();
			}
		}
	}

	// 宝箱のドロップ
	private void Drop()
	{
		if (m_enemy.m_dropProb <= 0 || m_battleMain.DropItemNum >= DROP_MAX) {
			return;
		}
		int prob = m_enemy.m_dropProb;
		foreach (BattlePlayer player in m_battleMain.m_playerArray) {
			if (!player.IsDead()) {
				prob += player.AbilityEffectDropProbUp(m_enemy);
			}
		}
		prob += m_battleMain.LeaderAbilityEffectDropProbUp();
		if (m_battleMain.DropBoostRate > 1.0f) {
			prob = (int)(prob * m_battleMain.DropBoostRate);
		}
		if (Random.Range(0, 100) >= prob) {
			return;
		}
		m_battleMain.DropItemNum++;
		BattleDropItem.DropItem(transform.position, Camera.main, m_enemy.m_uiCamera, m_enemy.m_dropGrade, m_enemy.m_waveId, m_enemy.m_fwdId, m_battleMain.DropItemNum - 1);
		m_battleMain.m_resultParam.DropItem[m_battleMain.DropItemNum - 1] = m_enemy.m_dropGrade;
		DropTreasureInfo info = new DropTreasureInfo();
		info.wave_no = m_enemy.m_waveId;
		info.forward_no = m_enemy.m_fwdId;
		m_battleMain.m_drop.Add(info);
	}
}
