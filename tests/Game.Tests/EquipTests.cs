using System;
using System.IO;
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
		/// <summary>
		/// Path prefixes for party edit's manager, its first party, the equipment menu and the
		/// forge; Hero is the first entry of the character choice grid.
		/// </summary>
		const string Edit = "HomeManager_PartyEdit/PartyEditManager/", Party1 = Edit + "m_sView/m_sCenter/party1/";
		const string Menu = "HomeManager/EquipMenuManager/", Smith = "HomeManager/EquipMixManager/";
		const string Hero = "HomeManager/EquipCharaUnit/m_sCenter/m_sGrid/m_goListItemPrefab(Clone)/m_sGrid/m_goListItemPrefab(Clone)[0]";

		readonly PlayerState m_player;

		/// <summary>A player past the tutorial: three characters (the hero alone in the main party), a
		/// long sword (id 1), a mithril sword (id 2) and a shield (id 3), magic stones, alchemy points, iron ore, AI
		/// books, a cost extension and modifier stones.</summary>
		public EquipTests()
		{
			// Clears PlayerPrefs so that no choice stored by an earlier test reaches this one.
			PlayerPrefs.DeleteAll();
			// LauncherManager keeps static state such as its current home type, read through
			// LauncherManager.m_eScene, so it is reset here.
			LauncherManager.Reset();
			PartyEditManager.GotoEquip = false;	// a commit left it for the next screen
			m_player = PlayerState.New(7, "device-guid", () => DateTime.Now, 50);
			// Tutorials 1 to 18 are marked done so no tutorial interrupts the screens; the flick
			// tutorial test removes one of them again.
			for (int cn = 1; cn <= 18; cn++) m_player.Tutorial[cn] = 1;
			m_player.Charas.Add(new PlayerState.Chara { Cn = 2 });
			m_player.Charas.Add(new PlayerState.Chara { Cn = 3 });
			// In this order they become ids 1, 2 and 3 (long sword, mithril sword, shield), the
			// ids the assertions below use.
			foreach (int cn in new[] { 10001, 10004, 10002 }) m_player.AddEquip(cn);
			// 5000 alchemy points is the base for each price check below: 4900 after a 100-point
			// mix, 4500 after a 500-point evolution, 4700 after a 300-point modifier.
			m_player.Items[Handlers.ALCHEMY_POINT] = 5000;
			m_player.Items[1] = 10;
			m_player.Items[30] = 1;
			m_player.Items[500] = 1;
			m_player.Materials[1] = 5;
			m_player.Modifiers[1] = 1;
			m_player.BonusDate = DateTime.Now;	// today's login bonus taken
			m_server.Player = m_player;
			GameStateManager.UserID = 7;
			GameStateManager.GUID = "device-guid";
		}

		/// <summary>Home (through the download scene's login), then the buttons that lead to a screen.</summary>
		void Open(params string[] buttons)
		{
			Application.LoadLevel("Home");
			RunUntil(() => UnityEngine.Object.FindObjectOfType<HomeManagerBase>() != null);
			// An empty action: only the wait for Home's login and loading to settle.
			Wait(() => { });
			// Each button gets its own settle wait, so a path in the list may name an object that
			// the previous tap brought up.
			foreach (string button in buttons) Tap(button);
		}

		/// <summary>Does it, then runs until the scenes and the server are done and the screen has settled.</summary>
		static void Wait(Action act)
		{
			act();
			// Counts consecutive idle frames. Any frame with a level loading, a scene change or a
			// request running sets the count back to 0, so a screen that turns busy again right
			// away must stay idle another 61 frames before the run ends.
			int quiet = 0;
			RunUntil(() => (quiet = Application.isLoadingLevel || SceneChanger.IsExec || NetworkManager.IsExec() ? 0 : quiet + 1) > 60);
		}

		/// <summary>A click as the host's, then the wait; a path not on the screen fails with what the screen shows.</summary>
		internal static void Tap(string path)
		{
			// A missing path fails at once instead of clicking nothing, with the screen's printed
			// object tree in the message.
			if (Screen_.Find(path) == null)
			{
				var screen = new System.IO.StringWriter();
				TextWriter output = Console.Out;
				// Screen_.Print writes to the console, so its output is caught in a StringWriter,
				// and Console.Out is put back before the assertion throws.
				Console.SetOut(screen);
				Screen_.Print();
				Console.SetOut(output);
				Assert.Fail("not on the screen: " + path + "\n" + screen);
			}
			Wait(() => Click(path));
		}

		static string Text(string path) { return Screen_.Find(path).GetComponent<UILabel>().text; }

		static bool Shown(string path) { return Screen_.Find(path) != null; }

		[Fact]
		public void PartyEditPutsACharacterInMakesItLeaderMovesItAndSavesTheParty()
		{
			// btn_bazar opens party edit on the first party; tapping unit[0]'s select root brings
			// up the unit list.
			Open("LauncherManager/btn_bazar");
			Tap(Party1 + "unit[0]/m_goSelBtnRoot");
			Assert.False(Shown(Party1 + "Decide"));	// the unit list covers the party
			Tap("HomeManager_PartyEdit/PartyEditSelectUnit/m_sGrid/00002/m_sButton");
			Assert.Equal("フラメル", Text(Party1 + "unit[0]/m_goInfoRoot/m_goCharaRoot/m_sName"));

			// The leader change picks character 2, then the position change moves it from unit[0]
			// to unit[1], where its name now shows.
			Tap(Party1 + "m_sLeaderChangeButton");
			Tap(Edit + "LeaderChange/m_sGrid/002/m_sDecideButton");
			Tap(Party1 + "unit[0]/m_goInfoRoot/m_sChangePosiBtn");
			Tap(Party1 + "unit[1]/m_goSelBtnRoot");
			Assert.Equal("フラメル", Text(Party1 + "unit[1]/m_goInfoRoot/m_goCharaRoot/m_sName"));
			Tap(Party1 + "Decide");

			// After Decide, the server's members show character 2 numbered 1 at position 1 and the
			// hero numbered 2.
			PlayerState.Member member = m_player.PartyList[0].Members.Single(m => m.Cn == 2);
			Assert.Equal(1, member.No);
			Assert.Equal(1, member.Position);
			Assert.Equal(2, m_player.PartyList[0].Members.Single(m => m.Cn == 1).No);
		}

		[Fact]
		public void PartyEditOpenedAsAScreenOfItsOwnGoesBackToTheSceneBefore()
		{
			Open();
			// Requested as a scene of its own rather than over Home, party edit loads the
			// PartyEdit level, and its exit confirmation returns to Home, the scene before it.
			Wait(() => SceneChanger.Request(ESceneID.ePARTYEDIT));
			Assert.Equal("PartyEdit", Application.loadedLevelName);
			Tap(Edit + "ExitConfirm");
			Assert.Equal("Home", Application.loadedLevelName);
		}

		[Fact]
		public void AnAIBookBoughtInThePopupsShopSetsTheCharactersBehaviour()
		{
			Open("LauncherManager/btn_bazar");
			// unit[4] is where the hero stands in the first party; its AI button opens the AI
			// popup.
			Tap(Party1 + "unit[4]/m_goInfoRoot/m_goCharaRoot/m_sAIBtn");
			Tap("root_popup_AI(Clone)/OnOpenShop");
			Assert.Equal("防御の書", Text("PopupShopItem(Clone)/m_sGrid/00006/m_sItemName"));
			Tap("PopupShopItem(Clone)/m_sGrid/00006/Buy");
			Tap("Popup/m_sButtonGrid/Button0");
			// The bought book shows in the AI popup's list with a count of one before it is used.
			Assert.Equal("×1", Text("root_popup_AI(Clone)/grid/000031000031/item/m_sNum"));
			Tap("PopupShopItem(Clone)/OnClose");
			Tap("root_popup_AI(Clone)/grid/000031000031/item/m_sButton");
			Tap("Popup/m_sButtonGrid/Button0");
			Assert.Equal("防御の書", Text(Party1 + "unit[4]/m_goInfoRoot/m_goCharaRoot/m_sAI"));
			// Using the book sets behaviour 31 on the hero and consumes the only copy, so the item
			// key is gone; the 100-point price leaves 4900 of 5000.
			Assert.Equal(31, m_player.Charas[0].Behavior);
			Assert.False(m_player.Items.ContainsKey(31));
			Assert.Equal(4900, m_player.Items[Handlers.ALCHEMY_POINT]);
		}

		[Fact]
		public void AWeaponChosenOnTheEquipmentScreenIsSavedWithTheParty()
		{
			Open("LauncherManager/btn_bazar");
			Tap(Edit + "tab[1]");
			Tap(Edit + "m_sEquipInfo/m_sGrid/chara_01/OnGotoEquip");
			Tap(Menu + "m_status/types/MAIN_WEAPON/OnTap");
			// The swords by level, the shield not (no main weapon): the mithril sword is the second.
			Tap(Menu + "m_equipChoice/m_window/m_centerGridWindow/m_prefabPage(Clone)/1/m_icon");
			Assert.Equal("ミスリルソード", Text(Menu + "m_equipChoice/weapon/m_name"));
			// With the mithril sword chosen, the total cost label reads 5/, and the set button
			// carries the choice back to party edit.
			Tap(Menu + "m_equipChoice/OnChoiceEquipTap");
			Assert.Equal("5/", Text(Menu + "m_status/m_totalCost"));
			Tap(Menu + "m_status/m_equipSetButton");

			Assert.Equal("ミスリルソード", Text(Edit + "m_sEquipInfo/m_sGrid/chara_01/m_sWewapon"));
			Tap(Party1 + "Decide");
			// Equip[0], the main weapon slot, holds the mithril sword's id 2 once Decide sends the
			// party.
			Assert.Equal(2, m_player.PartyList[0].Members[0].Equip[0]);
		}

		[Fact]
		public void TheForgeSpendsTheMaterialAndPointsAndLevelsTheBaseUp()
		{
			OpenSmithy("OnPressEquipMix");
			Tap(Smith + "m_btnBaseSelect");
			Tap(Smith + "m_baseWindow/m_centerGridWindow/m_prefabPage(Clone)/0/m_icon");	// the long sword
			Tap(Smith + "m_materialWindow/m_centerGridWindow/m_prefabPage(Clone)/1/m_icon");	// the mithril sword
			Assert.Equal("+150", Text(Smith + "m_baseStatus/m_sExp"));	// a sword into a sword: half again
			// The mix costs 100 points; once confirmed, it takes 5000 down to 4900.
			Assert.Equal("100", Text(Smith + "m_mixCost/m_cost"));
			Tap(Smith + "m_mixCost/m_btmExec");
			Tap(Smith + "m_confirm/OnExecButton");
			// The show: a tap on its card, then on the level-up's figures.
			RunUntil(() => Shown(Smith + "m_rootManager/m_goTouchScreen"));
			// The card's touch screen is tapped at a screen corner through Input rather than by
			// path; the level-up figures are then tapped by their path.
			Input.Tap(Vector2.zero);
			RunUntil(() => Shown(Smith + "m_rootManager/m_sLevelUp/m_tauchScreen"));
			Tap(Smith + "m_rootManager/m_sLevelUp/m_tauchScreen");

			Assert.Equal("2", Text(Smith + "m_baseStatus/m_sLevel"));
			// The mithril sword (id 2) was the material and is gone; the long sword keeps id 1
			// with 150 experience, which shows as level 2.
			Assert.Equal(new long[] { 1, 3 }, m_player.Equips.Select(e => e.Id));
			Assert.Equal(150, m_player.Equips[0].Exp);
			Assert.Equal(4900, m_player.Items[Handlers.ALCHEMY_POINT]);
		}

		/// <summary>The equipment screen of the main party's leader, through party edit's equipment tab.</summary>
		void OpenEquipment()
		{
			Open("LauncherManager/btn_bazar");
			Tap(Edit + "tab[1]");
			Tap(Edit + "m_sEquipInfo/m_sGrid/chara_01/OnGotoEquip");
		}

		[Fact]
		public void TheCharacterChoiceOpensTheChosenCharactersEquipmentAfterAPartyEdit()
		{
			// Party edit leaves its edit state behind (no character chosen).
			Open("LauncherManager/btn_bazar", "LauncherManager/btn_menu", "HomeManager/GotoEquipCharaSelect");
			Tap(Hero);
			// The skill label shows the tapped character's data, so the menu did not open on party
			// edit's leftover state.
			Assert.Equal("スラッシュ", Text(Menu + "m_sSkillInfo/m_sSkillName"));
		}

		[Fact]
		public void PartyEditAfterTheCharacterChoicesEquipmentOpensAFreshCopyOfTheParties()
		{
			// Null stands for a program in which party edit has not been opened yet, the state
			// this path must handle.
			PartyEditManager.FriendPosiList = null;	// a restarted program: no party edit opened yet
			Open("LauncherManager/btn_menu", "HomeManager/GotoEquipCharaSelect", Hero, Menu + "OnExit", "LauncherManager/btn_home", "LauncherManager/btn_bazar");
			Assert.Equal("主人公", Text(Party1 + "unit[4]/m_goInfoRoot/m_goCharaRoot/m_sName"));
			// Party edit works on its own party object, not on the live GameStateManager.Party.
			Assert.NotSame(GameStateManager.Party, PartyEditManager.EditParty);
			Tap(Edit + "ExitConfirm");
			Assert.Equal(LauncherManager.EHomeType.eHOMEBASE, LauncherManager.m_eScene);
			// Exceptions elsewhere are allowed; only none whose stack runs through party edit
			// code.
			Assert.DoesNotContain(Player.Exceptions, e => e.StackTrace.Contains("PartyEdit"));
		}

		/// <summary>
		/// Opens the slot's choice list, picks the row's piece (a negative row means the none
		/// button, which empties the slot) and confirms.
		/// </summary>
		void ChooseWeapon(int row, string part = "MAIN_WEAPON")
		{
			Tap(Menu + "m_status/types/" + part + "/OnTap");
			if (row < 0) Tap(Menu + "m_equipChoice/OnWeaponNone");
			else Tap(Menu + "m_equipChoice/m_window/m_centerGridWindow/m_prefabPage(Clone)/" + row + "/m_icon");
			Tap(Menu + "m_equipChoice/OnChoiceEquipTap");
		}

		[Fact]
		public void ASwordAndAShieldFromTheCharacterChoiceChangeTheStatusAndAreCommitted()
		{
			Open("LauncherManager/btn_menu", "HomeManager/GotoEquipCharaSelect", Hero);
			ChooseWeapon(0);	// the long sword
			Tap(Menu + "m_status/types/SUB_WEAPON/OnTap");
			Tap(Menu + "m_equipChoice/m_window/m_centerGridWindow/m_prefabPage(Clone)/0/m_icon");
			Assert.Equal("ラウンドシールド", Text(Menu + "m_equipChoice/shield/m_name"));
			Tap(Menu + "m_equipChoice/OnChoiceEquipTap");
			Assert.Equal(new[] { "120", "60", "30", "(+20)" }, new[] { "hp[0]", "atk[0]", "def[0]", "def[1]" }.Select(n => Text(Menu + "m_status/" + n)));
			Tap(Menu + "m_status/m_equipSetButton");

			// The committed equip array: long sword id 1 as main weapon, shield id 3 as sub, and
			// four empty slots.
			Assert.Equal(new long[] { 1, 3, 0, 0, 0, 0 }, GameStateManager.Party.Find(1).GetChara(1).equip.ToArray());
			Assert.True(Shown(Hero));	// back at the character choice
		}

		[Fact]
		public void TheFlickTutorialHidesTheCharacterAloneUntilItsTipsAreRead()
		{
			m_player.Tutorial.Remove((int)ETutorial.eSUB_FLICK);	// the long sword has flicks
			Open("LauncherManager/btn_menu", "HomeManager/GotoEquipCharaSelect", Hero);
			Transform model = UnityEngine.Object.FindObjectOfType<EquipMenuManager>().transform.parent.Find("chara");
			// While the tutorial message waits, the character model is hidden but the status
			// buttons remain.
			Assert.False(model.gameObject.activeSelf);
			Assert.True(Shown(Menu + "m_status/types/MAIN_WEAPON/OnTap"));
			Tap(Menu + "m_tutorialMessage");
			Tap("PopupTutorialTips(Clone)");
			Assert.True(model.gameObject.activeSelf);
			// Reading the tips records the tutorial on the server as 1.
			Assert.Equal(1, m_player.Tutorial[(int)ETutorial.eSUB_FLICK]);
		}

		[Fact]
		public void TheEquipmentScreensListSortsByItsPopup()
		{
			OpenEquipment();
			Tap(Menu + "m_status/types/MAIN_WEAPON/OnTap");
			Tap(Menu + "m_equipChoice/m_window/OnSortPopup");
			Tap("PopupSort(Clone)/sort/ATK_DESC");
			Tap("PopupSort(Clone)/OnDecide");
			// After Decide, the window's sort label switches to ATK.
			Assert.Equal("ATK", Text(Menu + "m_equipChoice/m_window/sort"));
			Assert.Equal("60", Text(Menu + "m_equipChoice/m_window/m_centerGridWindow/m_prefabPage(Clone)/0/m_icon/m_sStatus"));	// the mithril sword first
		}

		[Fact]
		public void APresetKeepsTheEquipmentAndLoadsItBack()
		{
			OpenEquipment();
			// The mithril sword (row 1) as main and the shield as sub are saved to the first set
			// as {2, 3, 0, 0, 0, 0}.
			ChooseWeapon(1);
			ChooseWeapon(0, "SUB_WEAPON");
			Tap(Menu + "OnMysetSave");
			Tap(Menu + "m_sMysetWindow/m_sDecideBtn");	// the first set
			Assert.Equal(new long[] { 2, 3, 0, 0, 0, 0 }, m_player.Charas[0].Myset[1]);

			// With both slots emptied the cost is 0; loading the set restores 7, the mithril
			// sword's 5 plus 2 for the shield.
			ChooseWeapon(-1);
			ChooseWeapon(-1, "SUB_WEAPON");
			Assert.Equal("0/", Text(Menu + "m_status/m_totalCost"));
			Tap(Menu + "OnMysetLoad");
			Tap(Menu + "m_sMysetWindow/m_sDecideBtn");
			Assert.Equal("7/", Text(Menu + "m_status/m_totalCost"));
			Assert.Equal("ラウンドシールド", Text(Menu + "m_status/types/SUB_WEAPON/m_statusObject/m_name"));
		}

		[Fact]
		public void ACostExtensionItemRaisesTheCharactersCostLimitForADay()
		{
			// Item 2 is held so the popup can be shown to leave out items that are not cost
			// extensions.
			m_player.Items[2] = 1;	// an AP potion, no extension
			OpenEquipment();
			Tap(Menu + "m_status/m_costExtendButton");
			Assert.False(Shown(Menu + "m_status/m_itemUsePopup/m_grid/000002000002/m_sButton"));
			Tap(Menu + "m_status/m_itemUsePopup/m_grid/000500000500/m_sButton");
			Tap("Popup/m_sButtonGrid/Button0");
			// The limit reads 20 and the expiry label counts 23 remaining hours.
			Assert.Equal("20", Text(Menu + "m_status/m_limitCost"));
			Assert.StartsWith("コスト拡張中　あと23時間", Text(Menu + "m_status/m_costExtendExpire"));
			Assert.False(Shown(Menu + "m_status/m_itemUsePopup"));
			Assert.Equal(Handlers.EXTEND_COST, m_player.Charas[0].Extend);
			// Item 500, the single extension, is used up.
			Assert.False(m_player.Items.ContainsKey(500));

			// The server extends with the extension item alone.
			Wait(() => NetworkManager.EquipCapacityExtend(2, 2));
			// After the request, Charas[1] has no extension and the AP potion count stays at 1.
			Assert.Equal(0, m_player.Charas[1].Extend);
			Assert.Equal(1, m_player.Items[2]);
		}

		/// <summary>The smithy's root, and one of its screens by its stall's button.</summary>
		void OpenSmithy(string button)
		{
			Open("LauncherManager/btn_menu", "HomeManager/GotoEquipMixRoot", "HomeManager/EquipMixRoot/" + button);
		}

		[Fact]
		public void EvolutionTurnsTheBaseIntoTheRecipesResultForItsMaterialsAndPrice()
		{
			OpenSmithy("OnPressEquipEvol");
			const string Evol = "HomeManager/EquipEvolManager/";
			// The long sword's recipe yields the mithril sword at a price of 500 points.
			Tap(Evol + "m_baseWIndow/m_centerGridWindow/m_prefabPage(Clone)/0/m_icon");	// the long sword
			Assert.Equal("ミスリルソード", Text(Evol + "m_baseStatus/m_sResultName"));
			Assert.Equal("500", Text(Evol + "m_cost/m_cost"));
			Tap(Evol + "m_cost/m_btmExec");
			Tap("PopupEquipMix01(Clone)/OnExecButton");
			RunUntil(() => Shown(Evol + "m_rootManager/m_goTouchScreen"));
			Wait(() => Input.Tap(Vector2.zero));

			// Evolution keeps the piece and changes its cn from 10001 to 10004; three of the five
			// ore are spent, and 500 points leave 4500.
			Assert.Equal(10004, m_player.Equips[0].Cn);
			Assert.Equal(2, m_player.Materials[1]);
			Assert.Equal(4500, m_player.Items[Handlers.ALCHEMY_POINT]);
		}

		[Fact]
		public void TheCreatorPutsAModifierStoneOnAPiece()
		{
			OpenSmithy("GotoCreator");
			const string Creator = "HomeManager/CreatorManager/";
			Tap(Creator + "m_baseWindow/m_centerGridWindow/m_prefabPage(Clone)/0/m_icon");	// the long sword
			Tap(Creator + "m_palnWindow/m_centerGridWindow/m_prefabPage(Clone)/0/OnButtonClick");
			// The first plan uses the stone held in Modifiers[1] and costs 300.
			Assert.Equal("炎の紋章", Text(Creator + "m_status/m_sModifierName"));
			Assert.Equal("300", Text(Creator + "m_cost/m_cost"));
			Tap(Creator + "m_cost/m_btmExec");
			Tap(Creator + "m_confirm/OnExecButton");
			RunUntil(() => Shown(Creator + "m_mixBackManager/m_goTouchScreen"));
			Wait(() => Input.Tap(Vector2.zero));

			// The long sword now carries modifier 1, the only stone is gone, and 5000 - 300 =
			// 4700.
			Assert.Equal(1, m_player.Equips[0].Modifier);
			Assert.False(m_player.Modifiers.ContainsKey(1));
			Assert.Equal(4700, m_player.Items[Handlers.ALCHEMY_POINT]);
		}

		[Fact]
		public void ShortAlchemyPointsAreBoughtInTheShopAndTheMixGoesOn()
		{
			// 40 points against the 100-point mix leaves the player 60 short, the shortfall the
			// popup reports.
			m_player.Items[Handlers.ALCHEMY_POINT] = 40;
			OpenSmithy("OnPressEquipMix");
			Tap(Smith + "m_btnBaseSelect");
			Tap(Smith + "m_baseWindow/m_centerGridWindow/m_prefabPage(Clone)/0/m_icon");
			Tap(Smith + "m_materialWindow/m_centerGridWindow/m_prefabPage(Clone)/1/m_icon");
			Tap(Smith + "m_mixCost/m_btmExec");
			Assert.StartsWith("錬金ポイントが60足りません。", Text("PopupAddRenkin(Clone)/m_sMessage"));
			Tap("PopupAddRenkin(Clone)/OnBuy");
			// Row 00010 is the 1000-point pack; buying it takes 40 to 1040 without yet spending
			// anything on the mix.
			Assert.Equal("錬金ポイント1000", Text("PopupShopItem(Clone)/m_sGrid/00010/m_sItemName"));
			Tap("PopupShopItem(Clone)/m_sGrid/00010/Buy");
			Tap("Popup/m_sButtonGrid/Button0");
			// Bought, the mix goes on to its confirmation.
			Assert.Equal(1040, m_player.Items[Handlers.ALCHEMY_POINT]);
			Assert.Equal("以下の装備を使って合成しますか？", Text(Smith + "m_confirm/m_sMessage1"));
		}

		[Fact]
		public void TheMaterialListShowsWhatIsHeldAndASaleGivesTheVendPrice()
		{
			Open("LauncherManager/btn_menu", "HomeManager/GotoMaterialList");
			// The five iron ore from the constructor show as a count of five.
			Assert.Equal("×5", Text("HomeManager/MaterialListManager/m_materialWindow/m_centerGridWindow/m_prefabPage(Clone)/0/m_num"));
			Tap("LauncherManager/btn_back");
			Tap("HomeManager/GotoMaterialSell");
			const string Sell = "HomeManager/MaterialSellManager/";
			Tap(Sell + "m_materialWindow/m_centerGridWindow/m_prefabPage(Clone)/0/m_btnIcon");
			// One up on the ones digit asks for 2 ore, worth 20 points, so each ore sells for 10.
			Tap(Sell + "m_materialInfo/digit[0]/up");
			Assert.Equal("20", Text(Sell + "m_materialInfo/m_addPoint"));
			Tap(Sell + "m_materialInfo/m_btnReady");
			Tap(Sell + "m_materialReady/OnSellExecute");
			// Sold: 5 - 2 = 3 ore and 5000 + 20 points, and the list's count follows.
			Assert.Equal(3, m_player.Materials[1]);
			Assert.Equal(5020, m_player.Items[Handlers.ALCHEMY_POINT]);
			Assert.Equal("×3", Text(Sell + "m_materialWindow/m_centerGridWindow/m_prefabPage(Clone)/0/m_num"));
		}

		[Fact]
		public void TheEquipmentSaleSellsAPieceForItsVendPriceButNotAWornOne()
		{
			// A shield worn in the main party cannot be picked for sale; its icon button is
			// disabled.
			m_player.PartyList[0].Members[0].Equip[1] = 3;	// the hero wears the shield
			Open("LauncherManager/btn_menu", "HomeManager/GotoEquipSell");
			const string Sell = "HomeManager/EquipSellManager/", Page = Sell + "m_equipWindow/m_centerGridWindow/m_prefabPage(Clone)/";
			Assert.False(Screen_.Find(Page + "1/m_icon").GetComponent<UIButton>().isEnabled);	// the shield
			Tap(Page + "2/m_icon");	// the mithril sword
			Tap(Sell + "m_btnReady");
			// The mithril sword sells for 300 points, so 5000 becomes 5300.
			Assert.Equal("300", Text(Sell + "m_sellReady/m_getPoint"));
			Tap(Sell + "m_sellReady/OnSellExecute");
			Assert.Equal(new long[] { 1, 3 }, m_player.Equips.Select(e => e.Id));
			Assert.Equal(5300, m_player.Items[Handlers.ALCHEMY_POINT]);
			// Three pieces less the one sold leaves two held.
			Assert.Equal("2/100", Text(Sell + "m_equipWindow/m_labHave"));
		}

		[Fact]
		public void TheModifierListShowsTheStonesHeld()
		{
			// A second kind of stone, three of them, beside the one from the constructor.
			m_player.Modifiers[2] = 3;
			Open("LauncherManager/btn_menu", "HomeManager/GotoModifierList");
			const string List = "HomeManager/ModifierListManager/m_planWindow/";
			Assert.Equal("2/4", Text(List + "m_labHave"));
			Assert.Equal("×1 ×3", Text(List + "m_centerGridWindow/m_prefabPage(Clone)/0/m_sNum") + " " + Text(List + "m_centerGridWindow/m_prefabPage(Clone)/1/m_sNum"));
		}

		[Fact]
		public void TheModifierSaleSellsAStoneForItsVendPrice()
		{
			Open("LauncherManager/btn_menu", "HomeManager/GotoModifierSell");
			const string Sell = "HomeManager/ModifierSellManager/";
			Tap(Sell + "m_planWindow/m_centerGridWindow/m_prefabPage(Clone)/0/OnButtonClick");
			Tap(Sell + "m_btnReady");
			Assert.Equal("100", Text(Sell + "m_sellReady/m_getPoint"));
			// The only stone sells for 100, leaving no stones and 5100 points; the held label
			// drops to 0/0.
			Tap(Sell + "m_sellReady/OnSellExecute");
			Assert.False(m_player.Modifiers.ContainsKey(1));
			Assert.Equal(5100, m_player.Items[Handlers.ALCHEMY_POINT]);
			Assert.Equal("0/0", Text(Sell + "m_planWindow/m_labHave"));
		}

		[Fact]
		public void TheSortPopupOrdersAListAndKeepsTheChoice()
		{
			OpenSmithy("OnPressEquipMix");
			Tap(Smith + "m_btnBaseSelect");
			Tap(Smith + "m_baseWindow/OnSortPopup");
			Tap("PopupSort(Clone)/sort/ATK_DESC");
			Tap("PopupSort(Clone)/OnDecide");
			Assert.Equal("ATK", Text(Smith + "m_baseWindow/sort"));
			Assert.Equal("60", Text(Smith + "m_baseWindow/m_centerGridWindow/m_prefabPage(Clone)/0/m_icon/m_sStatus"));
			// The popup's choice is saved for the mix base list, so EquipSort reads ATK descending
			// back afterwards.
			Assert.Equal(EquipSort.ESortType.eATK_DESC, EquipSort.LoadParam(EquipSort.ESaveGroup.eMIX_BASE).m_sortType);
		}

		/// <summary>A formation of the main party with the hero alone wearing the piece as main weapon, as party edit sends it.</summary>
		static void SendFormation(long weapon)
		{
			// Builds the request party edit sends, registers it and waits; the server's party then
			// shows whether it took the weapon.
			var api = new APICharaPartyFormation();
			var hero = new FormationInfo.CharaInfo(1, 1, 0, 4, new CharaEquipInfo(new[] { weapon }));
			api.Init(1, new FormationInfo { party_no = 1, leader_no = 1, chara = new System.Collections.Generic.List<FormationInfo.CharaInfo> { hero } });
			Wait(() => NetworkManager.Regist(api));
		}

		[Fact]
		public void EquipmentOverTheCostLimitIsNotSavedUnlessAnExtensionRuns()
		{
			// AddEquip returns the new piece, and its id is what the formation sends.
			long great = m_player.AddEquip(10007).Id;	// cost 12 against the hero's 10
			// Sorting the equipment menu by cost descending puts the 12-cost piece in row 0.
			var byCost = new EquipSort.EquipSortFilter { m_sortType = EquipSort.ESortType.eCOST_DESC };
			EquipSort.SaveParam(EquipSort.ESaveGroup.eEQUIP_MENU, byCost);
			OpenEquipment();
			ChooseWeapon(0);
			Assert.Equal("12/", Text(Menu + "m_status/m_totalCost"));
			// At 12 against a limit of 10 the set button is disabled, and leaving asks whether to
			// go back without saving.
			Assert.False(Screen_.Find(Menu + "m_status/m_equipSetButton").GetComponent<UIButton>().isEnabled);
			Tap(Menu + "OnExit");
			Assert.Equal("コストオーバーしています。\r\n保存せずに戻りますか？", Text("Popup/m_sContent"));

			// The server refuses it too, until the hero's cost is extended (while the extension lasts).
			SendFormation(great);
			Assert.Equal(0, m_player.PartyList[0].Members[0].Equip[0]);
			m_player.Charas[0].Extend = Handlers.EXTEND_COST;
			// An extension whose expiry passed a second ago does not count; one that lasts another
			// hour lets the 12-cost sword be saved.
			m_player.Charas[0].ExtendExpire = DateTime.Now.AddSeconds(-1);
			SendFormation(great);
			Assert.Equal(0, m_player.PartyList[0].Members[0].Equip[0]);
			m_player.Charas[0].ExtendExpire = DateTime.Now.AddHours(1);
			SendFormation(great);
			Assert.Equal(great, m_player.PartyList[0].Members[0].Equip[0]);
		}

		[Fact]
		public void EvolutionWithoutTheRecipesMaterialsIsRefused()
		{
			m_player.Materials[1] = 2;	// the recipe asks for 3
			OpenSmithy("OnPressEquipEvol");
			const string Evol = "HomeManager/EquipEvolManager/";
			Tap(Evol + "m_baseWIndow/m_centerGridWindow/m_prefabPage(Clone)/0/m_icon");
			Tap(Evol + "m_cost/m_btmExec");
			// Refused, nothing changes: the piece keeps cn 10001, the two ore stay, and no points
			// are taken.
			Assert.Equal("進化できません", Text("Popup/m_sContent"));
			Assert.Equal(10001, m_player.Equips[0].Cn);
			Assert.Equal(2, m_player.Materials[1]);
			Assert.Equal(5000, m_player.Items[Handlers.ALCHEMY_POINT]);
		}

		[Fact]
		public void ASaleCountsNoMoreThanIsHeld()
		{
			Open("LauncherManager/btn_menu", "HomeManager/GotoMaterialSell");
			const string Sell = "HomeManager/MaterialSellManager/";
			Tap(Sell + "m_materialWindow/m_centerGridWindow/m_prefabPage(Clone)/0/m_btnIcon");
			Tap(Sell + "m_materialInfo/digit[1]/up");	// ten asked, five held
			// The screen caps the ten at the five held: 5 × 10 = 50 points.
			Assert.Equal("50", Text(Sell + "m_materialInfo/m_addPoint"));

			// Sent straight to the server, a count of 6 against the 5 held is refused whole: no
			// ore leave and no points come.
			Wait(() => NetworkManager.InventorySellMaterial(new InventoryMaterialInfo { cn = 1, count = 6 }));
			Assert.Equal(5, m_player.Materials[1]);
			Assert.Equal(5000, m_player.Items[Handlers.ALCHEMY_POINT]);
		}

		[Fact]
		public void ASwitchChangesTheMembersItNamesAndTheMainParty()
		{
			Open();
			// Both requests go to the server directly; the hero, alone in party 1, takes behaviour
			// 30 and keeps position 4, and both the server and the client show party 2 as main.
			Wait(() => NetworkManager.SwitchEnableAI(1, 1, 30));
			Wait(() => NetworkManager.SetMainParty(2));
			PlayerState.Member hero = m_player.PartyList[0].Members.Single();
			Assert.Equal(30, hero.Behavior);
			Assert.Equal(4, hero.Position);
			Assert.Equal(2, m_player.MainParty);
			Assert.Equal(2, GameStateManager.Party.main_no);
		}
	}
}
