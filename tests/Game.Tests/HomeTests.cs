using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Home and its screens as the program runs them: a player past the tutorial's first quests
	// starts the game from the title and reaches Home.
	public class HomeTests : SceneTest
	{
		/// <summary>A known player who has cleared the tutorial's main steps (the first quests, the menu and the mix).</summary>
		protected PlayerState PastTutorial(int lastStep = (int)ETutorial.eMAIN_MIX)
		{
			PlayerState p = PlayerState.New(7, "device-guid", () => DateTime.Now, 50);
			p.Name = "アルス";
			for (int cn = 1; cn <= lastStep; cn++) p.Tutorial[cn] = 1;
			foreach (int cn in new[] { 1, 2 }) p.Quests[cn] = new PlayerState.Quest { Clear = 1 };
			m_server.Player = p;
			GameStateManager.UserID = 7;
			GameStateManager.GUID = "device-guid";
			return p;
		}

		/// <summary>From the title to Home, its menu loaded and the game waiting.</summary>
		protected void StartAtHome()
		{
			LauncherManager.Reset();
			Application.LoadLevel("Title");
			RunUntil(() => GameObject.Find("TitleManager/m_sTouchScreen") != null);
			UICamera.Click(GameObject.Find("TitleManager/m_sTouchScreen"));
			RunUntil(() => UnityEngine.Object.FindObjectOfType<HomeManagerBase>() != null);
			Settle();
		}

		/// <summary>Runs frames until nothing loads and nothing waits on the server.</summary>
		protected static void Settle()
		{
			int quiet = 0;
			for (int i = 0; i < 3000 && quiet < 60; i++)
			{
				Player.Frame();
				System.Threading.Thread.Sleep(1);
				quiet = Application.isLoadingLevel || WWW.pending > 0 || NetworkManager.IsExec() ? 0 : quiet + 1;
			}
		}

		static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

		static bool Shown(string path) { return Screen_.Find(path) != null; }

		[Fact]
		public void HomeCollectsTheDaysLoginBonusThenOpensTheNewsAndTheMissions()
		{
			PlayerState p = PastTutorial();
			StartAtHome();
			Assert.Equal(new[] { "Title", "Home", "HomeBase", "LoginBonus" }, m_scenes);
			Assert.Equal("錬金ポイント×1000をプレゼントボックスに送りました。", Text("Popup/m_sContent"));
			Assert.Equal(1, p.BonusCount);
			// The welcome presents and the day's bonus wait in the box; the second player asks to be friends.
			Assert.Equal("5", Text("LauncherManager/btn_present/number"));
			Assert.Equal("1", Text("LauncherManager/btn_friend/number"));

			Click("Popup/m_sButtonGrid/Button0");
			Settle();
			Assert.Null(UnityEngine.Object.FindObjectOfType<LoginBonusManager>());
			Assert.EndsWith("newsLogin", UnityEngine.Object.FindObjectOfType<Webview>().m_Url);
			Assert.True(Shown("LauncherManager/m_sUserInfoWindow/mission_list/m_sGrid/01_0000001"));
			Assert.Equal("000000007", Text("LauncherManager/m_sUserInfoWindow/m_sFriendCode"));

			// Back at the home base the same day: nothing more to collect.
			Click("LauncherManager/btn_present");
			Settle();
			Click("LauncherManager/btn_home");
			Settle();
			Assert.Equal(2, Calls("loginbonus/Collect"));
			Assert.Equal(1, p.BonusCount);
			Assert.Null(UnityEngine.Object.FindObjectOfType<LoginBonusManager>());
		}

		[Fact]
		public void AClearedMissionsRewardIsClaimedIntoThePresentBox()
		{
			PlayerState p = PastTutorial();
			p.Missions[100001] = new PlayerState.Mission { Count = 1, Clear = 1 };
			StartAtHome();
			Click("Popup/m_sButtonGrid/Button0");
			Settle();
			Assert.Equal("1", Text("LauncherManager/btn_userinfo/badge/number"));

			// The cleared mission comes first; its reward button is on, the other's is off.
			Assert.False(GameObject.Find("LauncherManager/m_sUserInfoWindow/mission_list/m_sGrid/01_0000002/m_sGetButton").GetComponent<UIButton>().isEnabled);
			Click("LauncherManager/m_sUserInfoWindow/mission_list/m_sGrid/00_0000001/m_sGetButton");
			Settle();
			Assert.Equal(1, p.Missions[100001].RewardGet);
			Assert.Contains(p.Presents, x => x.Cn == 1 && x.Count == 100);
			Assert.Equal("×100", Text("LauncherManager/m_sUserInfoWindow/mission_list/m_sResult/m_sBonus/m_sBonusName"));
			Assert.False(Shown("LauncherManager/m_sUserInfoWindow/mission_list/m_sGrid/00_0000001"));
			Assert.Equal("6", Text("LauncherManager/btn_present/number"));
		}

		/// <summary>Home with the login bonus card and its windows closed.</summary>
		protected void AtHomeBase()
		{
			StartAtHome();
			Click("Popup/m_sButtonGrid/Button0");
			Settle();
			Click("LauncherManager/m_sUserInfoWindow/btn_close");
			Settle();
		}

		[Fact]
		public void PresentsOpenOneAllButEquipmentAndTheRestIntoTheInventory()
		{
			PlayerState p = PastTutorial();
			AtHomeBase();
			Click("LauncherManager/btn_present");
			Settle();
			const string list = "HomeManager/PresentManager/list/grid/";
			Assert.Equal("5/250", Text("HomeManager/PresentManager/m_sPresentLimit"));
			Assert.Equal(1, p.Tutorial[(int)ETutorial.eSUB_PRESENT]);	// its tutorial shows once

			Click("HomeManager/PresentManager/OnAllReceiveWithoutCard");
			Settle();
			// The equipment stays in the box; the items and the material are held now.
			Assert.Equal(new[] { 100001 }, p.Presents.Select(x => x.Cn));
			Assert.Equal(50, p.Items[1]);
			Assert.Equal(1000, p.Items[7]);
			Assert.Equal(3, p.Materials[2]);
			Assert.Equal(1, GameStateManager.Inventory.GetItemCount(20));
			Assert.Equal("ようこそ！ ロングソード", Text(list + "00002/m_sName"));
			Assert.False(Shown(list + "00001"));

			Click(list + "00002/OnReceiveButton");
			Settle();
			Assert.Empty(p.Presents);
			Assert.Equal(100001, p.Equips.Single().Cn);
			Assert.True(Shown("HomeManager/PresentManager/m_sListEmptyText"));
			Assert.Equal("0/250", Text("HomeManager/PresentManager/m_sPresentLimit"));
		}

		[Fact]
		public void FriendsApproveRefuseSearchAskAndSetTheMap()
		{
			PlayerState p = PastTutorial();
			p.Items[20] = 1;	// a map to set for friends
			AtHomeBase();
			Click("LauncherManager/btn_friend");
			Settle();
			const string screen = "HomeManager/FriendManager/";
			string request = screen + "m_sRequestInfo.sGrid/m_sRequestInfo.goListItem(Clone)/", friend = screen + "m_sFriendInfo.sGrid/m_sFriendInfo.goListItem(Clone)/";
			Assert.Equal("旅の剣士", Text(request + "m_sName"));
			Assert.Equal("0/30", Text(screen + "m_sFriendLimit"));

			// Approved, the second player is a friend; parted, the two no longer know each other.
			Click(request + "OnApproval");
			Settle();
			Assert.Equal(PlayerState.FRIEND, p.Friends[PlayerState.SecondId]);
			Assert.Equal("旅の剣士", Text(friend + "m_sName"));
			Assert.False(Shown(request + "m_sName"));
			Assert.Equal("1/30", Text(screen + "m_sFriendLimit"));
			Click(friend + "OnGoodbye");
			Click("Popup/m_sButtonGrid/Button0");
			Settle();
			Assert.Empty(p.Friends);
			Assert.False(Shown(friend + "m_sName"));

			// Found by the code typed in, and asked: the request is kept until the other answers.
			Screen_.Input(screen + "m_sFriendSearch/m_sCodeText").value = "000900001";
			Click(screen + "Search");
			Settle();
			Assert.Equal("旅の剣士", Text(screen + "m_sFriendSearch/m_sInfo/m_sName"));
			Click(screen + "m_sFriendSearch/m_sInfo/Request");
			Settle();
			Assert.Equal(PlayerState.REQUEST, p.Friends[PlayerState.SecondId]);

			Click(screen + "OnClipboard");
			Assert.Equal("000000007", ClipboardHelper.clipBoard);

			Click(screen + "m_sMap/m_sGrid/m_goPrefab(Clone)/OnDecide");
			Settle();
			Assert.Equal(20, p.BindItem);
			Assert.Equal("古代遺跡\r\nの地図", Text(screen + "m_sMap/m_sMapName"));
		}

		[Fact]
		public void TheRankingListsTheServersPlayersByPointsWithItsHistoryAndRewards()
		{
			PlayerState p = PastTutorial();
			p.RankingPoints[1] = 120;
			AtHomeBase();
			Click("LauncherManager/btn_ranking");
			Settle();
			const string screen = "HomeManager/RankingManager/";
			Assert.Equal("旅の剣士", Text(screen + "list_top/m_sGrid/0000000000/m_sUserName"));
			Assert.Equal("300", Text(screen + "list_top/m_sGrid/0000000000/m_sPoint"));
			Assert.Equal("アルス", Text(screen + "list_top/m_sGrid/0000000001/m_sUserName"));
			Assert.Equal("2", Text(screen + "m_sMyInfo/m_sNow.sRank"));

			// The friends' tab: the player alone until the second player is a friend.
			Click(screen + "tab_friend");
			Settle();
			Assert.False(Shown(screen + "list_top"));
			Assert.Equal("アルス", Text(screen + "list_friend/m_sGrid/0000000000/m_sUserName"));
			Assert.False(Shown(screen + "list_friend/m_sGrid/0000000001"));

			Click(screen + "OpenRewardWindow");
			Assert.True(Shown(screen + "m_sRewardWnd"));
			Click(screen + "m_sRewardWnd/OnClose");
			Click(screen + "OpenHistoryWindow");
			Click(screen + "m_sHistoryWnd/m_sGrid/2020-01-01 00:00:00/OnSelect");
			Settle();
			Assert.Equal(1, Calls("ranking/List"));	// the ranking on screen is not asked for again
			Assert.False(Shown(screen + "m_sHistoryWnd"));
		}

		[Fact]
		public void TheNameChangesToTheOneTypedIn()
		{
			PlayerState p = PastTutorial();
			AtHomeBase();
			Click("LauncherManager/btn_name");
			Settle();
			Screen_.Input("HomeManager/NameChangeManager/m_sUserName").value = "リーナ";
			Click("HomeManager/NameChangeManager/m_sDecideButton");
			Settle();
			Assert.Equal("リーナ", p.Name);
			Assert.Equal("リーナ", Text("LauncherManager/btn_userinfo/m_sName"));
			Assert.Equal("リーナ", MasterData.Chara.Find(1).name);
		}

		[Fact]
		public void TheMenuListsTheItemsHeldAndOpensTheScenarioListAndTheSerialCodesCampaign()
		{
			PlayerState p = PastTutorial();
			p.Items[12] = 3;
			AtHomeBase();
			Click("LauncherManager/btn_menu");
			Settle();
			Assert.Equal(1, p.Tutorial[(int)ETutorial.eSUB_MENU]);
			Click("HomeManager/MenuListManager/OnItemList");
			Settle();
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<ItemUsePopupInfo>(), row => row.GetComponentsInChildren<UILabel>().Any(l => l.text == "回復薬"));
			Click("m_goItemPrefab(Clone)/OnClose");

			Click("HomeManager/MenuListManager/OnScenarioList");
			Settle();
			Assert.Equal("メインストーリー", Text("m_goScenarioPrefab(Clone)/pages/grid/eMain/m_sTitle"));
			Click("m_goScenarioPrefab(Clone)/OnClose");

			Click("HomeManager/MenuListManager/serialcode/m_sGrid/SerialcodeItem(Clone)/OpenURL");
			Settle();
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<Webview>(), w => w.m_Url == "https://campaign.example/serialcode");
		}

		[Fact]
		public void BeforeTheMixTutorialHomeLeavesOnlyTheMenuButtonOn()
		{
			PastTutorial((int)ETutorial.eMAIN_3RD_QUEST);
			StartAtHome();
			Assert.True(GameObject.Find("LauncherManager/btn_menu").GetComponent<UIButton>().isEnabled);
			Assert.False(GameObject.Find("LauncherManager/btn_present").GetComponent<UIButton>().isEnabled);
			Assert.False(GameObject.Find("LauncherManager/btn_continue").GetComponent<UIButton>().isEnabled);
			Assert.True(UnityEngine.Object.FindObjectOfType<LauncherManager>().m_goArrowMix.activeSelf);
		}
	}
}
