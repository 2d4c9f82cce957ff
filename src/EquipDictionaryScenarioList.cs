/*
 * Shows one frame per quest tied to an equipment entry, marking each quest the player has cleared,
 * and hides itself when the entry has no quests.
 */
using UnityEngine;
using System;

/// <summary>
/// 装備図鑑シナリオリスト
/// </summary>
public class EquipDictionaryScenarioList : MonoBehaviour
{
	/// <summary>
	/// プログレスデータ構造体
	/// </summary>
	[System.Serializable]
	public class Progress
	{
		/// <summary>
		/// 枠
		/// </summary>
		public GameObject goFrame;

		/// <summary>
		/// クリア済み判定アイコン
		/// </summary>
		public GameObject goClear;
	}

	/// <summary>
	/// シナリオクリアプログレスリスト
	/// </summary>
	public Progress[] m_asScenarioProgress;

	void Awake()
	{
		gameObject.SetActive(false);
	}

	public void Disable() {
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(Master.EquipInfo master)
	{
		if ((null == master.quest) || (0 >= master.quest.Length))
		{
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);

		// All frames are hidden first so slots left over from a previous entry do not stay
		// visible; with two quests and three slots only the first two frames show. The quest count
		// must not exceed the slot count.
		for (int i = 0; i < m_asScenarioProgress.Length; ++i)
		{
			m_asScenarioProgress[i].goFrame.SetActive(false);
		}

		for (int i = 0; i < master.quest.Length; ++i)
		{
			m_asScenarioProgress[i].goFrame.SetActive(true);
			m_asScenarioProgress[i].goClear.SetActive(GameStateManager.Quest.IsClear(master.quest[i].cn));
		}
	}
}
