// Stand-in for the game's server: the field's paths. An item is used (the AP item fills AP).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static partial class Handlers
	{
		/// <summary>The item that fills AP (the client's EItem.eSTAMINA).</summary>
		const int AP_ITEM = 2;

		static void FieldRoutes(Server s, Dictionary<string, Action<Request, JsonObject>> routes)
		{
			routes["inventory/UseItem"] = (r, a) => UseItem(s.Player, r, a);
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
