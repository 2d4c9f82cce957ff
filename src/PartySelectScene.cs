/*
 * Sets up the party select screen before a quest and handles leaving, starting and editing. Start
 * chooses the party, fills the quest panels and opens the party window. It then opens the assist
 * window, or applies an assist user that was already chosen. Finally it plays the map music and
 * runs the friend-select tutorial once. OnStartBattle opens the quest dialog only for a valid
 * party.
 */
using UnityEngine;

public class PartySelectScene : MonoBehaviour
{
	public TutorialMessageWindow m_sTutorialMsg;
	public AssistSelectManager m_sAssistWindow;
	public PartySelectManager m_sPartyWindow;
	public PartySelectQuestInfo m_sQuestInfo;
	public PartySelectQuestInfo m_sQuestDiag;

	// Use this for initialization
	void Start()
	{
		// With no assist user chosen, the party number is reset to the main party.
		if (0 >= QuestManager.AssistID)
		{
			QuestManager.PartyNo = GameStateManager.MainParty;
		}

		m_sQuestInfo.Init(QuestManager.ID, QuestManager.Section, false);
		m_sQuestDiag.Init();

		m_sPartyWindow.Init(QuestManager.ID, QuestManager.Section, QuestManager.AssistID);
		m_sPartyWindow.Blingin();
		if (0 >= QuestManager.AssistID)
		{
			m_sAssistWindow.Blingin();
		}
		else
		{
			// An assist user was already chosen: it is looked up in AssistList by user id and
			// handed to the party window, and the assist window is hidden.
			m_sPartyWindow.OnSelectAssistUser(QuestManager.AssistList.Find(x => x.user.id == QuestManager.AssistID));
			m_sAssistWindow.gameObject.SetActive(false);
		}

		Sound_Manager.BGM.Play(EBGMKind.eBGM_MAP, 0.5f, true);

		// A local key with the tutorial not yet cleared on the server sends the clear. When
		// neither the key nor the cleared flag is present, the clear is sent and tutorial text 19
		// is shown. Otherwise no message appears.
		bool bIsLocal = PlayerPrefs.HasKey("TUTORIAL_PARTYSELECT_FRIEND");
		if (bIsLocal && !GameStateManager.Tutorial.IsClear(ETutorial.eSUB_FRIENDSELECT))
		{
			NetworkManager.TutorialClear(ETutorial.eSUB_FRIENDSELECT);
		}

		bIsLocal |= GameStateManager.Tutorial.IsClear(ETutorial.eSUB_FRIENDSELECT);
		if (!bIsLocal)
		{
			NetworkManager.TutorialClear(ETutorial.eSUB_FRIENDSELECT);
			string[] strings = TextManager.GetSplit(ETextType.tutorial, 19);
			m_sTutorialMsg.Init(strings, null);
		}
	}

	public void QuitQuest()
	{
		QuestManager.Quit();
		QuestManager.SceneChangeToPrev();
	}

	public void OnStartBattle()
	{
		// A party marked disabled shows its reason in a popup instead of opening the quest dialog.
		if (m_sPartyWindow.SelectParty.IsDisable)
		{  // 編成に問題があれば理由を表示
			PopupManager.Create(m_sPartyWindow.SelectParty.DisableText);
		}
		else
		{
			m_sQuestDiag.Open();
		}
	}

	public void OnPartyEdit()
	{
		SceneChanger.Request(ESceneID.ePARTYEDIT);
	}
}
