using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The shops as the program runs them: a player past the tutorial goes from the title to Home,
	// and from there (the launcher's own Goto) to the bazaar (gacha, item shops, the cash shop) or to
	// the whale (blessings, the exchange shops).
	public class ShopTests : SceneTest
	{
		const string Cash = "PopupShopCash(Clone)/";
		const string Age = Cash + "PurchaseInputAge/";

		/// <summary>A known player who has cleared the tutorial's steps, with the given items, comes to Home.</summary>
		void Home(params (int cn, int count)[] items)
		{
			Title(items);
			RunUntil(() => Application.loadedLevelName == "Home" && !SceneChanger.IsExec);
		}

		/// <summary>That player touches the title: the login, the data and the start's own steps follow.</summary>
		void Title((int cn, int count)[] items)
		{
			m_server.Player = PlayerState.New(7, "device-guid", () => DateTime.Now, 50);
			m_server.Player.Dice = new System.Random(7);
			foreach (ETutorial step in new[] { ETutorial.eMAIN_1ST_QUEST, ETutorial.eMAIN_ITEM_GET, ETutorial.eMAIN_2ND_QUEST, ETutorial.eMAIN_MENU, ETutorial.eMAIN_3RD_QUEST, ETutorial.eMAIN_MIX })
				m_server.Player.Tutorial[(int)step] = 1;
			foreach (var item in items) m_server.Player.Items[item.cn] = item.count;
			GameStateManager.UserID = 7;
			GameStateManager.GUID = "device-guid";
			Application.LoadLevel("Title");
			RunUntil(() => GameObject.Find("TitleManager/m_sTouchScreen") != null);
			UICamera.Click(GameObject.Find("TitleManager/m_sTouchScreen"));
		}

		/// <summary>From Home to the bazaar by the launcher's shop button.</summary>
		static void Shop()
		{
			Click("LauncherManager/btn_shop");
			Arrive("Shop");
		}

		/// <summary>To the whale as the field map's whale goes there (the launcher's GotoWhale).</summary>
		static void Whale()
		{
			UnityEngine.Object.FindObjectOfType<LauncherManager>().GotoWhale();
			Arrive("Whale");
		}

		static void Arrive(string scene)
		{
			RunUntil(() => Application.loadedLevelName == scene && !SceneChanger.IsExec);
			Settle();
		}

		/// <summary>Runs frames until the game waits: nothing on its way to the server, no scene loading.</summary>
		static void Settle()
		{
			int quiet = 0;
			RunUntil(() => { quiet = NetworkManager.IsExec() || Application.isLoadingLevel ? 0 : quiet + 1; return quiet > 60; });
		}

		static void Press(string path) { Click(path); Settle(); }

		static void Tap() { Input.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f)); Settle(); }

		static string Text(string path) { return Screen_.Find(path).GetComponent<UILabel>().text; }

		int Held(int cn) { int n; return m_server.Player.Items.TryGetValue(cn, out n) ? n : 0; }

		/// <summary>A player with 100 stones at the bazaar's gacha.</summary>
		void Gacha()
		{
			Home((1, 100));
			Shop();
			Press("GachaManager/Open");
		}

		/// <summary>Draws with a gacha's first price (one, or the set), skips the reveal to its list.</summary>
		static void Draw(string gacha, string button)
		{
			Press("GachaManager/" + gacha + "sButton");
			Press("GachaConfirm/m_sAnim/" + button);
			Tap();	// the bazaar waits for a touch before the reveal
			Press("GachaEffectManager/m_goSkipObj/OnSkipAll");
		}

		[Fact]
		public void TheShopOpensOnItsMasterDataAndHistoryAndListsTheGachas()
		{
			Gacha();
			Assert.Equal(new[] { 17, 1 }, new[] { Calls("master/Data"), Calls("shop/History") });	// the title's 16 and the shop's tables
			Assert.Equal("あと20回引けます", Text("GachaManager/m_sNormalGacha/m_sRemain"));
			Assert.Equal("あと4回引けます", Text("GachaManager/m_sCountryGacha/m_sRemain"));
		}

		[Fact]
		public void AGachaDrawsOneOrTheSetOfTenPaysItsPriceAndRevealsWhatCame()
		{
			Gacha();
			Draw("m_sNormalGacha/m_sOnePrice.", "m_sLotteryBtn");
			Assert.Equal(95, Held(1));
			Assert.Single(m_server.Player.Equips);
			Tap();	// the list closes, the bazaar comes back
			Assert.Null(Screen_.Find("GachaEffectManager"));
			Assert.Null(Screen_.Find("GachaConfirm/m_sAnim"));	// the confirmation faded out at the draw
			Assert.Equal("あと19回引けます", Text("GachaManager/m_sNormalGacha/m_sRemain"));

			Press("GachaManager/m_sNormalGacha/m_sOnePrice.sButton");
			Assert.Equal("×50", Text("GachaConfirm/m_sAnim/m_sSetPrice"));
			Draw("m_sNormalGacha/m_sOnePrice.", "m_goSetButton/m_sSetLotteryBtn");
			Assert.Equal(45, Held(1));
			Assert.Equal(11, m_server.Player.Equips.Count);
			Assert.NotNull(Screen_.Find("GachaEffectManager/m_sCardList/m_sGrid/09"));
			Assert.Equal(11, m_server.Player.GachaCounts[1]);
		}

		[Fact]
		public void TheLineupShowsThePickupFirstAndEachClassesRate()
		{
			Gacha();
			Press("GachaManager/m_sCountryGacha/OnDispLineup");
			Assert.Equal("ドラゴンソード", Text("GachaPickupWindow/m_sTable/1001/m_sCardInfo/m_sName"));
			Assert.Equal("炎の紋章", Text("GachaPickupWindow/m_sTable/3001/m_sName"));
			string rates = string.Join(" ", new[] { "m_sSSR", "m_sSR", "m_sR", "m_sModifier" }.Select(r => GameObject.Find(r).GetComponent<UILabel>().text.Replace(" ", string.Empty)));
			Assert.Equal("5% 25% 60% 10%", rates);
		}

		[Fact]
		public void TheRevealsSellButtonLeadsToTheEquipmentSale()
		{
			Gacha();
			Draw("m_sCountryGacha/Price/", "m_sLotteryBtn");
			Click("GachaEffectManager/m_sCardList/OnSell");
			RunUntil(() => Application.loadedLevelName == "EquipSell");
		}

		[Fact]
		public void TheItemShopSellsARowForItsPriceUpToItsLimit()
		{
			Home((1, 100));
			Shop();
			const string row = "ItemShopManager[2]/m_sGrid/00003/";
			Press("ItemShopManager[2]/Open");
			Assert.Equal("5回まで購入可能", Text(row + "m_sRemain"));
			Press(row + "m_sBuyButton");
			Press("Button0");
			Assert.Equal(new[] { 97, 3 }, new[] { Held(1), Held(13) });
			Assert.Equal("4回まで購入可能", Text(row + "m_sRemain"));
			Assert.Equal("3", Text(row + "m_sInventory"));
		}

		[Fact]
		public void TheExchangeShopsTradeAnItemAPieceAndAModifier()
		{
			Home((7, 1200));
			Whale();
			Press("TradeShopManager/Open");
			Press("TradeEquipShopManager/Open");
			Assert.Null(Screen_.Find("TradeShopManager/m_sGrid/00001/BuyPrio2"));	// one price, one button
			Press("TradeShopManager/m_sGrid/00001/BuyPrio1");
			Press("Button0");
			Assert.Equal("1", Text("TradeShopManager/m_sGrid/00001/m_sInventory"));
			Press("TradeEquipShopManager/m_sTable/00002/BuyPrio1");
			Press("Button0");
			Assert.Equal("ラウンドシールド", Text("GachaEffectManager/m_trCardParent/m_goCardPrefab(Clone)/m_sName"));
			Press("GachaEffectManager/m_goSkipObj/OnSkipAll");
			Tap();
			Press("TradeEquipShopManager/m_sTable/00004/BuyPrio2");
			Press("Button0");
			Assert.Equal(0, Held(7));
			Assert.Equal(new[] { 1, 1, 1 }, new[] { Held(12), m_server.Player.Equips.Count, m_server.Player.Modifiers[1] });
		}

		[Fact]
		public void AServerPopupHoldsItsRequestWhileTheGameWaitsForThePlayer()
		{
			Home((7, 1600));
			Whale();
			Press("TradeEquipShopManager/Open");
			Press("TradeEquipShopManager/m_sTable/00002/BuyPrio1");
			Press("Button0");
			Press("GachaEffectManager/m_goSkipObj/OnSkipAll");
			Tap();
			// A second piece of a limit of one: the server's refusal waits for the player, and the host with it.
			Press("TradeEquipShopManager/m_sTable/00002/BuyPrio1");
			Click("Button0");
			Frames(1);	// as the host, a frame before the first look: the confirmation goes at its end
			RunUntil(() => !Program.Busy());
			Assert.Equal("購入回数の上限に達しています", Text("Popup/m_sContent"));
			Assert.True(NetworkManager.IsExec());
			Press("Popup/m_sButtonGrid/Button0");
			Assert.Equal(800, Held(7));
		}

		[Fact]
		public void AnInAppPurchaseAsksTheBirthdayAndEndsUnpaid()
		{
			PlayerPrefs.DeleteKey("purchase_trying");
			Home();
			Shop();
			Press("ShopManager/OnOpenCashWindow");
			Assert.False(UnityEngine.Object.FindObjectOfType<PurchaseShopManager>().m_sNoahButton.transform.parent.gameObject.activeSelf);	// the ad stand-in has no offer wall
			Press(Cash + "m_goMain/m_sScrollView/m_sGrid/PurchaseListItem(Clone)[1]/Buy");
			Press(Age + "m_sYearGridView/m_sYearGrid/AgeYear(Clone)[30]");
			Press(Age + "OnSelectYear");
			Press(Age + "m_sMonthGridView/m_sMonthGrid/AgeMonth(Clone)[3]");
			Press(Age + "OnSelectMonth");
			Press(Age + "Next");
			Assert.Equal((DateTime.Now.Year - 30) + "年", Text(Cash + "PurchaseInputAgeConfirm/m_sYear"));
			Press(Cash + "PurchaseInputAgeConfirm/Decide");

			Assert.Equal((DateTime.Now.Year - 30).ToString(), m_server.Player.BirthYear);
			Assert.Equal("4", m_server.Player.BirthMonth);
			Assert.Equal("キャンセルしました", GameObject.Find("Popup").GetComponent<PopupManager>().m_sContent.text);
			Assert.Equal(0, Calls("purchase/Commit"));
			Assert.Equal(0, Held(1));
			Assert.False(PlayerPrefs.HasKey("purchase_trying"));
		}

		[Fact]
		public void APurchaseLeftUnderWayIsCommittedAtTheNextStart()
		{
			PlayerPrefs.SetInt("purchase_trying", 1);
			GoogleIAB.TestPurchase(new GooglePurchase { orderId = "GPA.0001", productId = "stone_060", originalJson = "{\"orderId\":\"GPA.0001\",\"productId\":\"stone_060\"}", signature = "signed" });
			Title(new (int, int)[0]);
			RunUntil(() => GameObject.Find("Popup") != null);
			Assert.Equal("前回異常終了した課金処理を正常に完了しました", GameObject.Find("Popup").GetComponent<PopupManager>().m_sContent.text);
			Assert.Equal(60, Held(1));
			Assert.Equal("GPA.0001", m_server.Player.Purchases.Single().OrderId);
			Assert.False(PlayerPrefs.HasKey("purchase_trying"));
			Click("Button0");
			RunUntil(() => Application.loadedLevelName == "Home");
			Assert.Equal(1, Calls("purchase/Commit"));
		}

		[Fact]
		public void TheWhaleBlessesForItsPriceAndShowsTheBlessingThatRuns()
		{
			Home((11, 2));
			Whale();
			Press("WhaleManager/m_sGrid/WhaleListItem(Clone)/m_sButton");
			Assert.Contains("経験値の祝福", GameObject.Find("Popup").GetComponent<PopupManager>().m_sContent.text);
			Press("Button0");
			Assert.Equal(1, Calls("benediction/Buy"));
			Assert.Equal(new[] { 1, 1, 3 }, new[] { Held(11), m_server.Player.BenedictionCn, m_server.Player.BenedictionCount });
			Assert.Equal("あと3回", Text("WhaleBlessingNow/m_sRemain"));
		}

		// The rules the shops rest on, as the server stand-in keeps them.

		JsonObject Call(string path, string request)
		{
			var answer = new JsonObject { ["api"] = new JsonObject { ["status"] = Handlers.OK } };
			Handlers.Routes(m_server)[path](new Request { Path = path, Ses = new JsonObject(), Req = (JsonObject)JsonNode.Parse(request) }, answer);
			return answer;
		}

		static int Status(JsonObject answer) { return answer["api"]["status"].GetValue<int>(); }

		[Fact]
		public void APriceIsPaidFreeStonesFirstAndWhatCannotBePaidIsRefused()
		{
			m_server.Player = PlayerState.New(7, "guid", () => DateTime.Now, 50);
			m_server.Player.Items[1] = 3;
			m_server.Player.Items[14] = 4;
			Assert.Equal(Handlers.OK, Status(Call("gacha/Lot", "{\"gacha_cn\":1,\"use_cn\":1,\"count\":1}")));
			Assert.Equal(new[] { 2, 0 }, new[] { Held(1), Held(14) });

			JsonObject refused = Call("gacha/Lot", "{\"gacha_cn\":1,\"use_cn\":1,\"count\":1}");
			Assert.Equal(Handlers.ERROR, Status(refused));
			Assert.Equal(3, refused["popup"]["list"][0]["button"][0]["action"].GetValue<int>());	// the call ends cancelled
			Assert.Equal(Handlers.ERROR, Status(Call("shop/Buy", "{\"com_cn\":3,\"use_item_cn\":7}")));	// not a currency of its price
			m_server.Player.Items[1] = 100;
			m_server.Player.ShopHistory[3] = 5;
			Assert.Equal(Handlers.ERROR, Status(Call("shop/Buy", "{\"com_cn\":3,\"use_item_cn\":1}")));	// bought up to its limit
			Assert.Equal(new[] { 100, 1 }, new[] { Held(1), m_server.Player.Equips.Count });
		}

		[Fact]
		public void ThePurchaseLimitAsksForTheBirthdayThenCapsTheMonthByAge()
		{
			PlayerState p = m_server.Player = PlayerState.New(7, "guid", () => new DateTime(2030, 6, 15), 50);
			Func<int, int> check = cn => Call("purchase/CheckLimit", "{\"purchase_cn\":" + cn + "}")["api"]["purchase_result"]["status"].GetValue<int>();
			Assert.Equal(Handlers.PURCHASE_NEED_AUTH, check(1));
			p.BirthYear = "2014";
			p.BirthMonth = "7";	// 15 until next month
			p.Purchases.Add(new PlayerState.Purchase { OrderId = "a", Yen = 4800, Time = new DateTime(2030, 6, 1) });
			p.Purchases.Add(new PlayerState.Purchase { OrderId = "b", Yen = 3000, Time = new DateTime(2030, 5, 31) });
			Assert.Equal(Handlers.PURCHASE_ENABLE, check(1));
			Assert.Equal(Handlers.PURCHASE_DISABLE, check(2));
			p.BirthYear = "2013";	// 16
			Assert.Equal(Handlers.PURCHASE_ENABLE, check(2));
			Assert.Equal(Handlers.PURCHASE_DISABLE, check(3));
			p.BirthYear = "2009";	// 20
			Assert.Equal(Handlers.PURCHASE_ENABLE, check(3));
		}

		[Fact]
		public void ACommitGrantsOnlyASignedReceiptOfItsProductAndOnlyOnce()
		{
			m_server.Player = PlayerState.New(7, "guid", () => DateTime.Now, 50);
			Func<string, string, JsonObject> commit = (product, signature) => Call("purchase/Commit", new JsonObject
			{
				["purchase_cn"] = 2, ["purchase_platform"] = 2, ["encode_signature"] = signature,
				["purchase_receipt"] = new JsonObject { ["orderId"] = "GPA.7", ["productId"] = product }.ToJsonString(),
			}.ToJsonString());
			Assert.Equal(Handlers.ERROR, Status(commit("stone_005", "signed")));
			Assert.Equal(Handlers.ERROR, Status(commit("stone_060", string.Empty)));
			Assert.Equal(Handlers.OK, Status(commit("stone_060", "signed")));
			Assert.Equal(2, Status(commit("stone_060", "signed")));	// already granted
			Assert.Equal(60, Held(1));
			Assert.Equal(1200, m_server.Player.YenThisMonth());
		}

		[Fact]
		public void ADrawFollowsTheLineupsRatesAmongTheClassesItHolds()
		{
			var dice = new System.Random(1);
			Func<int, List<KeyValuePair<string, int>>> draws = gacha =>
				Enumerable.Range(0, 4000).Select(i => Handlers.Draw(m_server, m_server.Master.Row("gacha", gacha)["lineup"], dice)).ToList();
			Func<KeyValuePair<string, int>, string> kind = d => d.Key == "modifier" ? "modifier" : Class(d.Value);
			var counts = draws(2).GroupBy(kind).ToDictionary(g => g.Key, g => g.Count() / 4000.0);
			Assert.InRange(counts["ssr"], 0.03, 0.07);
			Assert.InRange(counts["sr"], 0.22, 0.28);
			Assert.InRange(counts["r"], 0.57, 0.63);
			Assert.InRange(counts["modifier"], 0.08, 0.12);
			// The normal gacha's lineup holds no piece of 4 or 5 stars and its modifier's rate is 0: all are r.
			Assert.All(draws(1), d => Assert.Equal("r", kind(d)));
		}

		/// <summary>A piece's class by its rarity's stars.</summary>
		string Class(int equip)
		{
			int star = MasterFiles.Int(m_server.Master.Row("rarity", MasterFiles.Int(m_server.Master.Row("equip", equip), "rarity_cn")), "star");
			return star >= 5 ? "ssr" : star == 4 ? "sr" : "r";
		}
	}
}
