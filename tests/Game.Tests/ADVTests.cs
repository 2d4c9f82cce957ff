using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The quest's scenarios as the program plays them: the title's tap starts the quest the tutorial
	// is at, QuestManager splits it into steps, LoadADV and ADV play them (the host's scene table),
	// against the server stand-in serving data/.
	public class ADVTests : SceneTest
	{
		static ADV.ADVManager Adv { get { return UnityEngine.Object.FindObjectOfType<ADV.ADVManager>(); } }
		static string Text() { return Adv == null ? null : Adv.m_sTextField.text; }
		static NameEntryWindow NameEntry() { return UnityEngine.Object.FindObjectOfType<NameEntryWindow>(); }

		/// <summary>A known player (state as set) taps the title; it goes on where its tutorial is.</summary>
		void Start(Action<PlayerState> state = null)
		{
			m_server.Player = PlayerState.New(7, "device-guid", () => DateTime.Now, 50);
			state?.Invoke(m_server.Player);
			GameStateManager.UserID = 7;
			GameStateManager.GUID = "device-guid";
			Application.LoadLevel("Title");
			RunUntil(() => GameObject.Find("TitleManager/m_sTouchScreen") != null);
			Click("TitleManager/m_sTouchScreen");
			RunUntil(() => (Application.loadedLevelName == "ADV" || Application.loadedLevelName == "Home") && !SceneChanger.IsExec);
		}

		static void TapOnce()
		{
			Input.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
			RunUntil(() => !Input.HasPendingInput);
		}

		/// <summary>A tap, then the whole next line of the talk window.</summary>
		static string Tap()
		{
			string before = Text();
			TapOnce();
			RunUntil(() => Adv.m_sNextMarker.gameObject.activeSelf && Text() != before);
			return Text();
		}

		/// <summary>The quest's title (shown from the start) takes a tap after 3 s; then the first line.</summary>
		static string TapTitle()
		{
			RunUntil(() => Adv != null && Adv.m_sTitle.gameObject.activeSelf);
			Frames(100);
			return Tap();
		}

		void Choose(string choice)
		{
			RunUntil(() => Screen_.Find("ADVManager/m_goSelectManager/" + choice) != null);
			Click("ADVManager/m_goSelectManager/" + choice);
		}

		[Fact]
		public void TapsPlayTheFirstScenarioLineByLineWithItsNameEntryAndChoiceThenItsNextStep()
		{
			Start();
			Assert.Equal("……", TapTitle());
			Assert.Equal("旅立ちの朝。", Tap());
			Assert.Equal("おはよう。君の名前は？", Tap());

			// The name entry: what is typed becomes the hero's name, on the server and in later lines.
			TapOnce();
			RunUntil(() => NameEntry() != null);
			Assert.False(Adv.EnableSkipButton);
			NameEntry().m_sInput.value = "勇者";
			Frames(2);
			Click("PopupName(Clone)/m_sDecideButton");
			RunUntil(() => Text() == "勇者だ。よろしく。" && Adv.m_sNextMarker.gameObject.activeSelf);
			Assert.Equal("勇者", m_server.Player.Name);
			Assert.Equal("勇者", MasterData.Chara.Find(1).name);
			RunUntil(() => Screen_.Find("PopupName(Clone)/m_sDecideButton") == null);	// closed by its tween

			TapOnce();
			Choose("Select2");
			RunUntil(() => Text() == "村に残るなんて！" && Adv.m_sNextMarker.gameObject.activeSelf);
			Assert.Equal("（はじめての旅だ）", Tap());

			// The scenario's end finishes the section (its clear and favour points) and starts the next.
			TapOnce();
			RunUntil(() => m_scenes.Count(s => s == "ADV") == 2);
			Assert.Equal(1, Calls("quest/ScenarioFinish"));
			Assert.Equal(1, m_server.Player.Quests[1].Sections[1].Clear);
			Assert.Equal(10, m_server.Player.Friendly[2]);
			Assert.Equal(2, Calls("quest/ScenarioStart"));
			Assert.Equal(2, QuestManager.Section);
		}

		[Fact]
		public void TheLogShowsWhatWasSaidSkipRunsToTheNameEntryAndExitLeaves()
		{
			Start();
			Assert.Equal("……", TapTitle());

			Click("ADVManager/m_sLogButton");
			Assert.True(Adv.m_sLog.gameObject.activeInHierarchy);
			Assert.Equal("……\r\n\r\n", Adv.m_sLog.text);
			TapOnce();	// the log covers the talk: a tap goes no further
			Frames(30);
			Assert.Equal("……", Text());
			Click("ADVManager/m_sLog/OnLogBackButton");
			Assert.False(Adv.m_sLog.gameObject.activeInHierarchy);

			Click("ADVManager/m_sSkipButton");
			RunUntil(() => NameEntry() != null);
			Assert.Equal("おはよう。君の名前は？", Text());
			Assert.Contains("旅立ちの朝。\r\n\r\n【フラメル】\r\nおはよう。君の名前は？", Adv.m_sLog.text);

			// Exit goes back to the scene the quest was started from.
			Click("ADVManager/ExitScenario");
			RunUntil(() => Application.loadedLevelName == "Title");
		}

		[Fact]
		public void TheBattleStepOfAQuestPaysItsApAndGoesToPartySelect()
		{
			Application.RegisterScene("PartySelect");
			Start();
			// What the field map's quest window does: the second quest, whose battle is a normal one.
			QuestManager.Load(2, 1);
			RunUntil(() => m_scenes.Count(s => s == "ADV") == 2 && Text() == "森の奥へ進む。");
			Assert.Equal(45, m_server.Player.Ap);

			TapOnce();
			RunUntil(() => Application.loadedLevelName == "PartySelect");
			Assert.Equal(0, Calls("quest/BattleStart"));
		}

		[Fact]
		public void AStartTheApCannotPayOffersRecoveryAndPlaysNothing()
		{
			Start(p => p.SetAp(3));
			QuestManager.Load(2, 1);
			RunUntil(() => UnityEngine.Object.FindObjectOfType<PopupRecovAP>() != null);
			Assert.Equal(3, m_server.Player.Ap);
			Assert.Equal(1, m_scenes.Count(s => s == "LoadADV"));
		}

		[Fact]
		public void AClearedBattleIsSkippedAndTheQuestsEndGoesToItsResult()
		{
			Application.RegisterScene("QuestResult");
			Start(p =>
			{
				p.Name = "勇者";
				p.SectionOf(1, 1).Clear = 1;
				p.SectionOf(1, 2).Chal = 1;
				p.SectionOf(1, 2).BattleClear = 1;
			});
			Assert.Equal(2, QuestManager.Section);
			RunUntil(() => Adv != null && Adv.m_sSkipButton.isEnabled);
			Click("ADVManager/m_sSkipButton");
			RunUntil(() => GameObject.Find("Button0") != null);
			Click("Button0");
			RunUntil(() => Text() == "やったね、勇者！" && Adv.m_sNextMarker.gameObject.activeSelf);

			Assert.Equal("先へ進もう。", Tap());
			int lists = Calls("quest/List");
			TapOnce();
			RunUntil(() => Application.loadedLevelName == "QuestResult");
			Assert.Equal(0, Calls("quest/BattleStart"));
			Assert.Equal(1, Calls("quest/ScenarioFinish"));
			Assert.Equal(lists + 1, Calls("quest/List"));
			Assert.Equal(1, m_server.Player.Quests[1].Clear);
			Assert.Equal(5, m_server.Player.Friendly[3]);
			Assert.Equal(1, m_server.Player.Tutorial[(int)ETutorial.eMAIN_1ST_QUEST]);
		}

		[Fact]
		public void AScenarioReplayedFromTheMenuPlaysItsStepsWithoutTheServerAndGoesBack()
		{
			Start(p => p.Name = "勇者");
			Application.LoadLevel("Home");
			RunUntil(() => Application.loadedLevelName == "Home" && !SceneChanger.IsExec);
			int calls;
			lock (m_calls) calls = m_calls.Count;

			QuestManager.LoadMemory(1);
			Assert.Equal("……", TapTitle());
			Click("ADVManager/m_sSkipButton");
			Choose("Select1");	// the name entry is not played again
			RunUntil(() => Text() == "では森へ行こう。" && Adv.m_sNextMarker.gameObject.activeSelf);
			Click("ADVManager/m_sSkipButton");
			RunUntil(() => m_scenes.Count(s => s == "ADV") == 3);
			RunUntil(() => Adv.m_sSkipButton.isEnabled);
			Click("ADVManager/m_sSkipButton");	// its battle is not played either
			RunUntil(() => Application.loadedLevelName == "ADV" && m_scenes.Count(s => s == "ADV") == 4 && Text() == "やったね、勇者！");
			Click("ADVManager/m_sSkipButton");
			RunUntil(() => Application.loadedLevelName == "Home");
			Assert.Null(NameEntry());
			lock (m_calls) Assert.DoesNotContain(m_calls.Skip(calls), c => c.StartsWith("quest/") || c.StartsWith("user/"));
		}

		/// <summary>A debug scenario (QuestManager.Load of a text asset) plays without the server.</summary>
		static void Play(string script)
		{
			string file = Path.Combine(Application.rootFolder, Guid.NewGuid() + ".dat");
			File.WriteAllText(file, script.Replace("\n", "\r\n"));
			QuestManager.Load(Resources.Load<TextAsset>(file));
		}

		[Theory]
		[InlineData("Select1", false, "first", "new")]
		[InlineData("Select2", false, "second", "new")]
		[InlineData("Select1", true, "first", "cleared")]
		public void AChoiceTakesItsBranchAndAnIfItsOwnOrTheElseOne(string choice, bool questCleared, string branch, string ifBranch)
		{
			Start(p => { if (questCleared) { p.SectionOf(1, 1).Clear = p.SectionOf(1, 2).Clear = 1; p.Quests[1].Clear = 1; } });
			Play("sel,one,two\nsel_1\ntalk,0,,first\nsel_2\ntalk,0,,second\nendsel\n"
				+ "if_quest,1\ntalk,0,,cleared\nelse\ntalk,0,,new\nendif\n"
				+ "if_party,1\ntalk,0,,party\nelse\ntalk,0,,alone\nendif\ntalk,0,,end");
			Choose(choice);
			RunUntil(() => Text() == branch && Adv.m_sNextMarker.gameObject.activeSelf);
			Assert.Equal(new[] { ifBranch, "alone", "end" }, new[] { Tap(), Tap(), Tap() });
		}

		[Fact]
		public void AnEffectWithoutItsIdPassesAndACharacterShownAgainKeepsItsOneSlot()
		{
			Start();
			Play("eff,,0,0\nch,1,0,0,0,0,0\nch,2,0,1,0,0,0\ncd,1,0,0\nch,2,0,2,0,0,0\ntalk,0,,end");
			RunUntil(() => Text() == "end");
			Assert.Single(Enumerable.Range(0, 3).Select(Adv.GetCharacterFromIndex), c => c.CharaID == 2 && c.IsActive);
			Assert.Empty(Player.Exceptions);
		}

		[Fact]
		public void AScriptsStepsSplitAtEachBattleLineWhichNamesTheCharactersItBars()
		{
			Application.LoadLevel("Logo");
			Player.Frame();
			QuestManager.DisableChara = new List<int>();
			Play("talk,0,,a\nbattle,2,3\ntalk,0,,b");

			Assert.Equal(QuestManager.EType.eADV, QuestManager.Current.eType);
			Assert.Equal("talk,0,,a\r\n", QuestManager.Current.sContent);
			Assert.Equal(new[] { 2, 3 }, QuestManager.DisableChara);
			// A replay (debug scripts play as one) passes the battle by: the step after it comes next.
			QuestManager.Next();
			Assert.Equal("talk,0,,b\r\n", QuestManager.Current.sContent);
		}
	}
}
