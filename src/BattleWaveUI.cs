using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ウェーブ表示: one icon for each wave of the battle (EnemySpawn lists their kinds: 0 normal,
/// 1 for a boss wave), with the current wave marked and counted.
/// </summary>
public class BattleWaveUI : MonoBehaviour
{
	public List<int> m_iconList = new List<int>();	// ウェーブ毎のアイコンの種類
	public UISprite[] m_icon = new UISprite[0];						// ウェーブアイコン
	public string[] m_iconName = new string[0];						// 種類毎のスプライト名
	public GameObject m_cursor;						// 現在のウェーブ
	public UILabel m_waveLabel;

	void Start()
	{
		Disp(0, m_iconList.Count);
	}

	// 次のウェーブ (index from 0 of the wave that starts)
	public void NextWave(int next, int num)
	{
		Disp(next, num);
	}

	private void Disp(int now, int num)
	{
		for (int i = 0; i < m_icon.Length; i++) {
			bool active = (i < m_iconList.Count);
			m_icon[i].gameObject.SetActive(active);
			if (active && m_iconList[i] < m_iconName.Length) {
				m_icon[i].spriteName = m_iconName[m_iconList[i]];
			}
		}
		if (m_cursor && now < m_icon.Length) {
			m_cursor.transform.position = m_icon[now].transform.position;
		}
		if (m_waveLabel) {
			m_waveLabel.text = (now + 1) + "/" + num;
		}
	}
}
