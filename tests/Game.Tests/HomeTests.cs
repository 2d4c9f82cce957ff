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
			// Slots 1 to lastStep hold 1. An earlier step, as in the last test, leaves the steps
			// after it uncleared.
			for (int cn = 1; cn <= lastStep; cn++) p.Tutorial[cn] = 1;
			foreach (int cn in new[] { 1, 2 }) p.Quests[cn] = new PlayerState.Quest { Clear = 1 };
			m_server.Player = p;
			GameStateManager.UserID = 7;
			GameStateManager.GUID = "device-guid";
			GameStateManager.Ranking = null;	// the game starts anew: no ranking read yet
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

		/// <summary>Runs frames until nothing loads and nothing waits on the server (for a minute at most).</summary>
		protected static void Settle()
		{
			int quiet = 0;
			// Sixty quiet frames in a row end the wait, and a load, a pending download or a
			// request starts the count again. At sixty seconds it returns anyway, and the checks
			// after it fail instead.
			for (var clock = System.Diagnostics.Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < 60 && quiet < 60; )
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
			// Home loads its base and then the login bonus, in this order.
			Assert.Equal(new[] { "Title", "Home", "HomeBase", "LoginBonus" }, m_scenes);
			Assert.Equal("錬金ポイント×1000をプレゼントボックスに送りました。", Text("Popup/m_sContent"));
			Assert.Equal(1, p.BonusCount);
			// The welcome presents and the day's bonus wait in the box; the second player asks to be friends.
			Assert.Equal("6", Text("LauncherManager/btn_present/number"));
			Assert.Equal("1", Text("LauncherManager/btn_friend/number"));

			Click("Popup/m_sButtonGrid/Button0");
			Settle();
			Assert.Null(UnityEngine.Object.FindObjectOfType<LoginBonusManager>());
			Assert.EndsWith("newsLogin", UnityEngine.Object.FindObjectOfType<Webview>().m_Url);
			Click("PopupWeb(Clone)/Dismiss");
			Settle();
			Assert.Null(UnityEngine.Object.FindObjectOfType<Webview>());
			Assert.True(Shown("LauncherManager/m_sUserInfoWindow/mission_list/m_sGrid/01_0000001"));
			// The friend code is the user id padded to nine digits, so id 7 gives "000000007".
			Assert.Equal("000000007", Text("LauncherManager/m_sUserInfoWindow/m_sFriendCode"));

			// Back at the home base the same day: nothing more to collect.
			Click("LauncherManager/btn_present");
			Settle();
			Click("LauncherManager/btn_home");
			Settle();
			// Collect is called again at the home base, but the same day gives no second bonus.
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
			// One mission cleared and not yet claimed shows as a badge of 1.
			Assert.Equal("1", Text("LauncherManager/btn_userinfo/badge/number"));

			// The cleared mission comes first; its reward button is on, the other's is off.
			Assert.False(GameObject.Find("LauncherManager/m_sUserInfoWindow/mission_list/m_sGrid/01_0000002/m_sGetButton").GetComponent<UIButton>().isEnabled);
			Click("LauncherManager/m_sUserInfoWindow/mission_list/m_sGrid/00_0000001/m_sGetButton");
			Settle();
			Assert.Equal(1, p.Missions[100001].RewardGet);
			Assert.Contains(p.Presents, x => x.Cn == 1 && x.Count == 100);
			Assert.Equal("×100", Text("LauncherManager/m_sUserInfoWindow/mission_list/m_sResult/m_sBonus/m_sBonusName"));
			Assert.False(Shown("LauncherManager/m_sUserInfoWindow/mission_list/m_sGrid/00_0000001"));
			// The reward goes into the box, so 6 presents become 7.
			Assert.Equal("7", Text("LauncherManager/btn_present/number"));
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
		public void TheHomeBaseShowsTheNoticesBannersPictures()
		{
			PastTutorial();
			AtHomeBase();
			const string grid = "HomeManager/banner/m_sScrollView/m_sGrid/";
			Assert.Equal("event", GameObject.Find(grid + "00000/m_sTexture").GetComponent<UITexture>().mainTexture.name);
			Assert.Equal("news", GameObject.Find(grid + "00001/m_sTexture").GetComponent<UITexture>().mainTexture.name);
		}

		[Fact]
		public void PresentsOpenOneAllButEquipmentAndTheRestIntoTheInventory()
		{
			PlayerState p = PastTutorial();
			AtHomeBase();
			Click("LauncherManager/btn_present");
			Settle();
			const string list = "HomeManager/PresentManager/list/grid/";
			// The count of presents held, over the box's limit.
			Assert.Equal("6/250", Text("HomeManager/PresentManager/m_sPresentLimit"));
			Assert.Equal(1, p.Tutorial[(int)ETutorial.eSUB_PRESENT]);	// its tutorial shows once

			Click("HomeManager/PresentManager/OnAllReceiveWithoutCard");
			Settle();
			// The equipment stays in the box; the items and the material are held now.
			Assert.Equal(new[] { 10001 }, p.Presents.Select(x => x.Cn));
			Assert.Equal(50, p.Items[1]);
			Assert.Equal(1000, p.Items[7]);
			Assert.Equal(3, p.Materials[2]);
			Assert.Equal(1, p.Items[11]);	// the whale the blessing's price asks
			Assert.Equal(1, GameStateManager.Inventory.GetItemCount(20));
			Assert.Equal("ようこそ！ ロングソード", Text(list + "00002/m_sName"));
			Assert.False(Shown(list + "00001"));

			Click(list + "00002/OnReceiveButton");
			Settle();
			Assert.Empty(p.Presents);
			Assert.Equal(10001, p.Equips.Single().Cn);
			Assert.Equal("ロングソード", Text("HomeManager/PresentManager/m_gacha/m_trCardParent/m_goCardPrefab(Clone)/m_sName"));	// its card shows, then its detail
			// At most four taps are made, so a card that never closes cannot hold the test. A
			// piece's detail is closed by its button, and anything else by a tap at the middle.
			for (int tap = 0; tap < 4 && Shown("HomeManager/PresentManager/m_gacha"); tap++)
			{
				if (Shown("InfoArmor(Clone)")) Click("InfoArmor(Clone)/OnClose");	// a new piece's detail
				else Input.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
				Settle();
			}
			Assert.False(Shown("HomeManager/PresentManager/m_gacha"));
			// No exception was thrown by the card or its detail along the way.
			Assert.Empty(Player.Exceptions);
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
			// Approving moves the count from 0/30 to 1/30.
			Assert.Equal("1/30", Text(screen + "m_sFriendLimit"));
			Click(friend + "OnGoodbye");
			// Parting asks first, and Button0 confirms.
			Click("Popup/m_sButtonGrid/Button0");
			Settle();
			Assert.Empty(p.Friends);
			Assert.False(Shown(friend + "m_sName"));

			// Nothing typed, nothing is searched and no row shows; found by the code typed in, and asked:
			// the request is kept until the other answers, and the row goes (as it goes at a cancel).
			Click(screen + "Search");
			Settle();
			Assert.Equal(0, Calls("friend/Search"));
			Assert.False(Shown(screen + "m_sFriendSearch/m_sInfo"));
			Screen_.Input(screen + "m_sFriendSearch/m_sCodeText").value = "000900001";
			// Cancel closes the found row and asks nothing. Request closes it and leaves the
			// request, which is checked below.
			foreach (string answer in new[] { "Cancel", "Request" })
			{
				Click(screen + "Search");
				Settle();
				Assert.Equal("旅の剣士", Text(screen + "m_sFriendSearch/m_sInfo/m_sName"));
				Click(screen + "m_sFriendSearch/m_sInfo/" + answer);
				Settle();
				Assert.False(Shown(screen + "m_sFriendSearch/m_sInfo"));
			}
			Assert.Equal(PlayerState.REQUEST, p.Friends[PlayerState.SecondId]);

			Click(screen + "OnClipboard");
			// The code copied is the player's own, the same one shown at Home.
			Assert.Equal("000000007", ClipboardHelper.clipBoard);

			Click(screen + "m_sMap/m_sGrid/m_goPrefab(Clone)/OnDecide");
			Settle();
			// The map set is item 20, held from the start of this test.
			Assert.Equal(20, p.BindItem);
			Assert.Equal("古代遺跡\r\nの地図", Text(screen + "m_sMap/m_sMapName"));
		}

		[Fact]
		public void TheRankingListsTheServersPlayersByPointsWithItsHistoryAndRewards()
		{
			PlayerState p = PastTutorial();
			// 120 points against the second player's 300 put this player second.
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
			const string band = screen + "m_sRewardWnd/m_sReward/m_sTable/0000000001/";
			Assert.Equal("1位～10位", Text(band + "m_sRank"));
			Assert.Equal("ミスリルソード × 1", Text(band + "m_sGrid/RankingRewardListItemInfo(Clone)/m_sName"));
			Assert.Equal("100pt達成 ｘ 1000", Text(screen + "m_sRewardWnd/m_sAchieve/m_sGrid/0000000100/m_sName"));
			Click(screen + "m_sRewardWnd/OnClose");
			Click(screen + "OpenHistoryWindow");
			Click(screen + "m_sHistoryWnd/m_sGrid/2020-01-01 00:00:00/OnSelect");
			Settle();
			Assert.Equal(1, Calls("ranking/List"));	// the ranking on screen is not asked for again
			Assert.False(Shown(screen + "m_sHistoryWnd"));
		}

		[Fact]
		public void APlayersDetailOpensAndClosesFromAFriendsRowAndFromTheRanking()
		{
			PastTutorial();
			AtHomeBase();
			foreach (string[] way in new[]
			{
				new[] { "LauncherManager/btn_friend", "HomeManager/FriendManager/m_sRequestInfo.sGrid/m_sRequestInfo.goListItem(Clone)/OnDispDetail" },
				new[] { "LauncherManager/btn_ranking", "HomeManager/RankingManager/list_top/m_sGrid/0000000000/OnDispDetail" },
			})
			{
				Click(way[0]);
				Settle();
				Click(way[1]);
				Settle();
				Assert.Equal("旅の剣士", Text("InfoFriend(Clone)/m_sName"));
				Click("InfoFriend(Clone)/OnClose");
				Settle();
				Assert.False(Shown("InfoFriend(Clone)"));
			}
			Assert.Empty(Player.Exceptions);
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
			// The new name is also written into character 1 of the master data.
			Assert.Equal("リーナ", MasterData.Chara.Find(1).name);
		}

		[Fact]
		public void TheMenuListsTheItemsHeldAndOpensTheSerialCodesCampaign()
		{
			PlayerState p = PastTutorial();
			// Three of item 12 are held, listed as 回復薬.
			p.Items[12] = 3;
			AtHomeBase();
			Click("LauncherManager/btn_menulist");
			Settle();
			Assert.Equal(1, p.Tutorial[(int)ETutorial.eSUB_MENU]);
			Click("HomeManager/MenuListManager/OnItemList");
			Settle();
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<ItemUsePopupInfo>(), row => row.GetComponentsInChildren<UILabel>().Any(l => l.text == "回復薬"));
			Click("m_goItemPrefab(Clone)/OnClose");

			Click("HomeManager/MenuListManager/serialcode/m_sGrid/SerialcodeItem(Clone)/OpenURL");
			Settle();
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<Webview>(), w => w.m_Url == "https://campaign.example/serialcode");
		}

		/// <summary>From Home, with the login bonus collected, to the menu screen.</summary>
		void AtMenu()
		{
			AtHomeBase();
			Click("LauncherManager/btn_menulist");
			Settle();
		}

		[Fact]
		public void TheScenarioListTurnsToAClearedEpisodeAndReplaysItWithoutTheServer()
		{
			PastTutorial();
			AtMenu();
			const string window = "m_goScenarioPrefab(Clone)/", grid = window + "pages/grid/";
			Click("HomeManager/MenuListManager/OnScenarioList");
			Settle();
			Click(grid + "eMain");
			Settle();
			Assert.Equal("第1章", Text(grid + "001/m_sTitle"));
			Click(grid + "001");
			Settle();
			Assert.Equal("第1章\r\nはじまりの森", Text(window + "m_sTitle"));
			Assert.Equal("旅立ち", Text(grid + "001/m_sTitle"));
			Assert.Equal("森の奥へ", Text(grid + "002/m_sTitle"));
			// Back a page to the chapters, and forward again.
			Click(window + "m_sBackButton");
			Settle();
			Assert.Equal("メインストーリー", Text(window + "m_sTitle"));
			Click(grid + "001");
			Settle();

			Click(grid + "001");
			RunUntil(() => m_scenes.Contains("LoadADV"));
			// The scenario's asset is fetched, but a replay sends no start to the server.
			Assert.Equal(1, Calls("asset adv/scenario/0001_01.Android.dat"));
			Assert.Equal(0, Calls("quest/ScenarioStart"));
			Assert.True(ScenarioListManager.GotoScenario);	// the menu opens the list again on the way back
		}

		[Fact]
		public void TheEquipmentDictionaryShowsTheCardsOfWhatWasGotAndCountsEachCategory()
		{
			PlayerState p = PastTutorial();
			p.AddEquip(10001);
			AtMenu();
			const string window = "m_goEquipPrefab(Clone)/", grid = window + "m_sGrid/";
			Click("HomeManager/MenuListManager/OnEquipList");
			Settle();
			// One of six pieces has been got, and one of the three swords.
			Assert.Equal("1/6", Text(window + "m_sNum"));
			// The swords: the one got with its card and rarity, the others without.
			Assert.Equal("1/3", Text(window + "m_sNumInKind"));
			Assert.Equal("card_list_10001", GameObject.Find(grid + "001000010001/m_sCard").GetComponent<UITexture>().mainTexture.name);
			Assert.True(Shown(grid + "001000010001/star0"));
			Assert.False(Shown(grid + "001000010001/star1"));
			Assert.True(Shown(grid + "001000010006"));
			Assert.False(Shown(grid + "001000010006/m_sCard"));

			Click(window + "tab_shield");
			Assert.Equal("0/2", Text(window + "m_sNumInKind"));
			Assert.True(Shown(grid + "016000010002"));

			Click(window + "tab_weapon");
			Click(grid + "001000010001/OnDispDetail");
			Settle();
			Assert.Equal("ロングソード", Text("InfoArmor(Clone)/m_sName"));
		}

		[Fact]
		public void DownloadAllFetchesTheAssetsNotYetHeldOnce()
		{
			PastTutorial();
			AtMenu();
			const string window = "HomeManager/MenuListManager/download_all/";
			Assert.Equal(0, Calls("asset movie/OP_1.Android.dat"));
			Click(window + "m_sStartBtn");
			Settle();
			Assert.Equal(1, Calls("asset movie/OP_1.Android.dat"));
			Assert.Equal("完了", Text(window + "m_sStatus"));
			// Once the download is done, the start button stays off.
			Assert.False(GameObject.Find(window + "m_sStartBtn").GetComponent<UIButton>().isEnabled);
		}

		[Fact]
		public void HomeGoesBackThroughTheScreensItCameFromToTheHomeBase()
		{
			PastTutorial();
			AtHomeBase();
			// The list is cleared so only the scenes from here on are compared.
			m_scenes.Clear();
			Click("LauncherManager/btn_present");
			Settle();
			Click("LauncherManager/btn_friend");
			Settle();
			Click("LauncherManager/btn_back");
			Settle();
			Assert.Equal(LauncherManager.EHomeType.ePRESENT, UnityEngine.Object.FindObjectOfType<HomeManagerBase>().m_eSceneType);
			Click("LauncherManager/btn_back");
			Settle();
			// Back goes from Friend to Present and then to the base, leaving one Home manager and
			// an empty history.
			Assert.Equal(new[] { "Present", "Friend", "Present", "HomeBase" }, m_scenes);
			Assert.Single(UnityEngine.Object.FindObjectsOfType<HomeManagerBase>());
			Assert.Empty(LauncherManager.m_vPrevScene);
		}

		[Fact]
		public void BadgesHideAtNoneAndTheShopsCountsTheDrawsTheItemsHeldPayFor()
		{
			PlayerState p = PastTutorial();
			// With the box and the friends empty, their badges hide rather than show 0.
			p.Presents.Clear();
			p.Friends.Clear();
			// 12 held at 5 a draw pays for 2 draws, the number on the shop's badge.
			p.Items[1] = 12;	// the normal draw costs 5
			p.BonusDate = p.Now;	// today's bonus is in
			StartAtHome();
			Assert.False(Shown("LauncherManager/btn_present/number"));
			Assert.False(Shown("LauncherManager/btn_friend/number"));
			Assert.Equal("2", Text("LauncherManager/btn_shop/number"));
		}

		[Fact]
		public void AClaimedMissionLeavesTheListAndOneUnderwayShowsItsProgressWithoutABadge()
		{
			PlayerState p = PastTutorial();
			// A claimed mission leaves both lists, while the one at 2 of 3 stays under 01_ with
			// its button off.
			p.Missions[100001] = new PlayerState.Mission { Count = 1, Clear = 1, RewardGet = 1 };
			p.Missions[100002] = new PlayerState.Mission { Count = 2 };
			StartAtHome();
			Click("Popup/m_sButtonGrid/Button0");
			Settle();
			const string grid = "LauncherManager/m_sUserInfoWindow/mission_list/m_sGrid/";
			Assert.False(Shown(grid + "00_0000001"));
			Assert.False(Shown(grid + "01_0000001"));
			Assert.Equal("達成率 2/3", Text(grid + "01_0000002/m_sProgress"));
			Assert.False(GameObject.Find(grid + "01_0000002/m_sGetButton").GetComponent<UIButton>().isEnabled);
			Assert.False(Shown("LauncherManager/btn_userinfo/badge"));
		}

		[Fact]
		public void RefusingAllForgetsTheRequestsAndARequestSentIsListedNowhere()
		{
			PlayerState p = PastTutorial();
			AtHomeBase();
			Click("LauncherManager/btn_friend");
			Settle();
			const string screen = "HomeManager/FriendManager/", request = screen + "m_sRequestInfo.sGrid/m_sRequestInfo.goListItem(Clone)";
			Click(screen + "m_goAllRejectButton/RejectAll");
			Settle();
			Assert.Empty(p.Friends);
			Assert.False(Shown(request));
			Assert.True(Shown(screen + "m_sRequestInfo.goEmptyText"));
			Assert.False(Shown(screen + "m_goAllRejectButton"));

			// Asked by this player, the other is neither a friend nor a request here.
			p.Friends[PlayerState.SecondId] = PlayerState.REQUEST;
			Click("LauncherManager/btn_home");
			Settle();
			Click("LauncherManager/btn_friend");
			Settle();
			Assert.False(Shown(request));
			Assert.False(Shown(screen + "m_sFriendInfo.sGrid/m_sFriendInfo.goListItem(Clone)"));
			// A sent request does not count toward the friends' limit.
			Assert.Equal("0/30", Text(screen + "m_sFriendLimit"));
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
			Assert.False(Shown("HomeManager/banner"));
		}
	}
}
