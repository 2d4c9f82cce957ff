using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The party and equipment screens as the launcher opens them over Home (and party edit as party
	// select opens it), against the server stand-in: what `click` does there, what the screen shows
	// and what the server keeps.
	public class EquipTests : SceneTest
	{
		const string Edit = "HomeManager_PartyEdit/PartyEditManager/", Party1 = Edit + "m_sView/m_sCenter/party1/";
		const string Menu = "HomeManager/EquipMenuManager/", Smith = "HomeManager/EquipMixManager/";

		readonly PlayerState m_player;

		/// <summary>A player past the tutorial: three characters (the hero alone in the main party), a
		/// long sword (id 1), a mithril sword (id 2) and a shield (id 3), alchemy points, iron ore, AI
		/// books, a cost extension and modifier stones.</summary>
		public EquipTests()
		{
			m_player = PlayerState.New(7, "device-guid", () => DateTime.Now, 50);
			for (int cn = 1; cn <= 18; cn++) m_player.Tutorial[cn] = 1;
			m_player.Charas.Add(new PlayerState.Chara { Cn = 2 });
			m_player.Charas.Add(new PlayerState.Chara { Cn = 3 });
			foreach (int cn in new[] { 100001, 100004, 100002 }) m_player.AddEquip(cn);
			m_player.Items[Handlers.ALCHEMY_POINT] = 5000;
			m_player.Items[20] = 1;
			m_player.Items[500] = 1;
			m_player.Materials[1] = 5;
			m_player.Modifiers[2] = 1;
			m_server.Player = m_player;
			GameStateManager.UserID = 7;
			GameStateManager.GUID = "device-guid";
		}

		/// <summary>Home (through the download scene's login), then a screen as the launcher opens it.</summary>
		void Open(Action<LauncherManager> go)
		{
			OpenHome();
			Wait(() => go(UnityEngine.Object.FindObjectOfType<LauncherManager>()));
		}

		void OpenHome()
		{
			Application.LoadLevel("Home");
			RunUntil(() => m_scenes.Count == 3);
			Wait(() => { });
		}

		/// <summary>Does it, then runs until the scenes and the server are done and the screen has settled.</summary>
		static void Wait(Action act)
		{
			act();
			int quiet = 0;
			RunUntil(() => (quiet = Application.isLoadingLevel || SceneChanger.IsExec || NetworkManager.IsExec() ? 0 : quiet + 1) > 60);
		}

		static void Tap(string path) { Wait(() => Click(path)); }

		static string Text(string path) { return Screen_.Find(path).GetComponent<UILabel>().text; }

		static bool Shown(string path) { return Screen_.Find(path) != null; }

		[Fact]
		public void PartyEditPutsACharacterInMakesItLeaderMovesItAndSavesTheParty()
		{
			Open(l => l.GotoPartyEdit());
			Tap(Party1 + "unit[0]/m_goSelBtnRoot");
			Assert.False(Shown(Party1 + "Decide"));	// the unit list covers the party
			Tap("HomeManager_PartyEdit/PartyEditSelectUnit/m_sGrid/00002/m_sButton");
			Assert.Equal("フラメル", Text(Party1 + "unit[0]/m_goInfoRoot/m_goCharaRoot/m_sName"));

			Tap(Party1 + "m_sLeaderChangeButton");
			Tap(Edit + "LeaderChange/m_sGrid/002/m_sDecideButton");
			Tap(Party1 + "unit[0]/m_goInfoRoot/m_sChangePosiBtn");
			Tap(Party1 + "unit[1]/m_goSelBtnRoot");
			Assert.Equal("フラメル", Text(Party1 + "unit[1]/m_goInfoRoot/m_goCharaRoot/m_sName"));
			Tap(Party1 + "Decide");

			PlayerState.Member member = m_player.PartyList[0].Members.Single(m => m.Cn == 2);
			Assert.Equal(1, member.No);
			Assert.Equal(1, member.Position);
			Assert.Equal(2, m_player.PartyList[0].Members.Single(m => m.Cn == 1).No);
		}

		[Fact]
		public void PartyEditOpenedAsAScreenOfItsOwnGoesBackToTheSceneBefore()
		{
			OpenHome();
			Wait(() => SceneChanger.Request(ESceneID.ePARTYEDIT));
			Assert.Equal("PartyEdit", Application.loadedLevelName);
			Tap(Edit + "ExitConfirm");
			Assert.Equal("Home", Application.loadedLevelName);
		}

		[Fact]
		public void AnAIBookSetsTheCharactersBehaviour()
		{
			Open(l => l.GotoPartyEdit());
			Tap(Party1 + "unit[4]/m_goInfoRoot/m_goCharaRoot/m_sAIBtn");
			Tap("root_popup_AI(Clone)/grid/000020000020/item/m_sButton");
			Tap("Popup/m_sButtonGrid/Button0");
			Assert.Equal("攻撃の書", Text(Party1 + "unit[4]/m_goInfoRoot/m_goCharaRoot/m_sAI"));
			Assert.Equal(20, m_player.Charas[0].Behavior);
			Assert.False(m_player.Items.ContainsKey(20));
		}

		[Fact]
		public void AWeaponChosenOnTheEquipmentScreenIsSavedWithTheParty()
		{
			Open(l => l.GotoPartyEdit());
			Tap(Edit + "tab[1]");
			Tap(Edit + "m_sEquipInfo/m_sGrid/chara_01/OnGotoEquip");
			Tap(Menu + "m_status/types/MAIN_WEAPON/OnTap");
			// The swords by level, the shield not (no main weapon): the mithril sword is the second.
			Tap(Menu + "m_equipChoice/m_window/m_centerGridWindow/m_prefabPage(Clone)/1/m_icon");
			Assert.Equal("ミスリルソード", Text(Menu + "m_equipChoice/weapon/m_name"));
			Tap(Menu + "m_equipChoice/OnChoiceEquipTap");
			Assert.Equal("5/", Text(Menu + "m_status/m_totalCost"));
			Tap(Menu + "m_status/m_equipSetButton");

			Assert.Equal("ミスリルソード", Text(Edit + "m_sEquipInfo/m_sGrid/chara_01/m_sWewapon"));
			Tap(Party1 + "Decide");
			Assert.Equal(2, m_player.PartyList[0].Members[0].Equip[0]);
		}

		[Fact]
		public void TheForgeSpendsTheMaterialAndPointsAndLevelsTheBaseUp()
		{
			Open(l => l.GotoEquipMixRoot());
			Tap("HomeManager/EquipMixRoot/smith/OnPressEquipMix");
			Tap(Smith + "m_btnBaseSelect");
			Tap(Smith + "m_baseWindow/m_centerGridWindow/m_prefabPage(Clone)/0/m_icon");	// the long sword
			Tap(Smith + "m_materialWindow/m_centerGridWindow/m_prefabPage(Clone)/1/m_icon");	// the mithril sword
			Assert.Equal("+150", Text(Smith + "m_baseStatus/m_sExp"));	// a sword into a sword: half again
			Assert.Equal("100", Text(Smith + "m_mixCost/m_cost"));
			Tap(Smith + "m_mixCost/m_btmExec");
			Tap(Smith + "m_confirm/OnExecButton");
			// The show: a tap on its card, then on the level-up's figures.
			RunUntil(() => Shown(Smith + "m_rootManager/m_goTouchScreen"));
			Input.Tap(Vector2.zero);
			RunUntil(() => Shown(Smith + "m_rootManager/m_sLevelUp/m_tauchScreen"));
			Tap(Smith + "m_rootManager/m_sLevelUp/m_tauchScreen");

			Assert.Equal("2", Text(Smith + "m_baseStatus/m_sLevel"));
			Assert.Equal(new long[] { 1, 3 }, m_player.Equips.Select(e => e.Id));
			Assert.Equal(150, m_player.Equips[0].Exp);
			Assert.Equal(4900, m_player.Items[Handlers.ALCHEMY_POINT]);
		}
	}
}
