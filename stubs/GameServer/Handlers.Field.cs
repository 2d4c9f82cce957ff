// Stand-in for the game's server: the field's paths. A quest's scenario starts (its battle's AP
// spent, status 4 when AP is short), an item is used (the AP item fills AP).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static partial class Handlers
	{
		/// <summary>api.status of a call refused for want of AP (the client offers its recovery).</summary>
		const int AP_SHORT = 4;
		/// <summary>The item that fills AP (the client's EItem.eSTAMINA).</summary>
		const int AP_ITEM = 2;

		static void FieldRoutes(Server s, Dictionary<string, Action<Request, JsonObject>> routes)
		{
			routes["quest/ScenarioStart"] = (r, a) => ScenarioStart(s, r, a);
			routes["inventory/UseItem"] = (r, a) => UseItem(s.Player, r, a);
		}

		/// <summary>The scenario of a quest in the master starts: the AP of its battle is spent, and the
		/// scenario counts one challenge.</summary>
		static void ScenarioStart(Server s, Request r, JsonObject a)
		{
			PlayerState p = s.Player;
			int cn = r.Int("quest_cn"), no = r.Int("scenario_no");
			JsonObject scenario = (s.Master.Row("quest", cn)?["scenario"] as JsonArray)?.OfType<JsonObject>().FirstOrDefault(x => MasterFiles.Int(x, "no") == no);
			if (scenario == null) { Fail(a); return; }
			JsonObject battle = (s.Master.Table("quest")?["battle"] as JsonArray)?.OfType<JsonObject>().FirstOrDefault(b => MasterFiles.Int(b, "cn") == MasterFiles.Int(scenario, "battle"));
			if (!p.SpendAp(MasterFiles.Int(battle, "ap")))
			{
				a["api"]["status"] = AP_SHORT;
				a["user"] = p.UserJson(0);
				return;
			}
			PlayerState.Quest quest;
			if (!p.Quests.TryGetValue(cn, out quest)) p.Quests[cn] = quest = new PlayerState.Quest();
			PlayerState.Section section;
			if (!quest.Sections.TryGetValue(no, out section)) quest.Sections[no] = section = new PlayerState.Section();
			section.Chal++;
			a["user"] = p.UserJson(0);
		}

		/// <summary>Uses count of a held item; the AP item fills AP.</summary>
		static void UseItem(PlayerState p, Request r, JsonObject a)
		{
			int cn = r.Int("item_cn"), count = r.Int("count", 1), held;
			if (count <= 0 || !p.Items.TryGetValue(cn, out held) || held < count) { Fail(a); return; }
			p.Items[cn] = held - count;
			if (cn == AP_ITEM) p.SetAp(p.ApMax);
			a["user"] = p.UserJson(0);
			a["inventory"] = p.InventoryJson();
		}
	}
}
