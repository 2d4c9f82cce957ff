// Stand-in for the game's server: what each group/Verb path does. Each handler reads the request
// and the player's state (and data/), changes the state, and puts the keys its caller reads into
// the answer. Paths without a handler are answered with the bare envelope (see Server).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static partial class Handlers
	{
		/// <summary>api.status values (the client's EAPIState).</summary>
		public const int OK = 1, ERROR = -1;
		/// <summary>A popup button's action that sends the player back to the title (the client's EAction.eTITLE).</summary>
		const int ACTION_TITLE = 6;

		public static Dictionary<string, Action<Request, JsonObject>> Routes(Server s)
		{
			var routes = new Dictionary<string, Action<Request, JsonObject>>
			{
				// server/, tips/, url/, notice/
				{ "server/GetPath", (r, a) => a["path"] = new JsonObject { ["api"] = s.ApiUrl, ["asset"] = s.AssetUrl } },
				{ "server/Status", (r, a) => { } },
				{ "tips/List", (r, a) => a["tips"] = new JsonObject { ["list"] = Tips(s.DataFolder) } },
				{ "url/List", (r, a) => a["url"] = new JsonObject { ["list"] = Urls(s) } },
				// user/
				{ "user/CheckAccount", (r, a) => CheckAccount(s, r, a) },
				{ "user/Create", (r, a) => { s.Player = PlayerState.New(s.Player.Id + 1, r.Str("guid"), s.Player.Clock, ApMax(s, 1)); a["user"] = s.Player.UserJson(1); } },
				{ "user/Login", (r, a) => Login(s, r, a) },
				{ "user/Status", (r, a) => { a["user"] = s.Player.UserJson(0); BoxStatus(s, a); } },
				{ "user/NameUpdate", (r, a) => { s.Player.Name = r.Str("handle_name") ?? string.Empty; a["user"] = s.Player.UserJson(0); } },
				{ "user/BirthdayUpdate", (r, a) => { s.Player.BirthYear = r.Str("birth_year"); s.Player.BirthMonth = r.Str("birth_month"); } },
				{ "user/RecoveryAp", (r, a) => RecoveryAp(s.Player, r, a) },
				{ "user/TransferPassword", (r, a) => TransferPassword(s.Player, r, a) },
				{ "user/Transfer", (r, a) => Transfer(s.Player, r, a) },
				// tutorial/, mission/, location/, treasure/, quest/
				{ "tutorial/List", (r, a) => a["tutorial"] = s.Player.TutorialJson() },
				{ "tutorial/Regist", (r, a) => { Count(s.Player.Tutorial, r.Int("cn")); a["tutorial"] = s.Player.TutorialJson(); } },
				{ "mission/Status", (r, a) => a["mission"] = s.Player.MissionJson() },
				{ "mission/Accomplish", (r, a) => Accomplish(s, r, a) },
				{ "location/List", (r, a) => a["location"] = s.Player.LocationJson() },
				{ "location/Stamp", (r, a) => { Count(s.Player.Stamps, r.Int("location_cn")); a["location"] = s.Player.LocationJson(); } },
				{ "treasure/List", (r, a) => a["treasure"] = s.Player.TreasureJson() },
				{ "treasure/Open", (r, a) => OpenTreasure(s, r, a) },
				{ "quest/List", (r, a) => a["quest"] = s.Player.QuestJson() },
				// master data and the rest of the title's user data
				{ "master/Data", (r, a) => MasterData(s, r, a) },
				{ "inventory/ListAll", (r, a) => a["inventory"] = s.Player.InventoryJson() },
				{ "chara/List", (r, a) => { a["chara"] = s.Player.CharaJson(); a["party"] = s.Player.PartyJson(); } },
				{ "assist/Status", (r, a) => a["assist"] = new JsonObject { ["status"] = s.Player.AssistStatusJson() } },
				{ "event/List", (r, a) => a["actv"] = Events(s) },
				{ "gacha/Status", (r, a) => a["gacha"] = s.Player.GachaJson() },
			};
			// Each area's paths, from its own file (Handlers.<Area>.cs).
			QuestRoutes(s, routes);
			HomeRoutes(s, routes);
			ShopRoutes(s, routes);
			EquipRoutes(s, routes);
			BattleRoutes(s, routes);
			FieldRoutes(s, routes);
			return routes;
		}

		static void Fail(JsonObject a) { a["api"]["status"] = ERROR; }

		static void Count(IDictionary<int, int> table, int key) { int n; table.TryGetValue(key, out n); table[key] = n + 1; }

		/// <summary>The AP a rank holds (user master), 50 when the master has no row for it.</summary>
		static int ApMax(Server s, int rank)
		{
			return MasterFiles.Int(s.Master.Rows("user").FirstOrDefault(row => MasterFiles.Int(row, "rank") == rank), "ap_max", 50);
		}

		/// <summary>Account 1 when the id and guid are this server's player, 2 when not.</summary>
		static void CheckAccount(Server s, Request r, JsonObject a)
		{
			bool known = s.Player.Id > 0 && r.Int("user_id") == s.Player.Id && r.Str("guid") == s.Player.Guid;
			a["user"] = (known ? s.Player : new PlayerState { Clock = s.Player.Clock }).UserJson(known ? 1 : 2);
		}

		/// <summary>A new session for the player named in json_ses; an unknown one is sent back to the title.</summary>
		static void Login(Server s, Request r, JsonObject a)
		{
			PlayerState p = s.Player;
			int id = r.Ses["user_id"] is JsonValue v && v.TryGetValue(out int i) ? i : 0;
			if (p.Id == 0 || id != p.Id || r.Str("guid") != p.Guid)
			{
				Fail(a);
				a["popup"] = new JsonObject { ["list"] = new JsonArray(new JsonObject
				{
					["type"] = 0, ["icon"] = 0, ["timing"] = 0, ["title"] = "ログインできませんでした", ["message"] = "ユーザー情報が見つかりません。\r\nタイトルに戻ります。",
					["button"] = new JsonArray(new JsonObject { ["name"] = "OK", ["action"] = ACTION_TITLE, ["url"] = string.Empty }),
				}) };
				return;
			}
			p.SessionId = p.SessionId % 100000 + 1;
			p.SessionCounter = 0;
			p.LastLogin = p.Now;
			a["user"] = p.UserJson(1);
		}

		/// <summary>One recovery item (if held) fills AP up.</summary>
		static void RecoveryAp(PlayerState p, Request r, JsonObject a)
		{
			int cn = r.Int("item_cn"), held;
			if (!p.Items.TryGetValue(cn, out held) || held <= 0) { Fail(a); return; }
			p.Items[cn] = held - 1;
			p.SetAp(p.ApMax);
			a["user"] = p.UserJson(0);
			a["inventory"] = p.InventoryJson();
		}

		/// <summary>Sets the transfer password (twice the same) and issues the code to move the account with.</summary>
		static void TransferPassword(PlayerState p, Request r, JsonObject a)
		{
			string pass = r.Str("trs_pass");
			if (string.IsNullOrEmpty(pass) || pass != r.Str("cnf_pass")) { Fail(a); return; }
			p.TransferPass = pass;
			p.TransferCode = ((uint)(p.Id * 7919 + p.Now.Ticks % 100000)).ToString("D10");
			a["user"] = p.UserJson(0);
		}

		/// <summary>Moves the account to the device whose guid comes with the right code and password.</summary>
		static void Transfer(PlayerState p, Request r, JsonObject a)
		{
			if (p.TransferCode.Length == 0 || r.Str("trs_id") != p.TransferCode || r.Str("trs_pass") != p.TransferPass) { Fail(a); return; }
			p.Guid = r.Str("guid");
			p.TransferCode = string.Empty;
			p.SessionId = 0;	// the old device's session ends
			a["user"] = p.UserJson(1);
		}

		/// <summary>A mission of the master (any, when there is no mission table) counts one step, and
		/// is cleared at its accomplish_count; a cleared one whose reward waits gives its reward (the
		/// goods of its common icon) to the present box instead.</summary>
		static void Accomplish(Server s, Request r, JsonObject a)
		{
			int cn = r.Int("mission_cn");
			JsonObject row = s.Master.Row("mission", cn);
			if (s.Master.Table("mission") != null && row == null) { Fail(a); return; }
			PlayerState.Mission m = s.Player.MissionOf(cn);
			if (m.Clear > 0 && m.RewardGet == 0)
			{
				m.RewardGet = 1;
				int icon = MasterFiles.Int(row, "icon");
				s.Player.AddPresent(icon / 10000 == 2 ? PlayerState.PRESENT_MATERIAL : PlayerState.PRESENT_ITEM, icon % 10000, MasterFiles.Int(row, "reward", 1), "ミッション報酬");
				a["present"] = s.Player.PresentJson();
			}
			else if (++m.Count >= MasterFiles.Int(row, "accomplish_count", 1)) m.Clear++;
			a["mission"] = s.Player.MissionJson();
		}

		/// <summary>A treasure opens once; it holds the item of its own catalog number, when the item master has one.</summary>
		static void OpenTreasure(Server s, Request r, JsonObject a)
		{
			PlayerState p = s.Player;
			int cn = r.Int("treasure_cn");
			if (p.Treasures.ContainsKey(cn)) { Fail(a); return; }
			p.Treasures[cn] = 1;
			var get = new JsonObject();
			if (s.Master.Row("item", cn) != null)
			{
				bool isNew = !p.Items.ContainsKey(cn);
				Count(p.Items, cn);
				get["item"] = new JsonArray(new JsonObject { ["cn"] = cn, ["count"] = 1, ["new"] = isNew ? 1 : 0 });
				a["inventory"] = p.InventoryJson();
			}
			a["get"] = get;
			a["treasure"] = p.TreasureJson();
		}

		/// <summary>The asked tables (by file name) from data/master, under their answer keys.</summary>
		static void MasterData(Server s, Request r, JsonObject a)
		{
			var data = new JsonObject();
			foreach (JsonNode name in r.Arr("master"))
			{
				string file = name?.GetValue<string>() ?? string.Empty, key;
				JsonNode table = MasterFiles.ReplyKey.TryGetValue(file, out key) ? s.Master.Table(file) : null;
				if (table == null) { s.Log("master/Data: no table " + file + " in data/master"); continue; }
				data[key] = table.DeepClone();
			}
			a["master"] = new JsonObject { ["data"] = data };
		}

		/// <summary>The tips of data/Text/tips.dat (lines of id TAB text).</summary>
		static JsonArray Tips(string dataFolder)
		{
			var list = new JsonArray();
			string path = Path.Combine(dataFolder, "Text", "tips.dat");
			if (!File.Exists(path)) return list;
			foreach (string line in File.ReadAllLines(path))
			{
				int tab = line.IndexOf('\t');
				if (tab >= 0 && tab + 1 < line.Length) list.Add(new JsonObject { ["message"] = line.Substring(tab + 1) });
			}
			return list;
		}

		/// <summary>The pages the client links to (rules, news, help...), served under this server's web/.</summary>
		static JsonObject Urls(Server s)
		{
			var list = new JsonObject();
			string root = s.ApiUrl.Substring(0, s.ApiUrl.Length - "cod/".Length) + "web/";
			foreach (string key in new[] { "rule", "news", "newsLogin", "official_site", "help", "review_android", "transaction" }) list[key] = root + key;
			return list;
		}

		/// <summary>The events of data/master/event.dat (list: each event and what it opens; daily, once,
		/// weekly: when each runs); none without that file.</summary>
		static JsonObject Events(Server s)
		{
			var integration = new JsonObject();
			foreach (string key in new[] { "list", "daily", "once", "weekly" }) integration[key] = s.Master.Table("event")?[key]?.DeepClone() ?? new JsonArray();
			return new JsonObject { ["data"] = new JsonObject { ["integration"] = integration } };
		}
	}
}
