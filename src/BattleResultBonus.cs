using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// バトルボーナスの表示: one icon for each bonus of the battle ("rn_bonus" + cn, as the party select
/// shows them), with its clear mark and point rate; the slots past the bonuses are hidden.
/// </summary>
public class BattleResultBonus : MonoBehaviour
{
	public UISprite[] m_icon = new UISprite[0];		// ボーナスアイコン
	public GameObject[] m_clear = new GameObject[0];	// 達成マーク
	public UILabel[] m_rate = new UILabel[0];		// 加算割合

	public void SetClear(List<BattleResultRank.BattleBonusInfo> bonusList)
	{
		for (int i = 0; i < m_icon.Length; i++) {
			bool active = (i < bonusList.Count);
			m_icon[i].gameObject.SetActive(active);
			if (i < m_clear.Length && m_clear[i]) {
				m_clear[i].SetActive(active && bonusList[i].m_isClear);
			}
			if (i < m_rate.Length && m_rate[i]) {
				m_rate[i].gameObject.SetActive(active);
			}
			if (!active) {
				continue;
			}
			m_icon[i].spriteName = "rn_bonus" + bonusList[i].m_achieve.cn;
			if (i < m_rate.Length && m_rate[i]) {
				m_rate[i].text = bonusList[i].m_rate + "%";
			}
		}
	}
}
