using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The tutorial's end as the program joins it: the third quest at Haiga, the mix tutorial at Home
	// and the smithy, the missions, and the field's last message.
	public partial class FieldTests
	{
		/// <summary>Runs until the field is back (once more than before) and waits.</summary>
		void BackOnTheField(Action act)
		{
			int maps = m_scenes.Count(s => s == "FieldMap");
			act();
			RunUntil(() => m_scenes.Count(s => s == "FieldMap") > maps && FieldWaits() && !NetworkManager.IsExec() && !FadeController.IsExec && !SceneChanger.IsExec);
		}

		[Fact]
		public void TheThirdQuestLeadsToTheSmithyAndTheMissionsAndTheTutorialEnds()
		{
			PlayerState p = Player(new[] { 1, 2 }, ETutorial.eMAIN_1ST_QUEST, ETutorial.eMAIN_ITEM_GET, ETutorial.eMAIN_2ND_QUEST, ETutorial.eMAIN_MENU);
			p.BonusDate = DateTime.Now;	// today's login bonus taken
			LauncherManager.Reset();
			StartFromTheTitle();
			Assert.NotNull(GameObject.Find("FieldTutorialManager/arrow_haiga"));

			// The third quest's first part, a scenario alone, comes back to Haiga's window and its quest arrow.
			Click(Map + "101/m_sButton");
			RunUntil(() => GameObject.Find("FieldMapManager/m_sQuestWindow") != null && !NetworkManager.IsExec());
			Assert.Equal("1-3", Text(Rows + "1010004/m_sChapter"));
			Click(Rows + "1010004/OnStart");
			RunUntil(() => Application.loadedLevelName == "ADV" && !SceneChanger.IsExec);
			BackOnTheField(QuestManager.Next);
			Assert.Equal(1, p.Quests[4].Sections[1].Clear);
			Assert.Equal(FieldTutorialManager.EStep.eQuestEND3_1, FieldTutorialManager.GetStep());
			Assert.NotNull(GameObject.Find("FieldTutorialManager/arrow_quest"));

			// Its second part's battle; the quest's end clears the third quest's step, and the field sends the player to the smithy.
			Click(Rows + "1010004/OnStart");
			RunUntil(() => Application.loadedLevelName == "ADV" && !SceneChanger.IsExec);
			QuestManager.Next();
			BattleTests.PartySelect("00001");
			BattleTests.Battle();
			BattleTests.Result();
			RunUntil(() => Application.loadedLevelName == "ADV" && !SceneChanger.IsExec);
			QuestManager.Next();
			RunUntil(() => Application.loadedLevelName == "QuestResult");
			BackOnTheField(() => RunUntil(() =>
			{
				bool result = Application.loadedLevelName == "QuestResult";
				if (result && !Input.HasPendingInput) Input.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
				return !result;
			}));
			Assert.Equal(1, p.Tutorial[(int)ETutorial.eMAIN_3RD_QUEST]);
			Assert.Equal(1, p.Missions[100002].Count);	// a step of the mission of any quest's clear
			Assert.Equal("メニューから錬金をしてみよう。", Text("FieldTutorialManager/m_tutorialMessageWindow/m_sMessage"));
			Click("FieldTutorialManager/m_tutorialMessageWindow");
			EquipTests.Tap("FieldMapManager/m_launcher/btn_home");

			// Home's menu button leads to the smithy, whose tips show once.
			EquipTests.Tap("LauncherManager/btn_menu");
			EquipTests.Tap("HomeManager/GotoEquipMixRoot");
			Assert.Equal("鍛冶屋では装備を錬金して強くできます。", Text("PopupTutorialTips(Clone)/m_sText"));
			Assert.Equal("1/3", Text("PopupTutorialTips(Clone)/m_sPage"));
			for (int page = 0; page < 3; page++)
			{
				Input.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));	// a touch on the window turns its page
				RunUntil(() => !Input.HasPendingInput);
			}
			Assert.Null(UnityEngine.Object.FindObjectOfType<TutorialTipsWindowCommon>());
			Assert.Equal(1, PlayerPrefs.GetInt("TUTORIAL_GOTO_MIX"));

			// Back at Home the missions' tutorial: the user panel, the mission window's close, the map button.
			EquipTests.Tap("LauncherManager/btn_home");
			Assert.Equal("ユーザー情報からミッションを確認してみよう。", Text("LauncherManager/mission_tutorial/m_sMsgWindow/m_sMessage"));
			EquipTests.Tap("LauncherManager/btn_userinfo");
			EquipTests.Tap("LauncherManager/m_sUserInfoWindow/btn_close");
			Assert.False(GameObject.Find("LauncherManager/btn_home").GetComponent<UIButton>().isEnabled);
			BackOnTheField(() => Click("LauncherManager/btn_map"));
			Assert.Equal("これでひととおりの説明はおしまい。", Text("FieldTutorialManager/m_tutorialMessageWindow/m_sMessage"));
			Click("FieldTutorialManager/m_tutorialMessageWindow");
			RunUntil(() => !NetworkManager.IsExec());
			Assert.Equal(1, p.Tutorial[(int)ETutorial.eMAIN_MIX]);
			Assert.Equal(FieldTutorialManager.EStep.eEND, FieldTutorialManager.GetStep());
		}
	}
}
