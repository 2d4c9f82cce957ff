using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The battle as the program runs it: a quest's battle step (through party select where the
	// battle has one), its loading, the fight on the engine loop with the touches the gestures read,
	// its result and what follows, against the server stand-in.
	public class BattleTests : SceneTest
	{
		const int SideQuest = 101;

		/// <summary>A player at a quest's first step: the title's start, the quest loaded as the game
		/// loads it, and its story step ended as a scenario's end ends it.</summary>
		void Quest(int quest, int section)
		{
			// The device holds the account of the server's player (a test may give it what it holds).
			if (m_server.Player.Id == 0) m_server.Player = KnownPlayer();
			GameStateManager.UserID = m_server.Player.Id;
			GameStateManager.GUID = m_server.Player.Guid;
			Application.LoadLevel("Title");
			RunUntil(() => GameObject.Find("TitleManager/m_sTouchScreen") != null);
			Click("TitleManager/m_sTouchScreen");
			RunUntil(() => Application.loadedLevelName == "ADV" && !SceneChanger.IsExec);
			int scenes = m_scenes.Count;
			QuestManager.Load(quest, section);
			RunUntil(() => m_scenes.Count > scenes && Application.loadedLevelName == "ADV" && !SceneChanger.IsExec);
			QuestManager.Next();
		}

		static PlayerState KnownPlayer() { return PlayerState.New(7, "device-guid", () => DateTime.Now, 50); }

		/// <summary>Party select with a helper chosen (by default the first: the battle's guest), the
		/// first party sent off.</summary>
		internal static void PartySelect(string helper = "00000")
		{
			string Helper = "PartySelectScene/m_sAssistWindow/m_sListCenterView/m_sListCenter/" + helper + "/Decide";
			// The departure waits for the screen's fade and requests to be over.
			RunUntil(() => Application.loadedLevelName == "PartySelect" && Screen_.Find(Helper) != null && !SceneChanger.IsExec && !FadeController.IsExec);
			Click(Helper);
			Click("PartySelectScene/m_sPartyWindow/m_sCenterView/m_sCenter/Party1/m_sDecideBtn");
			RunUntil(() => !NetworkManager.IsExec());
			Click("PartySelectScene/m_sQuestDiag/m_goStartButton");
		}

		/// <summary>The battle once it has begun (its tips, in a tutorial, turned by taps).</summary>
		internal static BattleMain Battle()
		{
			BattleMain main = null;
			RunUntil(() => (main = UnityEngine.Object.FindObjectOfType<BattleMain>()) != null && main.m_state != BattleMain.EState.eINIT);
			Frames(30);	// a tutorial's first tip shows half a second in
			Tips(main);
			return main;
		}

		static void Tips(BattleMain main)
		{
			while (main.m_tutorialWindow.IsOpen()) Click("BattleMain/m_tutorialWindow");
		}

		/// <summary>Where the field's camera shows an object.</summary>
		static Vector2 At(Component c) { return Camera.main.WorldToScreenPoint(c.GetComponent<Collider>().bounds.center); }

		static void Tap(Component c) { Input.Tap(At(c)); Frames(3); }

		static void Drag(Component from, Component to) { Input.Drag(At(from), At(to), 6); Frames(9); }

		/// <summary>The result's screens touched through until done holds (by default: to their end).</summary>
		internal static void Result(Func<bool> done = null)
		{
			RunUntil(() =>
			{
				var result = UnityEngine.Object.FindObjectOfType<BattleResultManager>();
				if (result && result.m_touchScreen.activeInHierarchy) Click("BattleResultManager/m_touchScreen");
				return done != null ? done() : Application.loadedLevelName == "ReleaseBattle";
			});
		}

		static BattleCharacter.SDamageInfo Blow()
		{
			var info = new BattleCharacter.SDamageInfo();
			info.damage = 10000;
			info.lv = 1;
			return info;
		}

		[Fact]
		public void TheFirstQuestsBattleIsWonByMovingTheHeroWithATapAndADrag()
		{
			// The quest's first scenario counts as read (quest/ScenarioFinish records it).
			m_server.Player = KnownPlayer();
			m_server.Player.Quests[1] = new PlayerState.Quest();
			m_server.Player.Quests[1].Sections[1] = new PlayerState.Section { Clear = 1 };
			Quest(1, 2);
			BattleMain main = Battle();
			Assert.Equal(new[] { "LoadBattle", "Battle" }, m_scenes.Skip(m_scenes.Count - 2));
			BattlePlayer hero = main.m_playerArray.Single();

			// A tap picks the hero, a tap on a ground of the party's zone sends it there: the top row,
			// where the first wave's enemy walks.
			Tap(hero);
			Assert.Same(hero, main.m_selectedChara);
			Tap(main.m_ground[6]);
			RunUntil(() => main.m_spawn.m_waveId == 1 && main.m_state == BattleMain.EState.eTUTORIAL_WAIT);
			Assert.Same(main.m_ground[6], hero.m_onGround);
			Tips(main);

			// The second wave's first enemy meets the hero on the top row; its last walks the middle
			// row: a drag takes the hero down to meet it.
			RunUntil(() => main.m_spawn.m_spawnedEnemy == 2 && main.m_enemyArray.Count == 1);
			Drag(hero, main.m_ground[14]);
			RunUntil(() => Calls("quest/BattleFinish") == 1);
			Assert.Same(main.m_ground[14], hero.m_onGround);
			// The rank screen counts the 40 points: 60 are left of the 100 to rank 2.
			Result(() => UnityEngine.Object.FindObjectOfType<BattleResultRank>()?.m_sNextRankEXP.text == "60");
			Result();
			RunUntil(() => Application.loadedLevelName == "ADV");

			// The points of the beaten enemies (levels 1, 1 and 2) and the clear are the player's.
			Assert.Equal(new[] { "Battle_Result", "ReleaseBattle", "LoadADV", "ADV" }, m_scenes.Skip(m_scenes.Count - 4));
			Assert.Equal(1, Calls("quest/BattleFinishMission"));
			PlayerState p = m_server.Player;
			Assert.Equal(40, p.RankExp);
			Assert.Equal(40, p.Charas[0].Exp);
			Assert.Equal(1, p.Quests[1].Sections[2].BattleClear);
			Assert.Null(p.Battle);
			Assert.Equal(QuestManager.EType.eADV, QuestManager.Current.eType);

			// The quest's end: its result's book opens on the chapter, shows the next quest's new
			// bookmark, and a tap closes it.
			RunUntil(() => !SceneChanger.IsExec);
			QuestManager.Next();
			RunUntil(() => Application.loadedLevelName == "QuestResult");
			QuestResultBook book = UnityEngine.Object.FindObjectOfType<QuestResultBook>();
			RunUntil(() => Screen_.Find("QuestResultManager/m_sBook/m_sGrid/001_002/m_sTitle") != null);
			Assert.Equal("森の奥へ", Screen_.Find("QuestResultManager/m_sBook/m_sGrid/001_002/m_sTitle").GetComponent<UILabel>().text);
			RunUntil(() => { if (!Input.HasPendingInput) Input.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f)); return book.IsEnd; });
		}

		[Fact]
		public void ADragOfTheHeroOntoAnEnemySendsItAtThatEnemyAndNothingElseStarts()
		{
			Quest(1, 2);
			BattleMain main = Battle();
			BattlePlayer hero = main.m_playerArray.Single();
			Tap(hero);
			Tap(main.m_ground[6]);
			RunUntil(() => main.m_enemyArray.Count > 0);
			BattleEnemy enemy = main.m_enemyArray[0];

			// The drag passes over the enemy and ends on it: the scripts ask it what it is (a ground,
			// a character) and find only an enemy.
			Drag(hero, enemy);
			RunUntil(() => hero.m_targetEnemy == enemy);
			Assert.Single(UnityEngine.Object.FindObjectsOfType<BattleMain>());
			Frames(30);
			Assert.Empty(Player.Exceptions);
		}

		[Fact]
		public void AChargedHeroFlicksWithALongPressAndASwipe()
		{
			Quest(1, 2);
			BattleMain main = Battle();
			BattlePlayer hero = main.m_playerArray.Single();
			hero.AddSkillCharge(100);	// the charge two blows give

			// Held still, the hero shows the flicks its charge pays for; a swipe up from there is the up flick.
			Input.Press(At(hero));
			RunUntil(() => main.m_longPress);
			Assert.Equal(BattleCharacter.EState.eHEAVY_ATTACK_INPUT, hero.m_state);
			Input.Drag(At(hero), At(hero) + new Vector2(0f, 150f), 6);
			RunUntil(() => hero.m_state == BattleCharacter.EState.eHEAVY_ATTACK_UP);
			Assert.Equal(0, hero.m_param.m_skillCharge);
			Assert.Equal(1, main.m_battleStats.UseFlickCount);

			// Held where nothing lies, a press selects nothing and starts no flick input.
			Input.Press(new Vector2(Screen.width / 2f, Screen.height - 1f));
			Frames(60);
			Assert.Empty(Player.Exceptions);
		}

		[Fact]
		public void PartySelectSendsThePartyWithTheChosenHelperIntoTheBattle()
		{
			Quest(SideQuest, 1);
			PartySelect();
			BattleMain main = Battle();

			// The battle's guest (the NPC table's first) fights beside the hero; the battle's AP is paid.
			Assert.Equal(1, QuestManager.AssistID);
			Assert.Equal(1, m_server.Player.Battle.Npc);
			Assert.Equal(new[] { 1, 2 }, main.m_playerArray.Select(x => x.GetCharaId()));
			Assert.Equal(BattleCharaParam.ECharaType.eFRIEND, main.m_playerArray[1].m_param.m_charaType);
			Assert.Equal(45, m_server.Player.Ap);
			Assert.Contains("PartySelect", m_scenes);
		}

		[Fact]
		public void BattleItemsAreBoughtWithAlchemyPointsAtPartySelect()
		{
			m_server.Player = KnownPlayer();
			m_server.Player.Items[7] = 150;
			Quest(SideQuest, 1);
			RunUntil(() => Application.loadedLevelName == "PartySelect" && !NetworkManager.IsExec());
			Click("PartySelectScene/OpenBattleItem");
			RunUntil(() => Screen_.Find("PartySelectBuyItem/m_sGrid/00001/Buy") != null);
			Click("PartySelectBuyItem/m_sGrid/00001/Buy");
			Click("Popup/m_sButtonGrid/Button0");
			RunUntil(() => Calls("shop/Buy") == 1 && !NetworkManager.IsExec());

			// The heal item's price (100 points) is paid and one is held.
			Assert.Equal(50, m_server.Player.Items[7]);
			Assert.Equal(1, m_server.Player.Items[12]);
			Assert.Equal(1, GameStateManager.Inventory.GetItemCount(12));
		}

		[Fact]
		public void AHealItemAndASkillAreUsedInBattleAndTheUseIsReported()
		{
			m_server.Player = KnownPlayer();
			m_server.Player.Items[12] = 1;
			Quest(SideQuest, 1);
			PartySelect();
			BattleMain main = Battle();
			BattlePlayer hero = main.m_playerArray[0];

			// The heal item, then the hurt hero's panel: the item heals it.
			hero.m_param.m_hp = 10;
			Click("BattleMain/m_healItemButton");
			Assert.True(main.IsHealItemSelect());
			Click("BattleMain/m_charaInfo[0]/OnCharaBtn");
			Assert.True(hero.m_param.m_hp > 10);
			Assert.Equal(0, main.HealItem);

			// A full skill gauge, then the skill button: the special attack plays, then the battle goes on.
			hero.AddSkillCharge(100);
			Click("BattleMain/m_charaInfo[0]/StartSpAttack");
			Assert.Equal(BattleMain.EState.eSP_ATTACK, main.m_state);
			RunUntil(() => Calls("quest/BattleFinish") == 1 && !NetworkManager.IsExec());
			Assert.Equal(1, main.m_battleStats.UseSkillCount);
			Assert.Equal(0, m_server.Player.Items[12]);
		}

		[Fact]
		public void ARetireFromThePauseMenuGivesTheBattleUp()
		{
			Quest(SideQuest, 1);
			PartySelect();
			BattleMain main = Battle();
			Click("BattleMain/OnPause");
			Assert.Equal(BattleMain.EState.ePAUSE_MENU, main.m_state);
			Assert.Equal(0f, Time.timeScale);
			Click("BattleMain/m_pausePopup/m_optionRetire");
			Click("Popup/m_sButtonGrid/Button0");
			RunUntil(() => m_scenes.Contains("ReleaseBattle"));

			Assert.Equal(1, Calls("quest/BattleGiveUp"));
			Assert.Equal(0, Calls("quest/BattleFinish"));
			Assert.Null(m_server.Player.Battle);
			Assert.Equal(0, m_server.Player.Quests[SideQuest].Sections[1].BattleClear);
		}

		[Fact]
		public void ASecondBattleLoadsFromWhatTheFirstLeftOnTheDevice()
		{
			Quest(SideQuest, 1);
			PartySelect();
			Battle();
			Click("BattleMain/OnPause");
			Click("BattleMain/m_pausePopup/m_optionRetire");
			Click("Popup/m_sButtonGrid/Button0");
			RunUntil(() => m_scenes.Contains("ReleaseBattle") && Application.loadedLevelName != "ReleaseBattle" && !SceneChanger.IsExec);
			int downloads;
			lock (m_calls) downloads = m_calls.Count(c => c.StartsWith("asset "));

			// The battle's tables are on the device now: each is read as its download ends at once,
			// and the loading goes on from table to table into the battle.
			int scenes = m_scenes.Count;
			QuestManager.Load(SideQuest, 1);
			RunUntil(() => m_scenes.Count > scenes && Application.loadedLevelName == "ADV" && !SceneChanger.IsExec);
			QuestManager.Next();
			PartySelect();
			BattleMain main = Battle();
			Assert.Equal(BattleMain.EState.eMAIN, main.m_state);
			lock (m_calls) Assert.Equal(downloads, m_calls.Count(c => c.StartsWith("asset ")));
		}

		[Fact]
		public void ALostBattleGoesOnForAnAPRecoveryItem()
		{
			m_server.Player = KnownPlayer();
			m_server.Player.Items[(int)EItem.eSTAMINA] = 1;
			Quest(SideQuest, 1);
			PartySelect();
			BattleMain main = Battle();

			// The helper steps off the enemy's row; the enemy walks through to the end.
			Drag(main.m_playerArray[1], main.m_ground[22]);
			RunUntil(() => main.m_state == BattleMain.EState.eCONTINUE_WAIT && Screen_.Find("PopupRecovAP/m_sButtonGrid/Button0") != null);
			Click("PopupRecovAP/m_sButtonGrid/Button0");
			RunUntil(() => main.m_state == BattleMain.EState.eMAIN && main.m_enemyArray.Count == 1);

			// One AP recovery item paid for it; the lost wave comes again.
			Assert.Equal(1, Calls("quest/BattleContinue"));
			Assert.Equal(0, m_server.Player.Items[(int)EItem.eSTAMINA]);
			Assert.Equal(1, m_server.Player.Battle.Continues);
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void TheResultAsksTheHelperToBeAFriendAndTheQuestEndsInItsResult()
		{
			// The quest's only scenario counts as cleared (quest/ScenarioFinish records it); the other
			// player the server keeps, not yet known to this one, helps.
			m_server.Player = KnownPlayer();
			m_server.Player.Friends.Clear();
			m_server.Player.Quests[SideQuest] = new PlayerState.Quest();
			m_server.Player.Quests[SideQuest].Sections[1] = new PlayerState.Section { Clear = 1 };
			Quest(SideQuest, 1);
			PartySelect("00001");
			Battle();
			Assert.Equal(PlayerState.SecondId, QuestManager.AssistID);
			Result(() => Screen_.Find("BattleResultManager/m_friend/OnRequest") != null);
			// The frame shown (as the host shows it after each command): the frame has started and knows the helper.
			int shown = Time.frameCount;
			RunUntil(() => Time.frameCount > shown);
			Click("BattleResultManager/m_friend/OnRequest");
			RunUntil(() => Calls("friend/Request") == 1 && !NetworkManager.IsExec());
			Result();
			Assert.Equal(PlayerState.REQUEST, m_server.Player.Friends[PlayerState.SecondId]);

			// The story step after the battle ends; the finished side quest shows its result.
			RunUntil(() => Application.loadedLevelName == "ADV" && !SceneChanger.IsExec);
			QuestManager.Next();
			RunUntil(() => Application.loadedLevelName == "QuestResult");
			Assert.Equal("師匠の頼み", GameObject.Find("QuestResultManager/m_sTitle/m_sStart/m_sTitle").GetComponent<UILabel>().text);
		}

		[Fact]
		public void TheThirdQuestsResultMarksTheNextChapterOfTheMainStory()
		{
			m_server.Player = KnownPlayer();
			m_server.Player.Quests[4] = new PlayerState.Quest();
			m_server.Player.Quests[4].Sections[1] = new PlayerState.Section { Clear = 1 };
			Quest(4, 2);
			PartySelect("00001");	// the other player, who has asked this one to be friends
			Battle();
			Result();
			RunUntil(() => Application.loadedLevelName == "ADV" && !SceneChanger.IsExec);
			QuestManager.Next();
			RunUntil(() => Application.loadedLevelName == "QuestResult");

			// The next main quest opens chapter 2: the book marks both chapters by the main story's names.
			const string Grid = "QuestResultManager/m_sBook/m_sGrid/";
			RunUntil(() => Screen_.Find(Grid + "002/m_sTitle") != null);
			Assert.Equal("はじまりの森", Screen_.Find(Grid + "001/m_sTitle").GetComponent<UILabel>().text);
			Assert.Equal("王都", Screen_.Find(Grid + "002/m_sTitle").GetComponent<UILabel>().text);
			Assert.Equal("第2章", Screen_.Find(Grid + "002/m_sEpisode").GetComponent<UILabel>().text);
			QuestResultBook book = UnityEngine.Object.FindObjectOfType<QuestResultBook>();
			RunUntil(() => { if (!Input.HasPendingInput) Input.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f)); return book.IsEnd; });
		}

		[Fact]
		public void AWaveSpawnsItsEnemiesByTheirTimingIntoTheirLanes()
		{
			Quest(1, 2);
			BattleMain main = Battle();
			EnemySpawn spawn = main.m_spawn;
			// The first wave's enemy stands at its start on the top row, bound for the row's end.
			BattleEnemy first = main.m_enemyArray.Single();
			Assert.Equal(7, first.m_startGroundId);
			Assert.Equal(new[] { 1, 2 }, spawn.m_waveArray.Select(w => w.Length));
			Assert.Equal(15f, spawn.m_waveArray[1][1].m_generateTime);

			// Beaten, it ends the wave: the slot, then the next wave, whose enemies jump in by their timing.
			first.OnDamage(Blow());
			RunUntil(() => spawn.m_waveId == 1);
			Assert.Equal(0, spawn.m_defeatedEnemy);
			RunUntil(() => { Tips(main); return main.m_enemyArray.Count == 1; });
			float jumped = Time.time;
			RunUntil(() => { Tips(main); return main.m_enemyArray.Count == 2; });
			Assert.InRange(Time.time - jumped, 14.5f, 15.5f);
			Assert.Equal(new[] { 7, 15 }, main.m_enemyArray.Select(e => e.m_startGroundId));
		}

		[Fact]
		public void TheBattleIsLostWhenAllHaveFallenAndWonWithTheLastWavesLastEnemy()
		{
			Quest(SideQuest, 1);
			PartySelect();
			BattleMain main = Battle();
			// One of two down is not yet a loss; on a survival battle the first one down is.
			BattleEnemy enemy = main.m_enemyArray.Single();
			while (!main.m_playerArray[1].IsDead()) enemy.SendDamage(main.m_playerArray[1], Blow());
			Frames(2);
			Assert.Equal(BattleMain.EState.eMAIN, main.m_state);
			main.m_rule = EBattleType.eSURVIVAL;
			Frames(1);
			Assert.Equal(BattleMain.EState.eLOSE, main.m_state);

			// After the continue the battle goes on; its only enemy beaten wins it.
			main.m_rule = EBattleType.eNORMAL;
			main.SetState(BattleMain.EState.eMAIN);
			enemy.OnDamage(Blow());
			RunUntil(() => main.m_state == BattleMain.EState.eWIN || main.m_state > BattleMain.EState.eWIN);
			Assert.NotEqual(BattleMain.EState.eLOSE, main.m_state);
		}
	}

	// The field's rules beside the whole battle: what a flick's target area takes in, and what a
	// continue brings back.
	public class BattleFieldTests : EngineTest
	{
		public BattleFieldTests()
		{
			var follow = new GameObject("FollowUI").AddComponent<FollowUIManager>();
			follow.m_sUICamera = new GameObject("Camera").AddComponent<Camera>();
			follow.m_sUICamera.transform.parent = new GameObject("root_30_battle").transform;
			follow.m_s3DCamera = new GameObject("Field").AddComponent<Camera>();
			BattleTargetAreaCol.m_bWait = false;
		}

		static BattleEnemy Enemy(float x)
		{
			var go = new GameObject("Enemy");
			go.tag = "BattleEnemy";
			go.transform.position = new Vector3(x, 0f, 0f);
			go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
			return go.AddComponent<BattleEnemy>();
		}

		[Fact]
		public void AFlickAreaTakesInTheEnemiesThatPassThroughItOneAtATime()
		{
			var chara = new GameObject("Chara").AddComponent<BattlePlayer>();
			var root = new GameObject("AtkTarget").AddComponent<BattleAreaColRoot>();
			var area = new GameObject("Area");
			area.transform.SetParent(root.transform, false);
			BoxCollider box = area.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(2f, 1f, 1f);
			root.m_colList.Add(area.AddComponent<BattleAttackAreaCol>());
			root.Init(chara, BattleTargetAreaCol.EAreaType.eFLICK_U);

			// Two enemies inside: the first is marked at once, the next after the area's wait.
			BattleEnemy near = Enemy(0f), far = Enemy(0.5f), outside = Enemy(3f);
			Frames(2);
			Assert.Single(chara.m_flickUpList);
			Assert.NotNull(chara.m_flickUpList[0].marker);
			Assert.Empty(chara.m_flickLeftList);
			for (int i = 0; i < 20; i++) { BattleTargetAreaCol.UpdateTargetAreaCol(); Frames(1); }
			Assert.Equal(new[] { near, far }, chara.m_flickUpList.Select(t => (BattleEnemy)t.target).OrderBy(e => e.transform.position.x));

			// One that leaves is no longer a target, and its mark goes.
			GameObject mark = chara.m_flickUpList.First(t => t.target == near).marker.gameObject;
			near.transform.position = new Vector3(-3f, 0f, 0f);
			Frames(2);
			Assert.Equal(new BattleCharacter[] { far }, chara.m_flickUpList.Select(t => t.target));
			Assert.False(mark);
		}

		[Fact]
		public void AContinueBringsTheLostWavesLivingEnemiesBack()
		{
			var main = new GameObject("BattleMain");
			main.SetActive(false);
			BattleMain battle = main.AddComponent<BattleMain>();
			EnemySpawn spawn = main.AddComponent<EnemySpawn>();
			spawn.m_battleMain = battle;
			spawn.m_waveArray.Add(new[] { new SWaveEnemy { m_dead = true }, new SWaveEnemy { m_generateTime = 3f }, new SWaveEnemy { m_generateTime = 6f } });
			spawn.m_spawnedEnemy = 3;
			BattleEnemy living = Enemy(0f);
			battle.m_enemyArray = new System.Collections.Generic.List<BattleEnemy> { living };
			spawn.SetSpawnState(EnemySpawn.ESpawnState.eSTOP);

			spawn.ContinueReset();
			Frames(1);
			// The beaten one stays beaten; the rest come again, the living ones taken off the field.
			Assert.Equal(1, spawn.m_spawnedEnemy);
			Assert.Equal(EnemySpawn.ESpawnState.eMAIN, spawn.m_state);
			Assert.Empty(battle.m_enemyArray);
			Assert.False(living);
		}
	}
}
