/*
 * A single bookmark in the quest result book. Each Init variant fills the episode label, the title
 * label, the object name and the ribbon sprite for a quest, a section or a chapter. Blingin shows
 * the item again after QuestResultBook has hid it.
 */
using UnityEngine;
using Master;

public class QuestResultBookMarkItem : MonoBehaviour {
	public UILabel m_sTitle;
	public UILabel m_sEpisode;
	public AnimationController m_sAnim;
	public UISprite m_sRibbon;

	public void Init(QuestList quest)
	{
		m_sTitle.text = quest.name;
		m_sEpisode.text = "第" + quest.section + "話";
		SetRibbon((QuestManager.EQuestType) quest.type);
		// The names are zero-padded, so they sort numerically as text; chapter 2 section 5 becomes
		// "002_005".
		name = quest.chapter.ToString("D3") + "_" + quest.section.ToString("D3");
	}

	/// <summary>
	/// The first argument is shown as the episode number and used as the object name.
	/// QuestResultBook passes a quest's section here.
	/// </summary>
	public void Init(int chapter, string title, QuestManager.EQuestType questType)
	{
		m_sEpisode.text = "第" + chapter + "話";
		m_sTitle.text = title;
		name = chapter.ToString("D3");
		SetRibbon(questType);
	}

	public void InitChapter(int chapter, QuestManager.EQuestType questType)
	{
		m_sEpisode.text = "第" + chapter + "章";
		// A chapter-only bookmark has an empty title.
		m_sTitle.text = string.Empty;
		name = chapter.ToString("D3");
		SetRibbon(questType);
	}

	/// <summary>
	/// Reads the chapter title from section 1 of that chapter: the main story's chapter for a main
	/// quest, else the side chapter in the given area.
	/// </summary>
	public void InitSideChapter(int area, int chapter, QuestManager.EQuestType questType)
	{
		QuestList list = questType == QuestManager.EQuestType.eMain ? MasterData.Quest.GetMainQuest(chapter, 1) : MasterData.Quest.GetSideQuest(chapter, 1, area);
		m_sEpisode.text = "第" + chapter + "章";
		m_sTitle.text = list.chapter_name;
		name = chapter.ToString("D3");
		SetRibbon(questType);
	}

	/// <summary>
	/// Turns the hidden item back on, then plays the decide sound and its in-animation.
	/// </summary>
	public void Blingin()
	{
		gameObject.SetActive(true);
		Sound_Manager.SE.PlaySE(ESEMenuKind.eCOMP_DECIDE, false);
		m_sAnim.PlayInAnimation();
	}

	/// <summary>
	/// Picks the ribbon sprite by quest type. Challenge, event, event-free, item and eKizuna quests
	/// all share quest_type04. Any other type leaves the current sprite as it is.
	/// </summary>
	void SetRibbon(QuestManager.EQuestType qType)
	{
		switch(qType)
		{
		case QuestManager.EQuestType.eMain:
			m_sRibbon.spriteName = "quest_type01";
			break;
		case QuestManager.EQuestType.eSide:
			m_sRibbon.spriteName = "quest_type02";
			break;
		case QuestManager.EQuestType.eChallenge:
			m_sRibbon.spriteName = "quest_type04";
			break;
		case QuestManager.EQuestType.eEvent:
		case QuestManager.EQuestType.eEventFree:
			m_sRibbon.spriteName = "quest_type04";
			break;
		case QuestManager.EQuestType.eFree:
			m_sRibbon.spriteName = "quest_type03";
			break;
		case QuestManager.EQuestType.eItem:
		case QuestManager.EQuestType.eKizuna:
			m_sRibbon.spriteName = "quest_type04";
			break;
		default:
			break;
		}
	}
}
