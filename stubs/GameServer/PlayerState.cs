// Stand-in for the game's server: the one player it keeps in memory, and that state in the JSON
// shapes the client's data classes read (the keys are their property names).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed partial class PlayerState
	{
		public sealed class Quest { public int Clear; public readonly SortedDictionary<int, Section> Sections = new SortedDictionary<int, Section>(); }
		public sealed class Section { public int Clear, Chal, BattleClear; }
		public sealed class Mission { public int Count, Clear, RewardGet; }
		public sealed partial class Equip { public long Id; public int Cn, Level = 1, Custody; }
		public sealed partial class Chara { public int Cn, Level = 1, Exp, Behavior; }
		public sealed class Member { public int No, Cn, Position, Behavior; public long[] Equip = new long[6]; }
		public sealed class Party { public int No, Leader = 1; public readonly List<Member> Members = new List<Member>(); }

		/// <summary>AP comes back one point every ApInterval seconds up to ApMax (the user master's
		/// ap_max of the player's rank).</summary>
		public const int ApInterval = 300, Parties = 3, HeroCn = 1;
		public int ApMax = 50;

		/// <summary>The server's clock (a test may set it).</summary>
		public Func<DateTime> Clock = () => DateTime.Now;
		public DateTime Now { get { return Clock(); } }

		public int Id, Rank = 1, RankExp, SessionId, SessionCounter, MainParty = 1, BindItem, EquipLimit = 100;
		public string Guid, Name = string.Empty, TransferCode = string.Empty, TransferPass, BirthYear, BirthMonth;
		public DateTime LastLogin, ApTime;
		int m_apAtTime;
		long m_nextEquipId = 1;

		public readonly Dictionary<int, int> Tutorial = new Dictionary<int, int>();	// cn -> clears
		public readonly SortedDictionary<int, Quest> Quests = new SortedDictionary<int, Quest>();
		public readonly SortedDictionary<int, int> Treasures = new SortedDictionary<int, int>();	// cn -> times opened
		public readonly SortedDictionary<int, int> Stamps = new SortedDictionary<int, int>();	// location cn -> stamps
		public readonly SortedDictionary<int, Mission> Missions = new SortedDictionary<int, Mission>();
		public readonly SortedDictionary<int, int> Items = new SortedDictionary<int, int>(), Materials = new SortedDictionary<int, int>(), Modifiers = new SortedDictionary<int, int>();
		public readonly SortedDictionary<int, int> GachaCounts = new SortedDictionary<int, int>();
		public readonly List<Equip> Equips = new List<Equip>();
		public readonly List<Chara> Charas = new List<Chara>();
		public readonly List<Party> PartyList = new List<Party>();

		/// <summary>A new player: the hero alone, in the first of the parties, full AP.</summary>
		public static PlayerState New(int id, string guid, Func<DateTime> clock, int apMax)
		{
			var p = new PlayerState { Id = id, Guid = guid, Clock = clock, ApMax = apMax };
			p.SetAp(apMax);
			p.Charas.Add(new Chara { Cn = HeroCn });
			for (int no = 1; no <= Parties; no++) p.PartyList.Add(new Party { No = no });
			p.PartyList[0].Members.Add(new Member { No = 1, Cn = HeroCn, Position = 4 });
			p.AddWelcomePresents();
			return p;
		}

		public int Ap { get { return Math.Min(ApMax, m_apAtTime + (int)((Now - ApTime).TotalSeconds / ApInterval)); } }

		public void SetAp(int ap) { m_apAtTime = ap; ApTime = Now; }

		public Equip AddEquip(int cn)
		{
			var e = new Equip { Id = m_nextEquipId++, Cn = cn };
			Equips.Add(e);
			EquipStamps[cn] = EquipStamps.GetValueOrDefault(cn) + 1;
			return e;
		}

		static string Date(DateTime t) { return t.ToString("yyyy-MM-dd HH:mm:ss"); }

		// ---- JSON, as the client's classes read it ----

		/// <summary>user: account 0 is the full status of a logged-in player (the client then looks its
		/// rank up in the master), 1 says the account exists (check, create, login), 2 that it does not.</summary>
		public JsonObject UserJson(int account)
		{
			int ap = Ap;
			DateTime full = ApTime.AddSeconds((double)(ApMax - m_apAtTime) * ApInterval);
			return new JsonObject
			{
				["id"] = Id, ["name"] = Name, ["inv_code"] = Id.ToString("D9"), ["trs_code"] = TransferCode,
				["status"] = new JsonObject
				{
					["ap"] = new JsonObject { ["now"] = ap, ["max"] = ApMax, ["recv_last"] = Date(ApTime), ["recv_itv"] = ApInterval, ["recv_val"] = 1, ["recv_max"] = Date(ap < ApMax ? full : Now) },
					["rank"] = Rank, ["rank_exp"] = RankExp, ["party"] = new JsonObject { ["main_no"] = MainParty },
					["last_login"] = Date(LastLogin), ["last_access"] = Date(Now), ["account"] = account,
				},
			};
		}

		public JsonObject TutorialJson()
		{
			return new JsonObject { ["list"] = Array(Tutorial.OrderBy(t => t.Key), t => new JsonObject { ["cn"] = t.Key, ["clear_count"] = t.Value }) };
		}

		public JsonObject QuestJson()
		{
			return new JsonObject
			{
				["list"] = Array(Quests, q => new JsonObject
				{
					["cn"] = q.Key, ["clear"] = q.Value.Clear, ["treasure"] = new JsonArray(),
					["scenario"] = Array(q.Value.Sections, s => new JsonObject
					{
						["no"] = s.Key, ["clear"] = s.Value.Clear, ["chal"] = s.Value.Chal,
						["battle"] = new JsonArray(new JsonObject { ["clear_count"] = s.Value.BattleClear }),
					}),
				}),
			};
		}

		public JsonObject TreasureJson() { return new JsonObject { ["list"] = Array(Treasures, t => new JsonObject { ["cn"] = t.Key, ["count"] = t.Value }) }; }

		public JsonObject LocationJson() { return new JsonObject { ["list"] = Array(Stamps, s => new JsonObject { ["cn"] = s.Key, ["stamp"] = s.Value }) }; }

		/// <summary>The player's record of mission cn (a new one when there is none yet).</summary>
		public Mission MissionOf(int cn)
		{
			Mission m;
			if (!Missions.TryGetValue(cn, out m)) Missions[cn] = m = new Mission();
			return m;
		}

		public JsonObject MissionJson()
		{
			return new JsonObject
			{
				["list"] = Array(Missions, m => new JsonObject
				{
					["cn"] = m.Key, ["mission_count"] = m.Value.Count, ["clear_count"] = m.Value.Clear, ["reward_get"] = m.Value.RewardGet,
				}),
			};
		}

		public JsonObject InventoryJson()
		{
			return new JsonObject
			{
				["item"] = Array(Items, i => new JsonObject { ["id"] = i.Key, ["cn"] = i.Key, ["count"] = i.Value }),
				["equip"] = Array(Equips, EquipJson),
				["equip_stamp"] = Array(EquipStamps, e => new JsonObject { ["cn"] = e.Key, ["count"] = e.Value }),
				["material"] = Array(Materials, m => new JsonObject { ["id"] = m.Key, ["cn"] = m.Key, ["count"] = m.Value }),
				["modifier"] = Array(Modifiers, m => new JsonObject { ["cn"] = m.Key, ["count"] = m.Value }),
				["equip_limit"] = EquipLimit,
			};
		}

		public JsonObject CharaJson()
		{
			return new JsonObject
			{
				["list"] = Array(Charas, c => new JsonObject
				{
					["cn"] = c.Cn, ["level"] = c.Level, ["level_exp"] = c.Exp, ["behavior"] = c.Behavior, ["playable"] = 1, ["equip_myset"] = MysetJson(c),
					["extend"] = c.Extend, ["extend_expire"] = c.ExtendExpire == default(DateTime) ? null : Date(c.ExtendExpire),
					["friendly"] = Friendly.TryGetValue(c.Cn, out int friendly) ? friendly : 0,
				}),
			};
		}

		public JsonObject PartyJson()
		{
			string[] slots = { "wpn_m", "wpn_s", "head", "body", "acce_1", "acce_2" };
			return new JsonObject
			{
				["main_no"] = MainParty,
				["list"] = Array(PartyList, p => new JsonObject
				{
					["no"] = p.No, ["leader_no"] = p.Leader,
					["chara"] = Array(p.Members, m =>
					{
						var equip = new JsonObject();
						for (int i = 0; i < slots.Length; i++) equip[slots[i]] = m.Equip[i];
						return new JsonObject { ["no"] = m.No, ["cn"] = m.Cn, ["position"] = m.Position, ["behavior"] = m.Behavior, ["equip"] = equip };
					}),
				}),
			};
		}

		public JsonObject GachaJson()
		{
			return new JsonObject
			{
				["status"] = new JsonObject { ["list"] = Array(GachaCounts, g => new JsonObject { ["cn"] = g.Key, ["count"] = g.Value }), ["mission"] = new JsonArray() },
			};
		}

		public JsonObject AssistStatusJson() { return new JsonObject { ["bind"] = new JsonObject { ["item"] = BindItem } }; }

		static JsonArray Array<T>(IEnumerable<T> rows, Func<T, JsonNode> row)
		{
			var a = new JsonArray();
			foreach (var r in rows) a.Add(row(r));
			return a;
		}
	}
}
