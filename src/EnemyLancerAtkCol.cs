using UnityEngine;

/// <summary>
/// 敵の槍の当たり判定 (EnemyLancerStateAttack puts it in front of the lancer): after HIT_DELAY
/// seconds it hits every party member inside it once, with the damage the lancer's swing gives it,
/// then goes away.
/// </summary>
public class EnemyLancerAtkCol : MonoBehaviour
{
	private const float HIT_DELAY = 0.05f;

	private BattleEnemy m_chara;
	private BattleCharacter.SDamageInfo m_info;
	private float m_time;
	private bool m_hitEnable;
	private System.Collections.Generic.List<BattlePlayer> m_hitList = new System.Collections.Generic.List<BattlePlayer>();

	public void SetCharaInfo(BattleEnemy chara)
	{
		m_chara = chara;
	}

	public void SetDamageInfo(BattleCharacter.SDamageInfo info)
	{
		m_info = info;
	}

	void Update()
	{
		if (m_hitEnable) {
			Destroy(gameObject);
			return;
		}
		m_time += Time.deltaTime;
		if (m_time >= HIT_DELAY) {
			m_hitEnable = true;
		}
	}

	public void OnTriggerStay(Collider other)
	{
		if (!m_hitEnable || !m_chara || !other.CompareTag("BattleChara")) {
			return;
		}
		BattlePlayer player = other.GetComponent<BattlePlayer>();
		if (!player || player.IsDead() || m_hitList.Contains(player)) {
			return;
		}
		m_hitList.Add(player);
		m_chara.SendDamage(player, m_info);
	}
}
