using UnityEngine;

/// <summary>
/// キャラのアビリティ表示: the name of the character's leader ability over it for m_dispTime
/// seconds; a helper's ability gets the helper's plate.
/// </summary>
public class BattlePlayerAbility : MonoBehaviour
{
	public BattlePlayer m_chara;
	public GameObject m_root;
	public GameObject m_assistMark;		// 助っ人のアビリティ
	public UILabel m_name;
	public float m_dispTime = 2.0f;

	private float m_time;

	public void DispAbility(bool assist)
	{
		if (m_chara == null) {
			m_chara = GetComponentInParent<BattlePlayer>();
		}
		Master.AbilityInfo ability = (m_chara != null) ? m_chara.m_param.m_leaderAbility : null;
		if (ability == null) {
			m_root.SetActive(false);
			return;
		}
		m_name.text = ability.name;
		if (m_assistMark) {
			m_assistMark.SetActive(assist);
		}
		m_root.SetActive(true);
		m_time = m_dispTime;
	}

	void Update()
	{
		if (m_time <= 0.0f) {
			return;
		}
		m_time -= Time.deltaTime;
		if (m_time <= 0.0f) {
			m_root.SetActive(false);
		}
	}
}
