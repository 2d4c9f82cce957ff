// Stand-in for the game's server: Home's paths (login bonus, presents, friends and the map set for
// them, ranking, banners). Friends and the ranking know the player and the second player this
// server keeps (PlayerState.Second).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static partial class Handlers
	{
		static readonly ConditionalWeakTable<Server, PlayerState> s_second = new ConditionalWeakTable<Server, PlayerState>();

		/// <summary>The second player the server keeps (made with the server, on the player's clock).</summary>
		public static PlayerState Second(Server s) { return s_second.GetValue(s, x => PlayerState.Second(() => x.Player.Now)); }

		static void HomeRoutes(Server s, Dictionary<string, Action<Request, JsonObject>> routes)
		{
			routes["loginbonus/Status"] = (r, a) => a["loginbonus"] = LoginBonusJson(s, 0);
			routes["loginbonus/Collect"] = (r, a) => CollectLoginBonus(s, a);
			routes["notice/List"] = (r, a) => a["notice"] = new JsonObject { ["bunner"] = Banners(s) };
			routes["present/List"] = (r, a) => a["present"] = s.Player.PresentJson();
			routes["present/Open"] = (r, a) => OpenPresents(s, a, s.Player.Presents.Where(p => p.Id == r.Long("present_id")).ToList());
			routes["present/OpenMulti"] = (r, a) =>
			{
				var excluded = r.Arr("excl").Select(n => (int)n).ToList();
				OpenPresents(s, a, s.Player.Presents.Where(p => !excluded.Contains(p.Type)).Take(r.Int("limit")).ToList());
			};
			routes["friend/List"] = (r, a) => a["friend"] = FriendJson(s);
			routes["friend/Search"] = (r, a) => SearchFriend(s, r, a);
			routes["friend/Request"] = (r, a) => ChangeFriends(s, r, a, (now, id) => now == PlayerState.RECEIVE || now == PlayerState.FRIEND ? PlayerState.FRIEND : PlayerState.REQUEST);
			routes["friend/Handshake"] = (r, a) => ChangeFriends(s, r, a, (now, id) => now == PlayerState.RECEIVE || now == PlayerState.FRIEND ? PlayerState.FRIEND : -1);
			routes["friend/Refuse"] = (r, a) => ChangeFriends(s, r, a, (now, id) => now == 0 ? -1 : 0);
			routes["assist/Bind"] = (r, a) => BindMap(s, r, a);
			routes["ranking/List"] = (r, a) => a["ranking"] = RankingJson(s, r.Int("ranking_cn"), r.Int("top_range", 100), r.Int("range", 50));
		}

		/// <summary>What user/Status carries beside the user: the present box and the friends.</summary>
		static void BoxStatus(Server s, JsonObject a)
		{
			a["present"] = s.Player.PresentJson();
			a["friend"] = FriendJson(s);
		}

		// ---- login bonus ----

		/// <summary>The month's stamps (data/master/loginbonus.dat: one row a day, with its goods) and the player's place in them.</summary>
		static JsonObject LoginBonusJson(Server s, int collect)
		{
			PlayerState p = s.Player;
			List<JsonObject> days = s.Master.Rows("loginbonus").ToList();
			var normal = new JsonArray();
			foreach (JsonObject day in days)
				normal.Add(new JsonObject
				{
					["no"] = MasterFiles.Int(day, "no"),
					["icon"] = new JsonObject { ["closed"] = MasterFiles.Int(day, "icon"), ["opend"] = 101, ["caption"] = (string)day["caption"] },
					["perform"] = new JsonObject { ["action"] = 0, ["icon"] = MasterFiles.Int(day, "icon") },
				});
			DateTime next = p.Now.Date.AddDays(1);
			return new JsonObject
			{
				["status"] = new JsonObject
				{
					["count"] = p.BonusCount, ["complete_count"] = p.BonusCount >= days.Count && days.Count > 0 ? 1 : 0, ["collect"] = collect,
					["last_date"] = p.BonusDate == default(DateTime) ? string.Empty : p.BonusDate.ToString("yyyy-MM-dd HH:mm:ss"), ["next_date"] = next.ToString("yyyy-MM-dd HH:mm:ss"),
				},
				["monthly"] = new JsonObject
				{
					["month"] = p.Now.Month, ["normal"] = normal,
					["extra"] = new JsonObject { ["icon"] = 0, ["caption"] = string.Empty },
					["complete"] = new JsonObject { ["count"] = days.Count, ["icon"] = 201, ["caption"] = "皆勤賞" },
				},
			};
		}

		/// <summary>The first call of a day stamps the next day of the month (a new month starts again)
		/// and sends its goods to the present box.</summary>
		static void CollectLoginBonus(Server s, JsonObject a)
		{
			PlayerState p = s.Player;
			List<JsonObject> days = s.Master.Rows("loginbonus").ToList();
			bool collect = days.Count > 0 && p.BonusDate.Date != p.Now.Date;
			if (collect)
			{
				if (p.BonusDate.Month != p.Now.Month || p.BonusDate.Year != p.Now.Year || p.BonusCount >= days.Count) p.BonusCount = 0;
				JsonObject day = days[p.BonusCount++];
				p.BonusDate = p.Now;
				string caption = (string)day["caption"];
				p.AddPresent(MasterFiles.Int(day, "type"), MasterFiles.Int(day, "cn"), MasterFiles.Int(day, "count", 1), "ログインボーナス " + p.BonusCount + "日目");
				a["popup"] = new JsonObject { ["list"] = new JsonArray(new JsonObject
				{
					["type"] = 0, ["icon"] = 0, ["timing"] = 401, ["title"] = "ログインボーナス",
					["message"] = caption + "をプレゼントボックスに送りました。", ["button"] = new JsonArray(),
				}) };
				a["present"] = p.PresentJson();
			}
			a["loginbonus"] = LoginBonusJson(s, collect ? 1 : 0);
		}

		/// <summary>The banners of data/master/notice.dat, their pictures under this server's web/.</summary>
		static JsonArray Banners(Server s)
		{
			string root = s.ApiUrl.Substring(0, s.ApiUrl.Length - "cod/".Length) + "web/";
			var list = new JsonArray();
			foreach (JsonObject row in s.Master.Rows("notice"))
				list.Add(new JsonObject { ["type"] = MasterFiles.Int(row, "type"), ["asset_url"] = root + (string)row["asset"] });
			return list;
		}

		// ---- presents ----

		/// <summary>The presents' goods go into the inventory (get lists them) and the presents leave the box.</summary>
		static void OpenPresents(Server s, JsonObject a, List<PlayerState.Present> open)
		{
			PlayerState p = s.Player;
			if (open.Count == 0) { Fail(a); return; }
			JsonArray items = new JsonArray(), equips = new JsonArray(), charas = new JsonArray(), materials = new JsonArray();
			foreach (PlayerState.Present present in open)
			{
				p.Presents.Remove(present);
				switch (present.Type)
				{
				case PlayerState.PRESENT_EQUIP:
					for (int i = 0; i < present.Count; i++)
					{
						bool isNew = !p.Equips.Any(e => e.Cn == present.Cn);
						PlayerState.Equip e = p.AddEquip(present.Cn);
						equips.Add(new JsonObject { ["id"] = e.Id, ["cn"] = e.Cn, ["new"] = isNew ? 1 : 0, ["level"] = e.Level });
					}
					break;
				case PlayerState.PRESENT_CHARA:
					bool newChara = !p.Charas.Any(c => c.Cn == present.Cn);
					if (newChara) p.Charas.Add(new PlayerState.Chara { Cn = present.Cn });
					charas.Add(new JsonObject { ["cn"] = present.Cn, ["new"] = newChara ? 1 : 0 });
					break;
				default:
					SortedDictionary<int, int> held = present.Type == PlayerState.PRESENT_MATERIAL ? p.Materials : p.Items;
					bool newGoods = !held.ContainsKey(present.Cn);
					held.TryGetValue(present.Cn, out int n);
					held[present.Cn] = n + present.Count;
					(present.Type == PlayerState.PRESENT_MATERIAL ? materials : items).Add(new JsonObject { ["cn"] = present.Cn, ["count"] = present.Count, ["new"] = newGoods ? 1 : 0 });
					break;
				}
			}
			a["get"] = new JsonObject { ["item"] = items, ["equip"] = equips, ["chara"] = charas, ["material"] = materials, ["modifier"] = new JsonArray() };
			a["inventory"] = p.InventoryJson();
			if (charas.Count > 0) a["chara"] = p.CharaJson();
			a["present"] = p.PresentJson();
		}

		// ---- friends ----

		static PlayerState Known(Server s, int id)
		{
			PlayerState second = Second(s);
			return id == second.Id ? second : null;
		}

		/// <summary>Friends and the player's own requests in list, the requests made to the player in recieve.</summary>
		static JsonObject FriendJson(Server s)
		{
			PlayerState p = s.Player;
			var list = new JsonArray();
			var received = new JsonArray();
			foreach (var f in p.Friends)
			{
				PlayerState other = Known(s, f.Key);
				if (other == null) continue;
				(f.Value == PlayerState.RECEIVE ? received : list).Add(other.FriendUserJson(f.Value));
			}
			return new JsonObject
			{
				["limit"] = PlayerState.FriendLimit, ["list"] = list, ["candidate"] = new JsonArray(),
				["request"] = new JsonObject { ["count"] = p.Friends.Count(f => f.Value == PlayerState.REQUEST), ["list"] = new JsonArray() },
				["recieve"] = new JsonObject { ["count"] = received.Count, ["list"] = received },
			};
		}

		/// <summary>The player whose friend code (inv_code) this is, as a candidate; none for the player's own.</summary>
		static void SearchFriend(Server s, Request r, JsonObject a)
		{
			PlayerState found = Known(s, int.TryParse(r.Str("code"), out int id) ? id : 0);
			JsonObject friend = FriendJson(s);
			if (found != null)
			{
				s.Player.Friends.TryGetValue(found.Id, out int state);
				((JsonArray)friend["candidate"]).Add(found.FriendUserJson(state));
			}
			a["friend"] = friend;
		}

		/// <summary>Each target the server knows moves to the state change gives from its present one
		/// (0: no longer known to each other, -1: the change does not apply, nothing is done).</summary>
		static void ChangeFriends(Server s, Request r, JsonObject a, Func<int, int, int> change)
		{
			PlayerState p = s.Player;
			var targets = r.Arr("target").Select(n => (int)n).Where(id => Known(s, id) != null).ToList();
			if (targets.Count == 0) { Fail(a); a["friend"] = FriendJson(s); return; }
			foreach (int id in targets)
			{
				p.Friends.TryGetValue(id, out int now);
				int next = change(now, id);
				if (next == 0) p.Friends.Remove(id);
				else if (next > 0) p.Friends[id] = next;
			}
			a["friend"] = FriendJson(s);
		}

		/// <summary>The map (a dungeon key the player holds, or 0 for none) that friends find in the player's container.</summary>
		static void BindMap(Server s, Request r, JsonObject a)
		{
			int cn = r.Int("item_cn");
			if (cn != 0 && (!s.Player.Items.TryGetValue(cn, out int held) || held <= 0 || MasterFiles.Int(s.Master.Row("item", cn), "type") != DUNGEON_KEY)) { Fail(a); return; }
			s.Player.BindItem = cn;
			a["assist"] = new JsonObject { ["status"] = s.Player.AssistStatusJson() };
		}

		/// <summary>Item type of a map to set for friends (the client's EItemType.eDUNGEON_KEY).</summary>
		const int DUNGEON_KEY = 901;

		// ---- ranking ----

		/// <summary>The players the server holds, by their points in the ranking (equal points by id):
		/// the top, the ones around the player and the player's friends.</summary>
		static JsonObject RankingJson(Server s, int cn, int topRange, int range)
		{
			PlayerState p = s.Player;
			var ranked = new[] { p, Second(s) }.Select(x => new { x, point = x.RankingPoints.TryGetValue(cn, out int pt) ? pt : 0 })
				.OrderByDescending(x => x.point).ThenBy(x => x.x.Id).ToList();
			Func<int, JsonObject> user = i => new JsonObject
			{
				["rank"] = i + 1, ["point"] = ranked[i].point, ["user_id"] = ranked[i].x.Id, ["user_name"] = ranked[i].x.Name,
				["chara"] = ranked[i].x.UnitJson(ranked[i].x.Charas.FirstOrDefault() ?? new PlayerState.Chara { Cn = PlayerState.HeroCn }),
			};
			int mine = ranked.FindIndex(x => x.x == p);
			var info = new JsonObject
			{
				["ranking_cn"] = cn, ["status"] = 0, ["my_rank"] = mine + 1, ["my_point"] = ranked[mine].point,
				["get_point"] = ranked[mine].point, ["have_point"] = ranked[mine].point,
				["next_rank"] = mine, ["next_point"] = mine > 0 ? ranked[mine - 1].point - ranked[mine].point : 0,
				["top_ranking"] = new JsonArray(Enumerable.Range(0, Math.Min(topRange, ranked.Count)).Select(i => (JsonNode)user(i)).ToArray()),
				["my_ranking"] = new JsonArray(Enumerable.Range(0, ranked.Count).Where(i => Math.Abs(i - mine) <= range / 2).Select(i => (JsonNode)user(i)).ToArray()),
				["friend_ranking"] = new JsonArray(Enumerable.Range(0, ranked.Count).Where(i => ranked[i].x == p || p.Friends.TryGetValue(ranked[i].x.Id, out int f) && f == PlayerState.FRIEND).Select(i => (JsonNode)user(i)).ToArray()),
			};
			return new JsonObject { ["list"] = new JsonArray(info) };
		}
	}
}
