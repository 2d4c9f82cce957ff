// Stand-in for the game's server: the battle's paths. The helpers on offer are the other
// players the server keeps; a battle starts from a quest's scenario and ends won (the points, drops
// and clear go into the player's state), given up or continued (paid with the item the client names).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static partial class Handlers
	{
		/// <summary>The points each level of a beaten enemy gives the party and the player's rank.</summary>
		const int POINTS_A_LEVEL = 10;

		static void BattleRoutes(Server s, Dictionary<string, Action<Request, JsonObject>> routes)
		{
			routes["quest/BattleStart"] = (r, a) => BattleStart(s, r, a);
			routes["quest/BattleFinish"] = (r, a) => BattleFinish(s, r, a);
			routes["quest/BattleFinishMission"] = (r, a) => { if (Run(s.Player, r) == null) Fail(a); };
			routes["quest/BattleContinue"] = (r, a) => BattleContinue(s, r, a);
			routes["quest/BattleGiveUp"] = (r, a) => { if (Run(s.Player, r) == null) Fail(a); else s.Player.Battle = null; };
			routes["assist/Candidate"] = (r, a) => a["assist"] = new JsonObject { ["candidate"] = new JsonArray(Candidate(s)), ["reward"] = new JsonArray() };
		}

		/// <summary>The other player the server keeps, as a helper: a friend's frame when a friend, else
		/// a guest's, with how the two stand (the friend state) and its leader.</summary>
		static JsonObject Candidate(Server s)
		{
			PlayerState other = Second(s);
			int state;
			s.Player.Friends.TryGetValue(other.Id, out state);
			JsonObject user = other.FriendUserJson(state);
			return new JsonObject
			{
				["type"] = state == PlayerState.FRIEND ? 1 : 2, ["correlation"] = state, ["bind_status"] = 0,
				["user"] = new JsonObject { ["id"] = other.Id, ["name"] = other.Name, ["rank"] = other.Rank, ["last_access"] = user["status"]["last_login"].DeepClone() },
				["chara"] = user["chara"].DeepClone(), ["container"] = user["container"].DeepClone(),
			};
		}

		/// <summary>The battle in progress, when the request names its quest and scenario.</summary>
		static PlayerState.BattleRun Run(PlayerState p, Request r)
		{
			PlayerState.BattleRun run = p.Battle;
			return run != null && run.Quest == r.Int("quest_cn") && run.Scenario == r.Int("scenario_no") ? run : null;
		}

		/// <summary>The battle row of a quest's scenario in the quest master, or null.</summary>
		static JsonObject BattleOf(Server s, int quest, int scenario)
		{
			JsonObject row = s.Master.Row("quest", quest);
			JsonObject sc = (row?["scenario"] as JsonArray)?.OfType<JsonObject>().FirstOrDefault(x => MasterFiles.Int(x, "no") == scenario);
			int cn = MasterFiles.Int(sc, "battle");
			return (s.Master.Table("quest")?["battle"] as JsonArray)?.OfType<JsonObject>().FirstOrDefault(b => MasterFiles.Int(b, "cn") == cn);
		}

		static IEnumerable<JsonObject> Rows(JsonNode node, string key) { return (node?[key] as JsonArray ?? new JsonArray()).OfType<JsonObject>(); }

		static JsonObject Find(Server s, string list, int cn) { return Rows(s.Master.Table("quest"), list).FirstOrDefault(x => MasterFiles.Int(x, "cn") == cn); }

		/// <summary>A battle begins (its AP was paid at the scenario's start): the run, with its
		/// party and helper, is kept until it ends.</summary>
		static void BattleStart(Server s, Request r, JsonObject a)
		{
			PlayerState p = s.Player;
			int quest = r.Int("quest_cn"), scenario = r.Int("scenario_no");
			if (BattleOf(s, quest, scenario) == null) { Fail(a); return; }
			JsonNode assist = r.Req["assist"];
			p.Battle = new PlayerState.BattleRun { Quest = quest, Scenario = scenario, Party = r.Int("party_no"), Assist = MasterFiles.Int(assist, "user_id"), Npc = MasterFiles.Int(assist, "npc_cn") };
			a["user"] = p.UserJson(0);
			a["quest"] = p.QuestJson();
			a["boost"] = new JsonObject { ["list"] = new JsonArray() };	// no boost runs on this server
		}

		/// <summary>A won battle: the items used are spent, what was picked up and what the boxes
		/// held is given, the party and the player's rank get the points of the beaten enemies
		/// (their levels), and the battle counts as cleared.</summary>
		static void BattleFinish(Server s, Request r, JsonObject a)
		{
			PlayerState p = s.Player;
			PlayerState.BattleRun run = Run(p, r);
			JsonObject battle = run == null ? null : BattleOf(s, run.Quest, run.Scenario);
			if (battle == null) { Fail(a); return; }
			p.Battle = null;

			foreach (JsonObject use in Rows(r.Req["use"], "item"))
				Pay(s, MasterFiles.Int(use, "item_cn"), Math.Min(Held(s, MasterFiles.Int(use, "item_cn")), MasterFiles.Int(use, "item_count")));
			var picked = new JsonArray();
			foreach (JsonObject item in Rows(r.Req["drop2"], "item"))
			{
				int cn = MasterFiles.Int(item, "cn"), count = MasterFiles.Int(item, "total_count");
				p.Items[cn] = Held(s, cn) + count;
				picked.Add(new JsonObject { ["cn"] = cn, ["count"] = count });
			}
			var get = new JsonObject { ["material"] = Boxes(s, battle, Rows(r.Req["drop2"], "treasure")) };

			int points = Points(s, battle);
			p.Items[ALCHEMY_POINT] = Held(s, ALCHEMY_POINT) + points;
			GainRankExp(s, p, points);
			PlayerState.Party party = p.PartyList.FirstOrDefault(x => x.No == run.Party) ?? p.PartyList.First();
			foreach (PlayerState.Member m in party.Members)
			{
				PlayerState.Chara c = p.Charas.FirstOrDefault(x => x.Cn == m.Cn);
				if (c == null) continue;
				c.Exp += points;
				c.Level = CharaLevel(s, c.Cn, c.Exp);
			}
			p.SectionOf(run.Quest, run.Scenario).BattleClear++;

			JsonObject quest = p.QuestJson();
			quest["drop2"] = new JsonObject { ["item"] = picked };
			quest["reward"] = new JsonObject { ["item"] = new JsonArray(new JsonObject { ["cn"] = ALCHEMY_POINT, ["count"] = points }) };
			a["quest"] = quest;
			a["get"] = get;
			a["user"] = p.UserJson(0);
			a["chara"] = p.CharaJson();
			a["inventory"] = p.InventoryJson();
		}

		/// <summary>The points of a battle: each enemy of its waves gives its level times POINTS_A_LEVEL.</summary>
		static int Points(Server s, JsonObject battle)
		{
			int points = 0;
			foreach (JsonObject wave in Rows(battle, "wave"))
			{
				JsonObject party = Find(s, "party", MasterFiles.Int(wave, "party"));
				foreach (JsonObject forward in Rows(Find(s, "wave", MasterFiles.Int(wave, "cn")), "forward"))
				{
					JsonObject enemy = Rows(party, "enemy").FirstOrDefault(e => MasterFiles.Int(e, "no") == MasterFiles.Int(forward, "enemy_no"));
					points += MasterFiles.Int(enemy, "level") * POINTS_A_LEVEL;
				}
			}
			return points;
		}

		/// <summary>The boxes picked up (by wave and forward number): a box of the battle's drop
		/// table holds a material of its grade's rarity, the first the material master has.</summary>
		static JsonArray Boxes(Server s, JsonObject battle, IEnumerable<JsonObject> picked)
		{
			PlayerState p = s.Player;
			var got = new JsonArray();
			foreach (JsonObject box in picked)
			{
				JsonObject drop = Rows(battle["drop"], "treasure").FirstOrDefault(t => MasterFiles.Int(t, "wave_no") == MasterFiles.Int(box, "wave_no") && MasterFiles.Int(t, "fwd_no") == MasterFiles.Int(box, "forward_no"));
				JsonObject material = drop == null ? null : s.Master.Rows("material").FirstOrDefault(m => MasterFiles.Int(m, "rarity") == MasterFiles.Int(drop, "grade"));
				if (material == null) continue;
				int cn = MasterFiles.Int(material, "cn"), held;
				bool isNew = !p.Materials.TryGetValue(cn, out held);
				p.Materials[cn] = held + 1;
				got.Add(new JsonObject { ["cn"] = cn, ["count"] = 1, ["new"] = isNew ? 1 : 0 });
			}
			return got;
		}

		/// <summary>Rank EXP: each rank the user master's exp reaches raises the rank, its AP
		/// maximum, and fills AP up.</summary>
		static void GainRankExp(Server s, PlayerState p, int exp)
		{
			p.RankExp += exp;
			int rank = s.Master.Rows("user").Where(u => MasterFiles.Int(u, "exp") <= p.RankExp).Select(u => MasterFiles.Int(u, "rank")).DefaultIfEmpty(p.Rank).Max();
			if (rank <= p.Rank) return;
			p.Rank = rank;
			p.ApMax = ApMax(s, rank);
			p.SetAp(p.ApMax);
		}

		/// <summary>A character's level for its EXP: the chara master's level rows, linear between them.</summary>
		static int CharaLevel(Server s, int cn, int exp)
		{
			List<JsonObject> levels = Rows(s.Master.Row("chara", cn), "level").ToList();
			for (int i = 1; i < levels.Count; i++)
			{
				int lv0 = MasterFiles.Int(levels[i - 1], "level"), lv1 = MasterFiles.Int(levels[i], "level");
				int exp0 = MasterFiles.Int(levels[i - 1], "exp"), exp1 = MasterFiles.Int(levels[i], "exp");
				if (exp < exp1) return lv0 + (exp1 > exp0 ? (exp - exp0) * (lv1 - lv0) / (exp1 - exp0) : 0);
			}
			return levels.Count > 0 ? MasterFiles.Int(levels[levels.Count - 1], "level") : 1;
		}

		/// <summary>A lost battle goes on: one of the item the client names is spent.</summary>
		static void BattleContinue(Server s, Request r, JsonObject a)
		{
			PlayerState.BattleRun run = Run(s.Player, r);
			if (run == null || !Pay(s, r.Int("continue_item_cn"), 1)) { Fail(a); return; }
			run.Continues++;
			a["inventory"] = s.Player.InventoryJson();
		}
	}
}
