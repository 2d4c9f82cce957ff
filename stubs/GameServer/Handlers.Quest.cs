// Stand-in for the game's server: a quest's scenarios. A start pays the AP of the scenario's
// battle (the quest master's battle row) and counts a challenge; a finish records the scenario's
// clear, the quest's clear once all its scenarios are cleared (and the missions that count it), and
// the favour points.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static partial class Handlers
	{
		/// <summary>api.status of a start the player's AP can't pay (the client then offers recovery).</summary>
		const int AP_SHORT = 4;

		static void QuestRoutes(Server s, Dictionary<string, Action<Request, JsonObject>> routes)
		{
			routes["quest/ScenarioStart"] = (r, a) => ScenarioStart(s, r, a);
			routes["quest/ScenarioFinish"] = (r, a) => ScenarioFinish(s, r, a);
		}

		/// <summary>The scenarios of quest cn in the quest master (none when it has no such quest).</summary>
		static IEnumerable<JsonNode> Scenarios(Server s, int cn)
		{
			return (s.Master.Row("quest", cn)?["scenario"] as JsonArray ?? new JsonArray()).Where(n => n != null);
		}

		static void ScenarioStart(Server s, Request r, JsonObject a)
		{
			int cn = r.Int("quest_cn"), no = r.Int("scenario_no");
			JsonNode scenario = Scenarios(s, cn).FirstOrDefault(n => MasterFiles.Int(n, "no") == no);
			if (scenario == null) { Fail(a); return; }
			int battle = MasterFiles.Int(scenario, "battle");
			var battles = s.Master.Table("quest")?["battle"] as JsonArray ?? new JsonArray();
			int ap = MasterFiles.Int(battles.FirstOrDefault(b => MasterFiles.Int(b, "cn") == battle && battle > 0), "ap");
			PlayerState p = s.Player;
			if (p.Ap < ap) { a["api"]["status"] = AP_SHORT; return; }
			if (ap > 0) p.SetAp(p.Ap - ap);
			p.SectionOf(cn, no).Chal++;
			a["user"] = p.UserJson(0);
		}

		/// <summary>A quest's clear counts a step of each mission of the master that counts it (its
		/// "quest": this quest, or 0 for any), which is cleared at its accomplish_count.</summary>
		static void QuestMissions(Server s, int cn)
		{
			foreach (JsonNode row in (s.Master.Table("mission")?["list"] as JsonArray ?? new JsonArray()).Where(n => n?["quest"] != null))
			{
				int quest = MasterFiles.Int(row, "quest");
				if (quest != 0 && quest != cn) continue;
				PlayerState.Mission m = s.Player.MissionOf(MasterFiles.Int(row, "cn"));
				if (m.Clear == 0 && ++m.Count >= MasterFiles.Int(row, "accomplish_count", 1)) m.Clear = 1;
			}
		}

		static void ScenarioFinish(Server s, Request r, JsonObject a)
		{
			int cn = r.Int("quest_cn"), no = r.Int("scenario_no");
			if (!Scenarios(s, cn).Any(n => MasterFiles.Int(n, "no") == no)) { Fail(a); return; }
			PlayerState p = s.Player;
			p.SectionOf(cn, no).Clear++;
			PlayerState.Quest quest = p.Quests[cn];
			if (Scenarios(s, cn).All(n => quest.Sections.TryGetValue(MasterFiles.Int(n, "no"), out var done) && done.Clear > 0))
			{
				quest.Clear++;
				QuestMissions(s, cn);
				a["mission"] = p.MissionJson();
			}
			foreach (JsonNode f in r.Arr("friendly"))
			{
				int chara = MasterFiles.Int(f?["chara"], "cn"), point = MasterFiles.Int(f?["chara"], "point");
				if (chara > 0) { int held; p.Friendly.TryGetValue(chara, out held); p.Friendly[chara] = held + point; }
			}
			a["quest"] = p.QuestJson();
			a["chara"] = p.CharaJson();
		}
	}
}
