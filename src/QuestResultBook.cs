/*
 * Shows, after a quest clear, a row of bookmark items for the quests around the one just cleared
 * and reveals the item for the next quest with an animation. Start builds the items once, picking
 * by the cleared quest's type: a character's own quests for eKizuna, or the main/side story
 * otherwise. A builder sets the inherited m_bEnd flag when there is nothing new to reveal. Init,
 * Update and the OnBlingin/OnDismiss handlers then step through EStep, sharing m_sNewQuest (the
 * item to reveal) and the inherited m_fWait countdown.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;
using Master;

public class QuestResultBook : QuestResultBase {

	public UILabel m_sPageTitle;
	public UIGrid m_sGrid = null;
	public GameObject m_goListItemPrefab;
	public AnimationController m_sAnim;
	/// <summary>
	/// The item for the next quest; Init hides it and Update reveals it. It stays null when no
	/// built item matches, and the builders then set m_bEnd.
	/// </summary>
	QuestResultBookMarkItem m_sNewQuest = null;

	/// <summary>
	/// Reveal steps. eBLINGIN waits for OnBlingin, eBOOKMARK counts down m_fWait, eTAP waits for a
	/// tap, and eENDWAIT waits for OnDismiss.
	/// </summary>
	private enum EStep{
		eBLINGIN,
		eBOOKMARK,
		eTAP,
		eENDWAIT,
	}
	EStep m_eStep = EStep.eBLINGIN;

	// Use this for initialization
	public void Start () {
		int chapter = QuestManager.Info.chapter;
		int section = QuestManager.Info.section;
		int cn = QuestManager.Info.cn;
		
		
		// Quest types other than main, side and eKizuna build no items, leaving the grid empty.
		switch((QuestManager.EQuestType)QuestManager.Info.type)
		{
		case QuestManager.EQuestType.eMain:
		case QuestManager.EQuestType.eSide:
			CreateMainSideQuestList();
			break;
		case QuestManager.EQuestType.eKizuna:
			CreateKizunaQuestList();
			break;
		default:
			break;
		}
		
		// Lays out the items the builder has just parented under the grid.
		m_sGrid.Reposition();
	}
	

	/// <summary>
	/// Finds the first master character whose quest list holds the cleared quest's cn. It then
	/// keeps that character's eKizuna quests, sorts them by section, and shows up to three entries
	/// before the next quest plus the next quest itself.
	/// </summary>
	void CreateKizunaQuestList()
	{
		Master.CharaInfo chara = null;
		for (int i=0; i< MasterData.Chara.list.Length; i++)
		{
			for (int j=0; j< MasterData.Chara.list[i].quest.Length; j++)
			{
				if (MasterData.Chara.list[i].quest[j].cn == QuestManager.Info.cn)
				{
					chara = MasterData.Chara.list[i];
					break;
				}
			}
			if (chara != null)
			{
				// Stops the outer loop as soon as the inner loop has found the character.
				break;
			}
		}
		
		List<QuestList> questList = new List<QuestList>();
		for (int i=0; i< chara.quest.Length; i++)
		{
			QuestList quest = MasterData.Quest.Find(chara.quest[i].cn);
			if (quest == null)
			{
				continue;
			}
			if (quest.type == (int)QuestManager.EQuestType.eKizuna)
			{
				questList.Add(quest);
			}
		}
		// Sorting by section puts the cleared quest's position in the list in story order.
		questList.Sort(QuestList.CompareSection);
		
		// Stays 0 if the cleared quest is not in the list.
		int index = 0;
		for (int i=0; i< questList.Count; i++)
		{
			if (QuestManager.Info.cn == questList[i].cn)
			{
				index = i;
			}
		}
		
		// When the cleared quest is the last one, there is no next quest to reveal, so the book
		// ends here.
		if (index + 1 >=questList.Count)
		{
			m_bEnd = true;
			return;
		}
		
		// The earlier check ensures index + 1 < Count, so end is always index + 1. For example,
		// index 4 with 7 quests gives start 2 and end 5, so items 2 to 5 are shown and item 5 is
		// the new one.
		int start = Mathf.Clamp(index - 2, 0, questList.Count);
		int end = Mathf.Clamp(index + 1, 0, questList.Count);
		Debug.Log(start + "->" + end);
		
		QuestList afterQuest = questList[end];
		for (int i=start; i<=end; i++)
		{
			GameObject obj = GameObject.Instantiate(m_goListItemPrefab) as GameObject;
			obj.transform.parent = m_sGrid.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
			obj.SetActive(true);
			QuestResultBookMarkItem item =  obj.GetComponent<QuestResultBookMarkItem>();
			item.Init(questList[i].section, questList[i].name, (QuestManager.EQuestType)QuestManager.Info.type);
			// Matched by section, so if several listed quests share afterQuest's section, the last
			// one becomes the item to reveal.
			if (questList[i].section == afterQuest.section)
			{
				m_sNewQuest = item;
			}
		}
		
		//章名表示
		m_sPageTitle.text = QuestManager.Info.episode_name;
		if (null == m_sNewQuest)
		{
			m_bEnd = true;
			return;
		}
	}

	//メイン・サブクエスト
	void CreateMainSideQuestList()
	{
		QuestList nextQuest = null;
		nextQuest = MasterData.GetNextQuest(QuestManager.Info);

		// No next quest means nothing to reveal.
		if (nextQuest == null)
		{
			m_bEnd = true;
			return;
		}
		
		int areaNo = MasterData.World.FindAreaNo(QuestManager.Info.cn);
		AreaInfo areaInfo = MasterData.World.FindArea(1, 1, areaNo);
		

		// Chapter change: with the current chapter 2 and next chapter 3, chapters 2 and 3 are
		// shown and chapter 3 is revealed.
		if (nextQuest.chapter != QuestManager.Info.chapter)
		{
			// The clamp keeps the first chapter between 1 and the next chapter.
			int start = Mathf.Clamp(QuestManager.Info.chapter,1, nextQuest.chapter);
			for (int i=start; i<=nextQuest.chapter; i++)
			{
				GameObject obj = GameObject.Instantiate(m_goListItemPrefab) as GameObject;
				obj.transform.parent = m_sGrid.transform;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;
				obj.SetActive(true);
				QuestResultBookMarkItem item =  obj.GetComponent<QuestResultBookMarkItem>();
				item.InitSideChapter(areaNo, i, (QuestManager.EQuestType)QuestManager.Info.type);

				if (i == nextQuest.chapter)
				{
					m_sNewQuest = item;
				}
			}

			switch((QuestManager.EQuestType)QuestManager.Info.type)
			{
			case QuestManager.EQuestType.eMain:
				//章名表示
				m_sPageTitle.text = "メインストーリー";
				break;
			case QuestManager.EQuestType.eSide:
				// The side-story title is the episode name of section 1 of the next chapter in
				// this area.
				QuestList firstSideQuest = MasterData.Quest.GetSideQuest(nextQuest.chapter, 1, areaNo);
				//章名表示
				m_sPageTitle.text = firstSideQuest.episode_name;
				break;
			}
		}else{
			// The window is the next section and up to two before it, never below section 1.
			// Section 5 gives 3, 4 and 5; section 1 gives only 1.
			int start = Mathf.Clamp(nextQuest.section - 2, 1, nextQuest.section);
			for (int i=start; i<=nextQuest.section; i++)
			{
				QuestList questList = null;
				switch((QuestManager.EQuestType)nextQuest.type)
				{
				case QuestManager.EQuestType.eMain:
					questList = MasterData.Quest.GetMainQuest(nextQuest.chapter, i);
					break;
				case QuestManager.EQuestType.eSide:
					questList = MasterData.Quest.GetSideQuest(nextQuest.chapter, i, areaNo);
					break;
				}
				

				// Sections missing from master data are skipped, so fewer than three items may
				// appear.
				if (questList != null)
				{
					GameObject obj = GameObject.Instantiate(m_goListItemPrefab) as GameObject;
					obj.transform.parent = m_sGrid.transform;
					obj.transform.localScale = Vector3.one;
					obj.transform.localPosition = Vector3.zero;
					obj.SetActive(true);
					QuestResultBookMarkItem item =  obj.GetComponent<QuestResultBookMarkItem>();
					item.Init(questList);
					if (i == nextQuest.section)
					{
						m_sNewQuest = item;
					}
				}
				
				// Builds the page title from the chapter number and the chapter name stored on
				// section 1. The side-story title also puts the episode name in front.
				switch((QuestManager.EQuestType)QuestManager.Info.type)
				{
				case QuestManager.EQuestType.eMain:
					QuestList mainChapterQuest = MasterData.Quest.GetMainQuest(nextQuest.chapter, 1);
					//章名表示
					m_sPageTitle.text = "第" + QuestManager.Info.chapter + "章";
					m_sPageTitle.text += "\r\n" + mainChapterQuest.chapter_name;
					break;
				case QuestManager.EQuestType.eSide:
					QuestList sideChapterQuest = MasterData.Quest.GetSideQuest(nextQuest.chapter, 1, areaNo);
					//章名表示
					m_sPageTitle.text = sideChapterQuest.episode_name + "　";
					m_sPageTitle.text += "第" + QuestManager.Info.chapter + "章";
					m_sPageTitle.text += "\r\n" + sideChapterQuest.chapter_name;
					break;
				}
			}
			
		}

		if (null == m_sNewQuest)
		{
			m_bEnd = true;
			return;
		}
		
	}


	/// <summary>
	/// Starts the book's in-animation. It also hides the new item so that Update can reveal it
	/// later. When a builder has already ended the book, it plays nothing.
	/// </summary>
	public void Init()
	{
		if (m_bEnd)
		{
			return;
		}
		m_sAnim.PlayInAnimation();
		m_sNewQuest.gameObject.SetActive(false);
		Sound_Manager.SE.PlaySE(ESEMenuKind.eBOOK_NEXT_1, false);
		Sound_Manager.SE.PlaySE(ESEMenuKind.eBOOK_MARKER, false);
	}


	/// <summary>
	/// Moves to eBOOKMARK and sets a 0.3 s delay before the new item appears.
	/// </summary>
	void OnBlingin()
	{
		m_eStep = EStep.eBOOKMARK;
		m_fWait = 0.3f;
	}

	void OnBlinginBookMark()
	{
	}

	/// <summary>
	/// Ends the book, which stops Update.
	/// </summary>
	void OnDismiss()
	{
		m_bEnd = true;
	}

	void Update () {
		if (m_bEnd)
		{
			return;
		}

		// m_fWait counts down on every frame, but only eBOOKMARK reads it.
		m_fWait -= Time.deltaTime;
		switch(m_eStep)
		{
		case EStep.eBLINGIN:
			break;
		case EStep.eBOOKMARK:
			if (0.0f >= m_fWait)
			{
				m_sNewQuest.Blingin();
				m_eStep = EStep.eTAP;
				
			}
			break;
		case EStep.eTAP:
			// Needs a tap, after the bookmark appears, to close the book. OnDismiss then finishes
			// it.
			if (Util.IsTapScreen())
			{
				m_sAnim.PlayOutAnimation();
				m_eStep = EStep.eENDWAIT;
				Sound_Manager.SE.PlaySE(ESEMenuKind.eBOOK_CLOSE, false);
			}
			break;
		case EStep.eENDWAIT:
			break;
		}
	}
}
