using UnityEngine;

/// <summary>
/// 敵の槍の当たり判定 (EnemyLancerStateAttack puts it in front of the lancer): after HIT_DELAY
/// seconds it hits every party member inside it once, with the lancer's attack, then goes away.
/// </summary>
public class EnemyLancerAtkCol : MonoBehaviour
{
	private const float HIT_DELAY = 0.05f;

	private BattleEnemy m_chara;
	private float m_time;
	private bool m_hitEnable;
	private System.Collections.Generic.List<BattlePlayer> m_hitList = new System.Collections.Generic.List<BattlePlayer>();

	public void SetCharaInfo(BattleEnemy chara)
	{
		m_chara = chara;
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
		BattleCharacter.SDamageInfo info = new BattleCharacter.SDamageInfo();
		m_chara.SetBaseDamageInfo(info);
		info.effectType = BattlePlayer.scWeaponInfo[(int)EEquipmentType.eRANCE].effectType;
		m_chara.SendDamage(player, info);
	}
}
