/*
 * Drives the field map and the scenes it leads to, end to end, against a test server's player
 * record. Most tests seed a player with cleared quests and tutorial steps. They enter the field
 * either through the title's touch or by loading FieldMap directly, then click objects by
 * hierarchy path and run frames until a condition holds. Assertions check both on-screen labels
 * and the server-side record (AP, items, treasures, quest challenges), so each flow is proven on
 * both sides. Waits poll NetworkManager.IsExec, SceneChanger.IsExec, FieldWaits or the count of
 * FieldMap loads before anything is asserted.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The field map, its tutorial, treasures, quests and items, as the program runs them from the
	// title (or, past the tutorial, from the field's own scene).
	public partial class FieldTests : SceneTest
	{
		/// <summary>
		/// Prefix of the first area's field map clone; its locations and spots are children named
		/// by number, so Map + "101/m_sButton" is the town's button and Map + "1501/..." the
		/// boat's.
		/// </summary>
		const string Map = "FieldMapManager/m_sScrollView/m_fieldmap_root/fieldmap_0001(Clone)/";
		/// <summary>
		/// Prefix of the quest window's grid, whose rows are named by number and hold m_sTitle,
		/// m_sAP and OnStart.
		/// </summary>
		const string Rows = "FieldMapManager/m_sQuestWindow/m_sScroll/m_sGrid/";

		/// <summary>The quest's statics as the program starts: no area chosen, no quest to come back from.</summary>
		public FieldTests()
		{
			// These statics outlive a test, so they are reset here: a leftover IsReturn and Win
			// pair would make the next field load ask for a review, as the review test shows.
			QuestManager.WorldID = 0;
			QuestManager.IsReturn = QuestManager.Win = false;
		}

		/// <summary>A known player who has cleared the quests and tutorial steps given.</summary>
		PlayerState Player(int[] quests, params ETutorial[] tutorial)
		{
			// The Ap of 21 is what the AP assertions start from: a 5-AP quest leaves 21 - 5 = 16.
			m_server.Player = PlayerState.New(7, "device-guid", () => DateTime.Now, 21);
			// A 1 at a step's index marks that tutorial step cleared.
			foreach (ETutorial step in tutorial) m_server.Player.Tutorial[(int)step] = 1;
			foreach (int cn in quests)
			{
				// Each listed quest counts as cleared, with its first section cleared too; nothing
				// else of the quest is set.
				var quest = new PlayerState.Quest { Clear = 1 };
				quest.Sections[1] = new PlayerState.Section { Clear = 1 };
				m_server.Player.Quests[cn] = quest;
			}
			// The client's stored identity matches the player just seeded (user 7, the same device
			// string).
			GameStateManager.UserID = 7;
			GameStateManager.GUID = "device-guid";
			return m_server.Player;
		}

		/// <summary>
		/// True once the FieldMap scene is loaded, its manager exists and no map animation is
		/// running; tests wait on it before touching the map.
		/// </summary>
		static bool FieldWaits()
		{
			return Application.loadedLevelName == "FieldMap" && FieldMapManager.m_instance != null && !FieldMapManager.m_instance.IsAnimationPlaying;
		}

		/// <summary>
		/// The title chooses where to go from the player's tutorial state, so this path is used
		/// while the tutorial is still running.
		/// </summary>
		void StartFromTheTitle()
		{
			Application.LoadLevel("Title");
			RunUntil(() => GameObject.Find("TitleManager/m_sTouchScreen") != null);
			Click("TitleManager/m_sTouchScreen");
			RunUntil(FieldWaits);
		}

		/// <summary>
		/// Reads the text of the UILabel at a hierarchy path.
		/// </summary>
		static string Text(string path) { return Screen_.Find(path).GetComponent<UILabel>().text; }

		[Fact]
		public void AfterTheFirstQuestTheTitleOpensTheFieldMapAndItsTutorialPointsAtTheTreasure()
		{
			// Only the first quest and its tutorial step are cleared, so the field tutorial starts
			// here.
			Player(new[] { 1 }, ETutorial.eMAIN_1ST_QUEST);
			StartFromTheTitle();
			Assert.Equal(1, QuestManager.WorldID);
			Assert.Equal(100, QuestManager.Location);
			Assert.Equal("旅立ちの村", Text(Map + "100/m_sTitle"));
			// The boat spot (1501) shows the present sprite while its treasure is still unopened.
			Assert.Equal("field_present", Screen_.Find(Map + "1501/m_sPresent").GetComponent<UISprite>().spriteName);
			Assert.Equal("船のほうで何か光った。", Text("FieldTutorialManager/m_tutorialMessageWindow/m_sMessage"));
			// Each touch on the message window moves to the next message; after the second, the
			// arrow points at the treasure.
			Click("FieldTutorialManager/m_tutorialMessageWindow");
			Assert.Equal("宝箱を開けてみよう。", Text("FieldTutorialManager/m_tutorialMessageWindow/m_sMessage"));
			Click("FieldTutorialManager/m_tutorialMessageWindow");
			Assert.NotNull(GameObject.Find("FieldTutorialManager/arrow_treasure"));
			// Only the boat may be touched now: the town keeps its window shut.
			Click(Map + "101/m_sButton");
			// The wait lets any request finish before the test checks that no quest window opened.
			RunUntil(() => !NetworkManager.IsExec());
			Assert.Null(GameObject.Find("FieldMapManager/m_sQuestWindow"));
		}

		[Fact]
		public void TheBoatsTreasureGoesIntoTheInventoryAndTheTutorialGoesOnToTheTown()
		{
			PlayerState p = Player(new[] { 1 }, ETutorial.eMAIN_1ST_QUEST);
			StartFromTheTitle();
			Click("FieldTutorialManager/m_tutorialMessageWindow");
			Click("FieldTutorialManager/m_tutorialMessageWindow");
			Click(Map + "1501/m_sButton");
			RunUntil(() => GameObject.Find("FieldMapManager/m_itemBox") != null && !NetworkManager.IsExec());
			Assert.Equal("AP回復薬", Text("FieldMapManager/m_itemBox/m_labMapName"));
			// Server side: one item 2 in stock and treasure 2 marked opened; the client's
			// inventory agrees on one.
			Assert.Equal(1, p.Items[2]);
			Assert.Equal(1, p.Treasures[2]);
			Assert.Equal(1, GameStateManager.Inventory.GetItemCount(2));
			// Opening the treasure removes its present mark and clears the item-get tutorial step.
			Assert.Null(Screen_.Find(Map + "1501/m_sPresent"));
			Assert.True(GameStateManager.Tutorial.IsClear(ETutorial.eMAIN_ITEM_GET));

			// Closing the item box moves the tutorial arrow on to the town.
			Click("FieldMapManager/m_itemBox/OnTap");
			RunUntil(() => GameObject.Find("FieldTutorialManager/arrow_haiga") != null);
			// The boat holds nothing more.
			Click(Map + "1501/m_sButton");
			RunUntil(() => !NetworkManager.IsExec());
			// Touching the emptied boat again sends no second open request.
			Assert.Equal(1, Calls("treasure/Open"));
		}

		[Fact]
		public void TheTownsQuestWindowStartsAQuestThatSpendsItsAp()
		{
			// With the item-get step cleared, the town is the tutorial's next target and its
			// window opens.
			PlayerState p = Player(new[] { 1 }, ETutorial.eMAIN_1ST_QUEST, ETutorial.eMAIN_ITEM_GET);
			StartFromTheTitle();
			Click(Map + "101/m_sButton");
			RunUntil(() => GameObject.Find("FieldMapManager/m_sQuestWindow") != null && !NetworkManager.IsExec());
			Assert.Equal("ハイガ", Text("FieldMapManager/m_sQuestWindow/m_sLocationName"));
			Assert.Equal("森の奥へ", Text(Rows + "1010002/m_sTitle"));
			Assert.Equal("5", Text(Rows + "1010002/m_sAP"));
			// Opening the town's window stamps location 101 on the server.
			Assert.Equal(1, p.Stamps[101]);
			Assert.Equal("ハイガの町で依頼を受けよう。", Text("FieldTutorialManager/m_tutorialMessageWindow/m_sMessage"));

			Click(Rows + "1010002/OnStart");
			// Starting a quest leads into the LoadADV scene.
			RunUntil(() => m_scenes.Contains("LoadADV"));
			Assert.Equal(21 - 5, p.Ap);
			// The quest start counts one challenge of quest 2's first section, and QuestManager
			// now holds quest 2.
			Assert.Equal(1, p.Quests[2].Sections[1].Chal);
			Assert.Equal(2, QuestManager.ID);
		}
	
		PlayerState PlayerPastTheTutorial(params int[] quests)
		{
			// Clears all six main tutorial steps, so the field opens with no tutorial running.
			return Player(quests, ETutorial.eMAIN_1ST_QUEST, ETutorial.eMAIN_ITEM_GET, ETutorial.eMAIN_2ND_QUEST, ETutorial.eMAIN_MENU, ETutorial.eMAIN_3RD_QUEST, ETutorial.eMAIN_MIX);
		}

		/// <summary>Past the tutorial, the field opens from its own scene (the download scene logs in first).</summary>
		void OpenTheField()
		{
			Application.LoadLevel("FieldMap");
			// Waits for FieldMap's second appearance in m_scenes, because the first load gives way
			// to the download scene; a later reload therefore waits for a count of 3.
			RunUntil(() => m_scenes.Count(s => s == "FieldMap") == 2 && FieldWaits());
		}

		[Fact]
		public void ASpotsQuestStartsAtItsTouchAndItsEndComesBackToTheField()
		{
			PlayerState p = PlayerPastTheTutorial(1, 2);
			OpenTheField();
			// Spot 1502 shows its AP cost, which its touch then spends: 21 - 5 = 16.
			Assert.Equal("5", Text(Map + "1502/m_sUseAP"));
			Click(Map + "1502/m_sButton");
			RunUntil(() => m_scenes.Contains("LoadADV"));
			Assert.Equal(3, QuestManager.ID);
			Assert.Equal(1502, QuestManager.Location);
			Assert.Equal(21 - 5, p.Ap);

			// The scenario's end (what the ADV scene does after its last line).
			RunUntil(() => Application.loadedLevelName == "ADV" && !SceneChanger.IsExec);
			QuestManager.Next();
			// A third FieldMap load means the quest has come back to the field.
			RunUntil(() => m_scenes.Count(s => s == "FieldMap") == 3 && FieldWaits());
			lock (m_calls) Assert.Contains(m_calls, c => c.StartsWith("quest/ScenarioFinish"));
			// Back on its spot (a spot's quest opens no window on the way back).
			Assert.Equal(1502, QuestManager.Location);
			Assert.False(QuestManager.IsReturn);
			Assert.Null(GameObject.Find("FieldMapManager/m_sQuestWindow"));
		}
	
		[Fact]
		public void TheBattlefieldLeadsToTheBlessingShop()
		{
			PlayerPastTheTutorial(1, 2);
			OpenTheField();
			Click(Map + "1503/m_sButton");
			// Spot 1503 opens no quest; it changes to the Whale scene and records its location.
			RunUntil(() => Application.loadedLevelName == "Whale" && !SceneChanger.IsExec);
			Assert.Equal(1503, QuestManager.Location);
		}

		[Fact]
		public void ShortOfApAQuestOffersTheApItemAndStartsOnceItIsUsed()
		{
			PlayerState p = PlayerPastTheTutorial(1, 2);
			// 2 AP is below the spot's cost of 5, so the start is held back and the recovery popup
			// appears instead.
			p.SetAp(2);
			p.Items[2] = 1;
			OpenTheField();
			Click(Map + "1502/m_sButton");
			RunUntil(() => GameObject.Find("PopupRecovAP") != null && !NetworkManager.IsExec());
			Assert.Equal(2, p.Ap);
			// The popup shows the number of AP items held, here 1.
			Assert.Equal("APが足りません。\r\nAP回復薬を使って回復しますか？\r\n(所持数 1)", Text("PopupRecovAP/m_sContent"));
			Click("PopupRecovAP/m_sButtonGrid/Button0");
			RunUntil(() => m_scenes.Contains("LoadADV"));
			// The item is used up, AP is refilled to 21, and the quest's 5 are then spent: 21 - 5
			// = 16. ScenarioStart was requested twice: once at 2 AP, which left Ap unchanged, and
			// once after recovery.
			Assert.Equal(0, p.Items[2]);
			Assert.Equal(21 - 5, p.Ap);
			Assert.Equal(2, Calls("quest/ScenarioStart"));
		}

		[Fact]
		public void WithoutTheApItemTheQuestStaysOnTheField()
		{
			PlayerState p = PlayerPastTheTutorial(1, 2);
			p.SetAp(2);
			OpenTheField();
			Click(Map + "1502/m_sButton");
			RunUntil(() => GameObject.Find("PopupRecovAP") != null && !NetworkManager.IsExec());
			// With no AP item held, the use button is disabled, so Button1 declines.
			Assert.False(Screen_.Find("PopupRecovAP/m_sButtonGrid/Button0").GetComponent<UIButton>().isEnabled);
			Click("PopupRecovAP/m_sButtonGrid/Button1");
			RunUntil(() => GameObject.Find("PopupRecovAP") == null);
			// The extra frames give any wrong scene change time to happen before the field is
			// asserted.
			Frames(60);
			Assert.Equal("FieldMap", Application.loadedLevelName);
			Assert.Equal(0, Calls("user/RecoveryAp"));
			Assert.False(QuestManager.IsProgress);
		}
	
		[Fact]
		public void TheFieldsItemPopupUsesTheApItem()
		{
			PlayerState p = PlayerPastTheTutorial(1);
			// At 3 AP, using the item brings AP to 21 on both server and client.
			p.SetAp(3);
			p.Items[2] = 1;
			OpenTheField();
			Click("FieldMapManager/OpenItemPopup");
			RunUntil(() => Screen_.Find("PopupUseItem(Clone)/m_sGrid/000") != null);
			Assert.Equal("AP回復薬", Text("PopupUseItem(Clone)/m_sGrid/000/m_sName"));
			Click("PopupUseItem(Clone)/m_sGrid/000/m_sButton");
			Assert.Equal("「AP回復薬」を使用しますか？\r\n(所持数 1)", Text("Popup/m_sContent"));
			Click("Popup/m_sButtonGrid/Button0");
			RunUntil(() => !NetworkManager.IsExec());
			Assert.Equal(0, p.Items[2]);
			Assert.Equal(21, p.Ap);
			Assert.Equal(21, GameStateManager.User.status.ap.now);
			// The item's row leaves the list once its count reaches 0.
			Assert.Null(Screen_.Find("PopupUseItem(Clone)/m_sGrid/000"));
			Click("PopupUseItem(Clone)/OnClose");
			Assert.Null(GameObject.Find("PopupUseItem(Clone)"));
		}
	
		[Fact]
		public void AfterAWonQuestTheReviewPromptAccomplishesItsMissionAndShowsTheStorePage()
		{
			var log = new System.Collections.Generic.List<string>();
			// The log is captured to see the store page address the prompt opens.
			UnityEngine.Debug.logger = line => log.Add(line);
			PlayerState p = PlayerPastTheTutorial(1, 47);
			// Back from a quest whose battle was won (what the battle's end leaves).
			QuestManager.IsReturn = QuestManager.Win = true;
			Application.LoadLevel("FieldMap");
			RunUntil(() => GameObject.Find("Popup") != null);
			Assert.Equal("いつも遊んでくれてありがとう。\r\nレビューを書いてもらえますか？", Text("Popup/m_sContent"));
			Click("Popup/m_sButtonGrid/Button0");
			RunUntil(FieldWaits);
			Assert.Equal(1, p.Missions[1].Clear);
			// The expected address is the server's API URL with "cod/" replaced by the review page
			// path.
			Assert.Contains(log, line => line.EndsWith(m_server.ApiUrl.Replace("cod/", "web/review_android")));
			UnityEngine.Debug.logger = null;

			// Asked once only.
			QuestManager.IsReturn = QuestManager.Win = true;
			Application.LoadLevel("FieldMap");
			RunUntil(() => m_scenes.Count(s => s == "FieldMap") == 3 && FieldWaits());
			Assert.Null(GameObject.Find("Popup"));
			Assert.Equal(1, Calls("mission/Accomplish"));
		}
	
		[Fact]
		public void TheWorldMapSwitchesTheFieldToAnotherArea()
		{
			PlayerPastTheTutorial(1);
			OpenTheField();
			Click("FieldMapManager/OnWorldMapButton");
			const string Plates = "WorldMapManager/m_sScroll/m_sGrid/";
			// Waits until the second plate's name is filled in; the one frame after it lets the
			// labels settle.
			RunUntil(() => Application.loadedLevelName == "WorldMap" && Screen_.Find(Plates + "plate1/m_sName") != null && Text(Plates + "plate1/m_sName") != string.Empty);
			Frames(1);
			Assert.Equal("はじまりの森", Text(Plates + "plate0/m_sName"));
			Assert.Equal("王都", Text(Plates + "plate1/m_sName"));
			Assert.Equal("旅の始まりの森", Text("WorldMapManager/m_sCountryInfoText"));
			// The plate off the middle comes to it first; a touch there goes to its area.
			Click(Plates + "plate1");
			// Touching the off-centre plate first brings it to the middle; it is enabled once
			// there, and only then does a touch go to its area.
			RunUntil(() => Screen_.Find(Plates + "plate1").GetComponent<UIButton>().isEnabled);
			Assert.Equal("王国の都", Text("WorldMapManager/m_sCountryInfoText"));
			Click(Plates + "plate1");
			RunUntil(() => m_scenes.Last() == "FieldMap" && FieldWaits());
			// Area 2 is chosen and stored as the last country, and the field shows its own map
			// clone (fieldmap_0002).
			Assert.Equal(2, QuestManager.WorldID);
			Assert.Equal(2, GameStateManager.Common.LastCountry);
			Assert.Equal("城門", Text("FieldMapManager/m_sScrollView/m_fieldmap_root/fieldmap_0002(Clone)/200/m_sTitle"));
		}
	
		[Fact]
		public void TheRelationshipDiagramZoomsAtAPinchAndATouchedCharacterOpensItsQuestsThatStartThere()
		{
			PlayerPastTheTutorial(1, 2);
			OpenTheField();
			Click("FieldMapManager/m_launcher/btn_CorrelationDiagram");
			const string Party = "CorrelationManager/Party(Clone)/";
			// Waits for the party view to be built (its relation label set) and for no Persons
			// clone to be present.
			RunUntil(() => Application.loadedLevelName == "CorrelationDiagram" && Screen_.Find(Party + "chara_icon_root/arrow1/m_releation") != null
				&& Text(Party + "chara_icon_root/arrow1/m_releation") == "師弟" && Screen_.Find("CorrelationManager/Persons(Clone)") == null);
			Assert.Equal("はじまりの森", Text(Party + "chara_icon_root/chara1/m_areaName"));
			Assert.Equal("？？？", Text(Party + "chara_icon_root/chara2/m_charaName"));

			// Two fingers spreading bring the view halfway to its camera.
			Transform view = Screen_.Find("CorrelationManager/Party(Clone)").transform;
			// A pinch from 100 to 300 pixels over 10 steps, centred on the screen; the view's z
			// should reach -500.
			Input.Pinch(new Vector2(Screen.width / 2f, Screen.height / 2f), 100f, 300f, 10);
			RunUntil(() => view.localPosition.z == -500f);

			// His own chapter's quest, the main one he names cleared.
			Click(Party + "chara_icon_root/chara2/m_button");
			const string Row = "CorrelationManager/m_questWindow/m_sScroll/m_sGrid/1020101/";
			RunUntil(() => Screen_.Find(Row + "m_sTitle") != null);
			Assert.Equal("師匠の頼み", Text(Row + "m_sTitle"));
			// Quest 1010002 is not in this character's list.
			Assert.Null(Screen_.Find("CorrelationManager/m_questWindow/m_sScroll/m_sGrid/1010002"));
			Click(Row + "OnStart");
			RunUntil(() => m_scenes.Contains("LoadADV"));
			Assert.Equal(101, QuestManager.ID);
		}
	
		[Fact]
		public void AnEventAreasButtonOpensItsEventMapWithTheEventsItem()
		{
			PlayerState p = PlayerPastTheTutorial(1);
			p.Items[2] = 3;
			OpenTheField();
			// An event of the capital running now (what event/List carries while one runs).
			string day = "\"" + GameStateManager.GetServerNow().ToString("yyyy-MM-dd") + " {0}\"";
			GameStateManager.EventData = LitJson.JsonMapper.ToObject<ResponseEvent>("{\"data\":{\"integration\":{\"list\":[{\"event_cn\":1,\"event_name\":\"王都祭\",\"area\":[{\"cn\":2}],\"item\":[{\"cn\":2}]}],"
				+ "\"daily\":[],\"weekly\":[],\"once\":[{\"event_no\":1,\"event_cn\":1,\"open_date\":" + string.Format(day, "00:00:00") + ",\"close_date\":" + string.Format(day, "23:59:59") + "}]}}}");
			// The field is reloaded so it reads the injected event data; the event's area 2
			// becomes the event country.
			Application.LoadLevel("FieldMap");
			RunUntil(() => m_scenes.Count(s => s == "FieldMap") == 3 && FieldWaits());
			Click("FieldMapManager/m_btnEventMap");
			RunUntil(() => Application.loadedLevelName == "FieldMap_Event" && FieldMapManager.m_instance != null && !FieldMapManager.m_instance.IsAnimationPlaying);
			Assert.Equal(2, GameStateManager.LastEventCountry);
			Assert.Equal("王都", Text("EventMapManager/m_eventMapName"));
			// The event item count shows the 3 of item 2 held, item 2 being the event's item.
			Assert.Equal("3", Text("EventMapManager/m_eventItemNum"));
			Assert.Equal("城門", Text("EventMapManager/m_sScrollView/m_fieldmap_root/fieldmap_0002(Clone)/200/m_sTitle"));
		}

		[Fact]
		public void TheServersEventShowsTheEventButtonWhoseMapStartsTheEventsQuest()
		{
			PlayerState p = PlayerPastTheTutorial(1);
			OpenTheField();
			Click("FieldMapManager/m_btnEventMap");
			RunUntil(() => Application.loadedLevelName == "FieldMap_Event" && FieldMapManager.m_instance != null && !FieldMapManager.m_instance.IsAnimationPlaying);
			// Without injected data, the server's own event (country 1001) is used.
			Assert.Equal(1001, GameStateManager.LastEventCountry);
			Assert.Equal("収穫祭の丘", Text("EventMapManager/m_eventMapName"));
			Click("EventMapManager/m_sScrollView/m_fieldmap_root/fieldmap_1001(Clone)/1001/m_sButton");
			const string Row = "EventMapManager/m_sQuestWindow/m_sScroll/m_sGrid/4021001/";
			RunUntil(() => Screen_.Find(Row + "OnStart") != null && !NetworkManager.IsExec());
			Assert.Equal("祭りの見回り", Text(Row + "m_sTitle"));
			Click(Row + "OnStart");
			RunUntil(() => m_scenes.Contains("LoadADV"));
			Assert.Equal(1001, QuestManager.ID);
			Assert.Equal(1, p.Quests[1001].Sections[1].Chal);
		}

		/// <summary>
		/// Finds a component under the first area's field map by its relative path.
		/// </summary>
		static T At<T>(string path) where T : Component { return Screen_.Find(Map + path).GetComponent<T>(); }

		[Fact]
		public void TheFirstVisitOpensTheLocationsWhoseUnlocksAreMetAlongTheRoutesFromTheFirst()
		{
			PlayerPastTheTutorial(1);
			OpenTheField();
			// Town 101 is enabled and both routes from 100 are fully drawn (fill 1).
			Assert.Equal(FieldMap_ObjectBase.EStatus.eENABLE, At<FieldMap_Object>("101").m_status);
			Assert.Equal(1f, At<FieldMap_Root>("root_100_101").m_sSprite.fillAmount);
			Assert.Equal(1f, At<FieldMap_Root>("root_100_1501").m_sSprite.fillAmount);
			// The nest shows (its sight needs the first quest) but stays shut: it needs the second.
			Assert.Equal(FieldMap_ObjectBase.EStatus.eNONE, At<FieldMap_Spot>("1502").m_status);
			Assert.Equal(0f, At<FieldMap_Root>("root_101_1502").m_sSprite.fillAmount);
			// A shut spot shows no AP cost.
			Assert.Equal(string.Empty, At<UILabel>("1502/m_sUseAP").text);
			// A shut spot takes no touch.
			Click(Map + "1502/m_sButton");
			Frames(30);
			Assert.Equal(0, Calls("quest/ScenarioStart"));
			// The field stores each location's status in PlayerPrefs under "LocStat" plus its
			// number.
			Assert.Equal((int)FieldMap_ObjectBase.EStatus.eENABLE, PlayerPrefs.GetInt("LocStat101"));
		}

		[Fact]
		public void AQuestClearedSinceTheLastVisitFillsTheRouteToTheLocationItOpens()
		{
			PlayerState p = PlayerPastTheTutorial(1);
			OpenTheField();
			// Quest 2 is cleared on the server and the quest list is fetched again, so the reload
			// sees a clear made since the last visit.
			p.Quests[2] = new PlayerState.Quest { Clear = 1 };
			NetworkManager.QuestList(null);
			RunUntil(() => !NetworkManager.IsExec());
			Application.LoadLevel("FieldMap");
			RunUntil(() => m_scenes.Count(s => s == "FieldMap") == 3 && FieldWaits());
			FieldMap_Root route = At<FieldMap_Root>("root_101_1502");
			Assert.Equal(1f, route.m_sSprite.fillAmount);
			// The route to the newly opened spot is fully drawn and its effect is shown.
			Assert.True(route.m_sEffect.gameObject.activeSelf);
			Assert.Equal(FieldMap_ObjectBase.EStatus.eENABLE, At<FieldMap_Spot>("1502").m_status);
			Assert.Equal("5", At<UILabel>("1502/m_sUseAP").text);
		}

		[Fact]
		public void AnUnlockNeedsEachOfItsConditionsOrAnyOneJoinedByOr()
		{
			// Client-side state is set directly: quest 1 cleared, quest 2 not, one item 2 held.
			GameStateManager.Quest = LitJson.JsonMapper.ToObject<QuestInfoList>("{\"list\":[{\"cn\":1,\"clear\":1,\"scenario\":[]},{\"cn\":2,\"clear\":0,\"scenario\":[]}]}");
			GameStateManager.Inventory = LitJson.JsonMapper.ToObject<InventoryInfo>("{\"item\":[{\"id\":2,\"cn\":2,\"count\":1}]}");
			Func<int, int, Master.UnlockBase> quest = (cn, op) => new Master.UnlockBase { cn = cn, op = op };
			const int AND = (int)UnlockManager.EOperand.eAND, OR = (int)UnlockManager.EOperand.eOR;

			// Quest conditions joined by AND need each one cleared (1 alone passes; 1 with 2
			// fails). Conditions marked OR need any one (2 or 1 passes), and a lone uncleared OR
			// fails.
			Assert.True(UnlockManager.IsUnlock(new Master.UnlockInfo { op = AND, quest = new[] { quest(1, AND) } }));
			Assert.False(UnlockManager.IsUnlock(new Master.UnlockInfo { op = AND, quest = new[] { quest(1, AND), quest(2, AND) } }));
			Assert.True(UnlockManager.IsUnlock(new Master.UnlockInfo { op = AND, quest = new[] { quest(2, OR), quest(1, OR) } }));
			Assert.False(UnlockManager.IsUnlock(new Master.UnlockInfo { op = AND, quest = new[] { quest(2, OR) } }));
			// Between kinds: all of them, or (op OR) any one.
			var item = new[] { new Master.UnlockItem { cn = 2, count = 1, op = AND } };
			// Outer AND needs the uncleared quest 2 as well as the item, so it fails. Outer OR
			// lets the held item pass alone, until two are required while only one is held.
			Assert.False(UnlockManager.IsUnlock(new Master.UnlockInfo { op = AND, quest = new[] { quest(2, AND) }, item = item }));
			Assert.True(UnlockManager.IsUnlock(new Master.UnlockInfo { op = OR, quest = new[] { quest(2, AND) }, item = item }));
			item[0].count = 2;
			Assert.False(UnlockManager.IsUnlock(new Master.UnlockInfo { op = OR, quest = new[] { quest(2, AND) }, item = item }));
		}
	}
}
