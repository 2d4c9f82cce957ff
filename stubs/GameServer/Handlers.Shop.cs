// Stand-in for the game's server: the shops. A buy, a draw or a blessing takes its price (one entry
// of the price master) from the inventory and gives the goods; in-app purchases are listed from
// data/master/purchase.dat (this server's own table: the store's products, their yen and what they
// give), checked against the player's birthday and monthly spend, and granted only for a receipt of
// the store that names the product.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static partial class Handlers
	{
		/// <summary>purchase/CheckLimit's answers (the client's EPurchaseState).</summary>
		public const int PURCHASE_ENABLE = 1, PURCHASE_NEED_AUTH = 2, PURCHASE_DISABLE = 3;
		/// <summary>A popup button's action that ends the call as cancelled (the client's EAction.eCANCEL).</summary>
		const int ACTION_CANCEL = 3;

		static void ShopRoutes(Server s, Dictionary<string, Action<Request, JsonObject>> routes)
		{
			routes["shop/History"] = (r, a) => a["shop_history"] = s.Player.ShopHistoryJson();
			routes["shop/Buy"] = (r, a) => ShopBuy(s, r, a);
			routes["gacha/Lot"] = (r, a) => GachaLot(s, r, a);
			routes["benediction/Buy"] = (r, a) => BenedictionBuy(s, r, a);
			routes["purchase/Master"] = (r, a) => a["purchase"] = new JsonObject { ["list"] = new JsonArray(s.Master.Rows("purchase").Select(PurchaseInfo).ToArray()) };
			routes["purchase/CheckLimit"] = (r, a) => CheckLimit(s, r, a);
			routes["purchase/Commit"] = (r, a) => PurchaseCommit(s, r, a);
		}

		/// <summary>A refusal: api status error, and a popup with the reason whose button cancels the call.</summary>
		static void Refuse(JsonObject a, string message)
		{
			Fail(a);
			a["popup"] = new JsonObject { ["list"] = new JsonArray(new JsonObject
			{
				["type"] = 0, ["icon"] = 0, ["timing"] = 0, ["title"] = string.Empty, ["message"] = message,
				["button"] = new JsonArray(new JsonObject { ["name"] = "OK", ["action"] = ACTION_CANCEL, ["url"] = string.Empty }),
			}) };
		}

		/// <summary>What the player holds of an item, with what is held under its alias (as the client counts a price).</summary>
		public static int Held(Server s, int cn)
		{
			int alias = MasterFiles.Int(s.Master.Row("item", cn), "alias_cn"), held, aliasHeld;
			s.Player.Items.TryGetValue(cn, out held);
			s.Player.Items.TryGetValue(alias, out aliasHeld);
			return held + (alias > 0 ? aliasHeld : 0);
		}

		/// <summary>Takes count of an item (what is held under its alias first); false, taking nothing, when too few are held.</summary>
		public static bool Pay(Server s, int cn, int count)
		{
			if (count < 0 || Held(s, cn) < count) return false;
			int alias = MasterFiles.Int(s.Master.Row("item", cn), "alias_cn");
			foreach (int from in alias > 0 ? new[] { alias, cn } : new[] { cn })
			{
				int held, take;
				s.Player.Items.TryGetValue(from, out held);
				take = Math.Min(held, count);
				if (take > 0) s.Player.Items[from] = held - take;
				count -= take;
			}
			return true;
		}

		/// <summary>The entry of a price (price master) paid with item use, or null when that price takes no such item.</summary>
		static JsonNode PriceEntry(Server s, int priceCn, int use)
		{
			return (s.Master.Row("price", priceCn)?["item"] as JsonArray ?? new JsonArray()).FirstOrDefault(i => MasterFiles.Int(i, "cn") == use);
		}

		/// <summary>What a call gave, as the client reads get: every kind's list, empty until something is given.</summary>
		static JsonObject NewGet()
		{
			var get = new JsonObject();
			foreach (string kind in new[] { "item", "equip", "material", "modifier", "chara" }) get[kind] = new JsonArray();
			return get;
		}

		/// <summary>Gives goods of one kind (item, equip, material, modifier, chara) and lists them in get as the client reads it.</summary>
		static void Give(Server s, JsonObject get, string kind, int cn, int count)
		{
			PlayerState p = s.Player;
			var list = (JsonArray)get[kind];
			switch (kind)
			{
			case "equip":
				for (int i = 0; i < count; i++)
				{
					bool isNew = p.Equips.All(e => e.Cn != cn);
					PlayerState.Equip e = p.AddEquip(cn);
					list.Add(new JsonObject { ["id"] = e.Id, ["cn"] = cn, ["new"] = isNew ? 1 : 0, ["level"] = e.Level });
				}
				return;
			case "chara":
				bool newChara = p.Charas.All(c => c.Cn != cn);
				if (newChara) p.Charas.Add(new PlayerState.Chara { Cn = cn });
				list.Add(new JsonObject { ["cn"] = cn, ["new"] = newChara ? 1 : 0 });
				return;
			}
			SortedDictionary<int, int> held = kind == "item" ? p.Items : kind == "material" ? p.Materials : p.Modifiers;
			bool first = !held.ContainsKey(cn);
			int n;
			held.TryGetValue(cn, out n);
			held[cn] = n + count;
			list.Add(new JsonObject { ["cn"] = cn, ["count"] = count, ["new"] = first ? 1 : 0 });
		}

		/// <summary>A row of the shop master bought once, paid with one of its price's items, while under its purchase limit.</summary>
		static void ShopBuy(Server s, Request r, JsonObject a)
		{
			int cn = r.Int("com_cn"), bought;
			JsonObject row = s.Master.Row("shop", cn);
			if (row == null) { Refuse(a, "この商品は販売していません"); return; }
			s.Player.ShopHistory.TryGetValue(cn, out bought);
			int max = MasterFiles.Int(row, "max_count");
			if (max > 0 && bought >= max) { Refuse(a, "購入回数の上限に達しています"); return; }
			JsonNode price = PriceEntry(s, MasterFiles.Int(row, "price_cn"), r.Int("use_item_cn"));
			if (price == null || !Pay(s, r.Int("use_item_cn"), MasterFiles.Int(price, "count"))) { Refuse(a, "所持数が足りません"); return; }
			JsonObject get = NewGet();
			foreach (string kind in new[] { "item", "equip", "material", "modifier", "chara" })
				foreach (JsonNode goods in row[kind] as JsonArray ?? new JsonArray())
					Give(s, get, kind, MasterFiles.Int(goods, "cn"), MasterFiles.Int(goods, "count", 1));
			s.Player.ShopHistory[cn] = bought + 1;
			a["get"] = get;
			a["inventory"] = s.Player.InventoryJson();
			a["shop_history"] = s.Player.ShopHistoryJson();
		}

		/// <summary>count draws of a gacha, each paid with one entry of its price, each from its lineup by its rates.</summary>
		static void GachaLot(Server s, Request r, JsonObject a)
		{
			int cn = r.Int("gacha_cn"), use = r.Int("use_cn"), count = r.Int("count", 1);
			JsonObject gacha = s.Master.Row("gacha", cn);
			JsonNode price = gacha == null ? null : PriceEntry(s, MasterFiles.Int(gacha, "price_cn"), use);
			if (price == null || count < 1) { Refuse(a, "このガチャは引けません"); return; }
			if (!Pay(s, use, MasterFiles.Int(price, "count") * count)) { Refuse(a, "所持数が足りません"); return; }
			JsonObject get = NewGet();
			for (int i = 0; i < count; i++)
			{
				KeyValuePair<string, int> one = Draw(s, gacha["lineup"], s.Player.Dice);
				if (one.Key != null) Give(s, get, one.Key, one.Value, 1);
			}
			int drawn;
			s.Player.GachaCounts.TryGetValue(cn, out drawn);
			s.Player.GachaCounts[cn] = drawn + count;
			a["get"] = get;
			a["inventory"] = s.Player.InventoryJson();
			a["gacha"] = s.Player.GachaJson();
		}

		/// <summary>One draw from a lineup: a class by its rate (r: equipment of 3 stars or fewer, sr: 4 stars,
		/// ssr: 5 stars, modifier), among the classes that hold anything, then any of that class alike.
		/// The kind ("equip" or "modifier") and cn drawn; no kind when the lineup holds nothing.</summary>
		public static KeyValuePair<string, int> Draw(Server s, JsonNode lineup, Random dice)
		{
			JsonNode rate = lineup?["rate"];
			var equip = (lineup?["equip"] as JsonArray ?? new JsonArray()).Select(e => MasterFiles.Int(e, "cn")).ToList();
			Func<int, int> star = cn => MasterFiles.Int(s.Master.Row("rarity", MasterFiles.Int(s.Master.Row("equip", cn), "rarity_cn")), "star");
			var classes = new[]
			{
				new { Rate = "r", Kind = "equip", List = equip.Where(e => star(e) <= 3).ToList() },
				new { Rate = "sr", Kind = "equip", List = equip.Where(e => star(e) == 4).ToList() },
				new { Rate = "ssr", Kind = "equip", List = equip.Where(e => star(e) >= 5).ToList() },
				new { Rate = "modifier", Kind = "modifier", List = (lineup?["modifier"] as JsonArray ?? new JsonArray()).Select(m => MasterFiles.Int(m, "cn")).ToList() },
			}.Where(c => c.List.Count > 0 && MasterFiles.Int(rate, c.Rate) > 0).ToList();
			int total = classes.Sum(c => MasterFiles.Int(rate, c.Rate));
			if (total <= 0) return new KeyValuePair<string, int>(null, 0);
			int roll = dice.Next(total);
			foreach (var c in classes)
			{
				roll -= MasterFiles.Int(rate, c.Rate);
				if (roll < 0) return new KeyValuePair<string, int>(c.Kind, c.List[dice.Next(c.List.Count)]);
			}
			return new KeyValuePair<string, int>(null, 0);
		}

		/// <summary>A blessing (benediction master) bought with the first entry of its price: it runs for its count of uses.</summary>
		static void BenedictionBuy(Server s, Request r, JsonObject a)
		{
			JsonObject row = s.Master.Row("benediction", r.Int("benediction_cn"));
			JsonNode price = row == null ? null : (s.Master.Row("price", MasterFiles.Int(row, "price_cn"))?["item"] as JsonArray)?.FirstOrDefault();
			if (price == null || MasterFiles.Int(price, "cn") != r.Int("item_cn") || MasterFiles.Int(price, "count") != r.Int("item_count")) { Refuse(a, "この加護は受けられません"); return; }
			if (!Pay(s, r.Int("item_cn"), r.Int("item_count"))) { Refuse(a, "所持数が足りません"); return; }
			s.Player.BenedictionCn = MasterFiles.Int(row, "cn");
			s.Player.BenedictionCount = MasterFiles.Int(row["expire"], "count");
			a["benediction"] = s.Player.BenedictionJson();
			a["inventory"] = s.Player.InventoryJson();
		}

		/// <summary>A product as the client's list reads it (what it gives stays here).</summary>
		static JsonNode PurchaseInfo(JsonObject row)
		{
			var info = new JsonObject();
			foreach (string key in new[] { "cn", "product_id", "name", "detail", "icon", "disp_flg", "yen" }) info[key] = row[key]?.DeepClone();
			return info;
		}

		/// <summary>The monthly spend a player of this age may make (Japanese store rules: under 16, under 20, adults unlimited).</summary>
		public static int MonthlyCap(int age) { return age < 16 ? 5000 : age < 20 ? 10000 : int.MaxValue; }

		/// <summary>Whether a product may be bought now: only once a birthday is known, and within the month's cap for that age.</summary>
		static void CheckLimit(Server s, Request r, JsonObject a)
		{
			JsonObject row = s.Master.Row("purchase", r.Int("purchase_cn"));
			if (row == null) { Refuse(a, "この商品は販売していません"); return; }
			int age = s.Player.Age(), status = PURCHASE_ENABLE;
			if (age < 0) status = PURCHASE_NEED_AUTH;
			else if ((long)s.Player.YenThisMonth() + MasterFiles.Int(row, "yen") > MonthlyCap(age)) status = PURCHASE_DISABLE;
			a["api"]["purchase_result"] = new JsonObject { ["status"] = status };
		}

		/// <summary>Grants a product for the store's receipt of it (an order of that product, signed); an order
		/// already granted answers status 2 and gives nothing again.</summary>
		static void PurchaseCommit(Server s, Request r, JsonObject a)
		{
			JsonObject row = s.Master.Row("purchase", r.Int("purchase_cn"));
			JsonObject receipt = null;
			try { receipt = JsonNode.Parse(r.Str("purchase_receipt") ?? string.Empty) as JsonObject; } catch (JsonException) { }
			string order = receipt?["orderId"]?.GetValue<string>();
			if (row == null || string.IsNullOrEmpty(order) || receipt["productId"]?.GetValue<string>() != row["product_id"]?.GetValue<string>() || string.IsNullOrEmpty(r.Str("encode_signature")))
			{
				Refuse(a, "購入を確認できませんでした");
				return;
			}
			if (s.Player.Purchases.Any(b => b.OrderId == order)) { a["api"]["status"] = 2; return; }
			JsonObject get = NewGet();
			foreach (JsonNode goods in row["item"] as JsonArray ?? new JsonArray()) Give(s, get, "item", MasterFiles.Int(goods, "cn"), MasterFiles.Int(goods, "count", 1));
			s.Player.Purchases.Add(new PlayerState.Purchase { OrderId = order, Cn = MasterFiles.Int(row, "cn"), Yen = MasterFiles.Int(row, "yen"), Time = s.Player.Now });
			a["get"] = get;
			a["inventory"] = s.Player.InventoryJson();
		}
	}
}
