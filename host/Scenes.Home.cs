// The scene table's Home area: the launcher scene "Home" (LauncherManager with its buttons, badges,
// user panel and mission window) and the screens it loads additively by EHomeType, each with the
// menu (HomeManagerBase) that the launcher finds, closes and destroys, and the screen's manager
// under it (the home base holds the banners); the login bonus that Home adds over itself; the web
// page popup and the tips window that open over any screen.
using System;
using UnityEngine;
using EHomeType = LauncherManager.EHomeType;

public static partial class Scenes
{
	static void RegisterHome()
	{
		Application.RegisterScene("Home", roots => { GameScene(roots); Launcher((LauncherManager)roots[1]); }, typeof(BootStrap), typeof(LauncherManager));
		Menu("HomeBase", EHomeType.eHOME, typeof(HomeManager), r => Banners(Part<Launcher_BannerList>(r[0].transform, "banner")));
		Menu("Friend", EHomeType.eFRIEND, typeof(HomeManager), r => Friend((FriendManager)r[1]), typeof(FriendManager));
		Menu("Present", EHomeType.ePRESENT, typeof(HomeManager), r => Present((PresentManager)r[1]), typeof(PresentManager));
		Menu("MenuList", EHomeType.eMENULIST, typeof(HomeManager), r => MenuList((MenuListManager)r[1]), typeof(MenuListManager));
		Menu("NameChange", EHomeType.eNAMECHANGE, typeof(HomeManager), r => NameChange((NameChangeManager)r[1]), typeof(NameChangeManager));
		Menu("Ranking", EHomeType.eRANKING, typeof(HomeManager), r => Ranking((RankingManager)r[1]), typeof(RankingManager));
		// Screens whose scripts are not in src/: the menu alone.
		foreach (EHomeType type in new[] { EHomeType.eGACHA, EHomeType.eCOMBINE, EHomeType.eLIST })
			Menu(type.ToString().Substring(1), type, typeof(HomeManagerBase), null);
		Application.RegisterScene("LoginBonus", roots => LoginBonus((LoginBonusManager)roots[0]), typeof(LoginBonusManager));
		Resources.RegisterPrefab("UI/Common/PopupWeb", PopupWeb);
		Resources.RegisterPrefab("UI/Common/PopupTutorialTips", PopupTutorialTips);
	}

	/// <summary>The web page popup (the rules, the menu's links, the news, the review page): its close
	/// and the back button that shows when the page can go back.</summary>
	static void PopupWeb(GameObject popup)
	{
		Webview web = popup.AddComponent<Webview>();
		Wire(web, "Dismiss");
		Wire(web, "GoBack", web.m_btnBack);
	}

	/// <summary>The tips window (party edit's and the smithy's tutorial) covers the screen in front of
	/// it, and a touch turns its page (its OnClick). It opens at the top level, with its own UI root,
	/// whose camera takes the touches.</summary>
	static void PopupTutorialTips(GameObject popup)
	{
		popup.AddComponent<TutorialTipsWindowCommon>();
		popup.AddComponent<UICamera>();
		popup.AddComponent<BoxCollider>().size = new Vector3(Screen.width, Screen.height, 0f);
		popup.AddComponent<UIWidget>().depth = 100;
		popup.AddComponent<UIButton>();
	}

	/// <summary>The home base's banners: a plate a notice (its picture), in a row under a scroll view
	/// whose arrows follow the plates at its ends.</summary>
	static void Banners(Launcher_BannerList banners)
	{
		banners.m_goPlatePrefab = Prefab<Launcher_InfoBanner>("Launcher_InfoBanner");
		banners.m_sScrollView.movement = UIScrollView.Movement.Horizontal;
		banners.m_sScrollView.gameObject.AddComponent<UIPanel>();
		banners.m_sGrid.transform.SetParent(banners.m_sScrollView.transform, false);
		banners.m_sArrow.m_sScrollView = banners.m_sScrollView;
		banners.m_sArrow.m_sCenter = banners.m_sGrid.gameObject.AddComponent<UICenterOnChild>();
	}

	/// <summary>The present box: its list (the first grid and scroll view under the manager), a row
	/// a present with its receive button; the card reveal stays hidden until it plays.</summary>
	static void Present(PresentManager present)
	{
		Reveal(present.m_gacha);
		Transform list = Child<UIScrollView>(present.transform, "list").transform;
		list.SetAsFirstSibling();
		Child<UIGrid>(list, "grid");
		Row<PresentListItem>(present.m_goListItemPrefab, "OnReceiveButton");
		Wire(present, "OnAllReceive");
		Wire(present, "OnAllReceiveWithoutCard");
	}

	/// <summary>The friend screen: the friend and request lists (their rows' buttons), the search
	/// (a code typed into its input, the found player's row) and the window that sets the map for
	/// friends (a row a map held, and the row that takes it off).</summary>
	static void Friend(FriendManager friend)
	{
		Wire(friend, "Search");
		Wire(friend, "RejectAll", Child<UIButton>(friend.m_goAllRejectButton.transform, "RejectAll"));
		Wire(friend, "OnClipboard");
		Row<FriendListItem>(friend.m_sFriendInfo.goListItem, "OnDispDetail", "OnGoodbye");
		Row<FriendListItem>(friend.m_sRequestInfo.goListItem, "OnDispDetail", "OnApproval", "OnReject");
		FriendSearch search = friend.m_sFriendSearch;
		UnityEngine.Object.DestroyImmediate(search.m_sInfo.gameObject);
		search.m_sInfo = Part<FriendListItem>(search.transform, "m_sInfo");
		// The found player's row is what the result's animation shows and hides: hidden until a search finds one.
		Link(ref search.m_sResultItemAnim, search.m_sInfo.gameObject.AddComponent<AnimationController>());
		search.m_sResultItemAnim.SetOutAnimEnd();
		UIInput code = Child<UIInput>(search.transform, "code");
		code.label = search.m_sCodeText;
		code.value = string.Empty;
		Wire(search, "Request", Child<UIButton>(search.m_sInfo.transform, "Request"));
		Wire(search, "Cancel", Child<UIButton>(search.m_sInfo.transform, "Cancel"));
		InfoFriend();
		FriendMapSetWindow map = friend.m_sMap;
		MapRow(map, map.m_goPrefab).SetActive(false);
		MapRow(map, map.m_goOffPrefab);
	}

	/// <summary>The menu: its buttons (item list, scenario list, equipment dictionary, links), the
	/// windows' prefabs with their close buttons, the serial codes (a row a campaign, opening its
	/// page) and the download of all assets.</summary>
	static void MenuList(MenuListManager menu)
	{
		foreach (string handler in new[] { "OnItemList", "OnScenarioList", "OnEquipList", "OnSelectRule", "OnSelectNews", "OnSelectOfficialSite", "OnSelectHelp" }) Wire(menu, handler);
		Row<ItemListManager>(menu.m_goItemPrefab, "OnClose");
		ScenarioList(Row<ScenarioListManager>(menu.m_goScenarioPrefab, "OnClose"));
		EquipDictionary(Row<EquipDictionary>(menu.m_goEquipPrefab, "OnClose"));
		SerialcodeWindow serial = Part<SerialcodeWindow>(menu.transform, "serialcode");
		serial.m_goPrefab = Prefab<SerialcodeItem>("SerialcodeItem", "OpenURL");
		DownloadAllWindow download = Part<DownloadAllWindow>(menu.transform, "download_all");
		Wire(download, "OnPressBtn", download.m_sStartBtn);
	}

	/// <summary>The scenario list: a page of rows (categories, chapters, areas, episodes) whose touch
	/// goes on (OnNext). A page turns with its animation, which rebuilds the list at its end
	/// (OnPageInit), forward from a row or back with the back button.</summary>
	static void ScenarioList(ScenarioListManager scenario)
	{
		Transform pages = Child<UIScrollView>(scenario.transform, "pages").transform;
		pages.gameObject.AddComponent<UIPanel>();
		Child<UIGrid>(pages, "grid");
		scenario.m_goBaseItemPrefab = ScenarioRow<ScenarioCategoryListItem>();
		scenario.m_goChapterPrefab = ScenarioRow<ScenarioChapterListItem>();
		scenario.m_goSidePrefab = ScenarioRow<ScenarioSideListItem>();
		scenario.m_goMainScenarioItemPrefab = ScenarioRow<ScenarioEpisodeListItem>();
		scenario.m_goSubChapterItemPrefab = ScenarioRow<ScenarioSubChapterListItem>();
		AnimationController page = scenario.m_sPageAnim;
		page.gameObject.AddComponent<ScenarioListPage>();
		page.m_inAnimation = page.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "page" };
		page.m_goInEndReceiver = page.gameObject;
		page.m_sInEndMethod = "OnPageInit";
		Wire(scenario, "Prev", scenario.m_sBackButton).onClick.Add(new EventDelegate(page, "PlayForceInAnimation"));
	}

	static GameObject ScenarioRow<T>() where T : ScenarioListItem
	{
		GameObject prefab = Prefab<T>(typeof(T).Name);
		Wire(prefab.GetComponent<T>(), "OnNext", prefab.AddComponent<UIButton>());
		return prefab;
	}

	/// <summary>The equipment dictionary: a tab a category, and a row a piece of equipment (its card
	/// once held, a star a rarity step) that opens its detail.</summary>
	static void EquipDictionary(EquipDictionary dictionary)
	{
		dictionary.m_goListItemPrefab = Prefab<EquipDictionaryItem>("EquipDictionaryItem", "OnDispDetail");
		EquipDictionaryItem row = dictionary.m_goListItemPrefab.GetComponent<EquipDictionaryItem>();
		row.m_asRarity = new GameObject[5];
		for (int i = 0; i < row.m_asRarity.Length; i++)
		{
			UISprite star = Child<UISprite>(row.transform, "star" + i);
			star.spriteName = "star";
			row.m_asRarity[i] = star.gameObject;
		}
		foreach (EEquipCategory category in Enum.GetValues(typeof(EEquipCategory)))
		{
			EquipDictionaryKind kind = Child<EquipDictionaryKind>(dictionary.transform, "tab_" + category.ToString().Substring(1).ToLower());
			kind.m_eCategory = category;
			var change = new EventDelegate(dictionary, "Change");
			change.parameters[0].value = kind;
			kind.gameObject.AddComponent<BoxCollider>();
			kind.gameObject.AddComponent<UIButton>().onClick.Add(change);
		}
	}

	/// <summary>The name change: the input shows the name in its label, which the decide button sends.</summary>
	static void NameChange(NameChangeManager change)
	{
		change.m_sUserNameInput.label = change.m_sUserName;
		Wire(change, "ChangeUserName", change.m_sDecideButton);
	}

	/// <summary>The ranking: a tab a list (top, around the player, friends; one shown at a time), a row
	/// a player with the detail button, the player's own place, and the history and reward windows.</summary>
	static void Ranking(RankingManager ranking)
	{
		InfoFriend();
		var types = (RankingList.EType[])Enum.GetValues(typeof(RankingList.EType));
		ranking.m_asList = new RankingList[types.Length];
		for (int i = 0; i < types.Length; i++)
		{
			RankingList list = ranking.m_asList[i] = Part<RankingList>(ranking.transform, "list_" + types[i].ToString().Substring(1).ToLower());
			list.m_eType = types[i];
			list.gameObject.SetActive(i == 0);
			// The character's frame of each rank group (the reward bands, and the friends' frame 4).
			list.m_sModel.m_asRankGroupTexture = new Texture2D[5];
			for (int frame = 0; frame < 5; frame++) list.m_sModel.m_asRankGroupTexture[frame] = new Texture2D(1, 1) { name = "rankgroup_" + (frame + 1) };
			Row<RankingUserInfoListItem>(list.m_goListItemPrefab, "OnDispDetail");
			UIToggle tab = Child<UIToggle>(ranking.transform, "tab_" + types[i].ToString().Substring(1).ToLower());
			tab.group = 1;
			tab.startsActive = i == 0;
			tab.gameObject.AddComponent<UIButton>();
			tab.gameObject.AddComponent<BoxCollider>();
			tab.gameObject.AddComponent<UIToggledObjects>().activate.Add(list.gameObject);
			var change = new EventDelegate(ranking, "OnChangeTab");
			change.parameters[0].value = list;
			tab.onChange.Add(change);
		}
		Wire(ranking, "OpenHistoryWindow");
		Wire(ranking, "OpenRewardWindow");
		RankingHistoryWindow history = ranking.m_sHistoryWnd;
		history.gameObject.SetActive(false);
		Wire(history, "OnClose");
		RankingHistorylistItem row = Row<RankingHistorylistItem>(history.m_goListItemPrefab);
		var select = new EventDelegate(history, "OnSelect");
		select.parameters[0].value = row;
		Child<UIButton>(row.transform, "OnSelect").onClick.Add(select);
		ranking.m_sRewardWnd.gameObject.SetActive(false);
		Wire(ranking.m_sRewardWnd, "OnClose");
		// The reward window's rows: a band with a row a prize, and a row a points-reached reward.
		GameObject band = Prefab<RankingRewardListItem>("RankingRewardListItem");
		Link(ref band.GetComponent<RankingRewardListItem>().m_goListItemPrefab, Prefab<RankingRewardListItemInfo>("RankingRewardListItemInfo"));
		Link(ref ranking.m_sRewardWnd.m_sReward.m_goListItemPrefab, band);
		Link(ref ranking.m_sRewardWnd.m_sAchieve.m_goListItemPrefab, Prefab<RankingAchieveListItem>("RankingAchieveListItem"));
	}

	/// <summary>The prefab of a player's detail (friends, ranking): a slot a piece of equipment, the
	/// attack and defence element tables, the one character model that the status shows, and its
	/// close button, whose out animation ends in OnCloseEnd.</summary>
	static void InfoFriend()
	{
		DetailFriend detail = ((GameObject)Resources.Load("UI/Info/InfoFriend")).GetComponent<DetailFriend>();
		if (detail.m_sEquipList.m_asStatList.Length > 0) return;
		detail.m_sEquipList.m_asStatList = new DetailFriendEquipInfo[6];
		for (int i = 0; i < 6; i++) detail.m_sEquipList.m_asStatList[i] = Part<DetailFriendEquipInfo>(detail.m_sEquipList.transform, "slot" + i);
		ElementTable(detail.m_sAtkElement);
		ElementTable(detail.m_sDefkElement);
		Link(ref detail.m_sModel, detail.m_sStatus.m_sModel);
		detail.m_sAnim.SetOnEndMethod(detail.gameObject, "OnCloseEnd");
		Wire(detail, "OnClose");
	}

	/// <summary>A row of the map window: a touch sets its map (the row's own, none for the off row).</summary>
	static GameObject MapRow(FriendMapSetWindow map, GameObject row)
	{
		FriendMapSetListItem item = row.GetComponent<FriendMapSetListItem>();
		var decide = new EventDelegate(map, "OnDecide");
		decide.parameters[0].value = item;
		Child<UIButton>(row.transform, "OnDecide").onClick.Add(decide);
		return row;
	}

	/// <summary>A list row's prefab (hidden, as prefabs are) with its buttons.</summary>
	static T Row<T>(GameObject prefab, params string[] handlers) where T : MonoBehaviour
	{
		prefab.SetActive(false);
		T row = prefab.GetComponent<T>();
		foreach (string handler in handlers) Wire(row, handler);
		return row;
	}

	/// <summary>A row's prefab as an asset (outside the scene) with its buttons.</summary>
	static GameObject Prefab<T>(string name, params string[] handlers) where T : MonoBehaviour
	{
		GameObject prefab = Resources.Load<GameObject>("Scenes/Prefabs/" + name);
		T row = prefab.GetComponent<T>();
		foreach (string handler in handlers) if (row.transform.Find(handler) == null) Wire(row, handler);
		return prefab;
	}

	/// <summary>The login bonus card: a stamp slot a day of the month (and the month's complete
	/// stamp), each with its caption, item and box icons; a touch on the card closes it.</summary>
	static void LoginBonus(LoginBonusManager bonus)
	{
		for (int no = 1; no <= bonus.m_MaxStampCount; no++) Stamp(bonus.m_stampTable.transform, string.Format("05_stamp_{0:00}", no));
		bonus.m_completeIcon = Stamp(bonus.transform, "05_stamp_complete");
		bonus.m_LoginBonusInfo.gameObject.SetActive(false);
		bonus.m_completeAnim.gameObject.SetActive(false);
		Wire(bonus, "OnTouch");
	}

	static LoginStampItem Stamp(Transform parent, string name)
	{
		var stamp = Child<LoginStampItem>(parent, name);
		stamp.gameObject.AddComponent<UISprite>();
		stamp.gameObject.AddComponent<Animation>();
		Child<UILabel>(stamp.transform, "lab0_number");
		Child<UISprite>(stamp.transform, "icon_item_nomal");
		Child<UISprite>(stamp.transform, "icon_item_takara");
		return stamp;
	}

	/// <summary>A screen of Home: its menu of that type with the screen's managers under it (so
	/// that the launcher's closing the menu takes the screen away).</summary>
	static void Menu(string scene, EHomeType type, Type menu, Action<Component[]> setup, params Type[] managers)
	{
		var roots = new Type[managers.Length + 1];
		roots[0] = menu;
		managers.CopyTo(roots, 1);
		Application.RegisterScene(scene, r =>
		{
			((HomeManagerBase)r[0]).m_eSceneType = type;
			for (int i = 1; i < r.Length; i++) r[i].transform.SetParent(r[0].transform, false);
			setup?.Invoke(r);
		}, roots);
	}

	/// <summary>The launcher: its parts (user panel, launcher, menu, home) each with its animation,
	/// the buttons to each screen with their badges, and the user panel that opens the user detail
	/// and mission window.</summary>
	static void Launcher(LauncherManager launcher)
	{
		int parts = Enum.GetValues(typeof(LauncherManager.ELauncherItem)).Length;
		launcher.m_abDefaultList = new bool[parts];
		launcher.m_asAnimationCtrl = new AnimationController[parts];
		for (int i = 0; i < parts; i++)
		{
			launcher.m_abDefaultList[i] = true;
			launcher.m_asAnimationCtrl[i] = Child<AnimationController>(launcher.transform, ((LauncherManager.ELauncherItem)i).ToString());
		}
		launcher.m_asLampButton = new GameObject[Enum.GetValues(typeof(LauncherManager.ELampType)).Length];
		for (int i = 0; i < launcher.m_asLampButton.Length; i++) launcher.m_asLampButton[i] = Child<Transform>(launcher.transform, "lamp" + i).gameObject;
		launcher.m_asLauncherButton = new[] { Child<Transform>(launcher.transform, "launcher0").gameObject, Child<Transform>(launcher.transform, "launcher1").gameObject };
		foreach (string[] button in new[]
		{
			new[] { "btn_present", "GotoPresent" }, new[] { "btn_friend", "GotoFriend" }, new[] { "btn_shop", "GotoShop" },
			new[] { "btn_CorrelationDiagram", "GotoCorrelationDiagram" }, new[] { "btn_bazar", "GotoPartyEdit" },
			new[] { "btn_continue", "GotoContinue" }, new[] { "btn_menulist", "GotoMenuList" }, new[] { "btn_ranking", "GotoRanking" }, new[] { "btn_name", "GotoNameChange" }, new[] { "btn_menu", "GotoEquipRoot" },
			new[] { "btn_home", "GotoHome" }, new[] { "btn_back", "PrevScene" }, new[] { "btn_cash", "OnPressShop" }, new[] { "btn_map", "GotoQuest" },
		})
		{
			UIButton b = Wire(launcher, button[1], Child<UIButton>(launcher.transform, button[0]));
			Child<UILabel>(b.transform, "number");
		}

		// The user panel: a touch opens the user detail window with the missions.
		GameObject panel = launcher.m_sUserInfoButton.gameObject, window = launcher.m_sUserInfoWindow.gameObject;
		panel.name = "btn_userinfo";
		panel.AddComponent<Launcher_UserInfo>();
		Wire(launcher, "OnDispMission", panel.AddComponent<UIButton>());
		window.SetActive(false);
		window.AddComponent<TweenAlpha>();
		UIPlayTween open = panel.AddComponent<UIPlayTween>();
		open.tweenTarget = window;
		open.trigger = AnimationOrTween.Trigger.OnActivate;	// played by OnDispMission, after the window takes over the information
		open.ifDisabledOnPlay = AnimationOrTween.EnableCondition.EnableThenPlay;
		UIPlayTween close = Child<UIButton>(window.transform, "btn_close").gameObject.AddComponent<UIPlayTween>();
		close.tweenTarget = window;
		close.playDirection = AnimationOrTween.Direction.Reverse;
		close.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterReverse;

		// The missions: the badge on the user panel counts the rewards waiting in the window's list.
		var missions = Part<Launcher_MissionList>(launcher.transform, "missions");
		missions.m_sBadge = Child<UILabel>(Child<Transform>(panel.transform, "badge"), "number");
		var list = Part<Launcher_MissionInfo>(window.transform, "mission_list");
		missions.m_asList = new[] { list };
		missions.m_sDetail = list.m_sDetail;
		list.m_goEmpty.SetActive(false);
		list.m_sDetail.gameObject.SetActive(false);
		list.m_sResult.gameObject.SetActive(false);
		Wire(list.m_sDetail, "OnClose");

		// The mission tutorial: it points at the user panel, waits for the mission window's close, then at the map button.
		Part<Launcher_MissionTutorial>(launcher.transform, "mission_tutorial").m_asMissionCloseButton = new[] { close };
	}

	/// <summary>A blank child of parent with the component.</summary>
	static T Child<T>(Transform parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
	}

	/// <summary>A part of the scene as its prefab would have built it: a blank placeholder child of
	/// parent with the component, whose own references get blank children.</summary>
	static T Part<T>(Transform parent, string name) where T : Component
	{
		return Resources.Blank<T>(parent, name);
	}
}
