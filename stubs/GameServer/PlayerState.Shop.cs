// Stand-in for the game's server: the player's state of the shops (what was bought, the blessing
// that runs, the in-app purchases committed, the birthday they are capped by) in the shapes the
// client reads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed partial class PlayerState
	{
		/// <summary>An in-app purchase the server granted: the store's order, its product and its price.</summary>
		public sealed class Purchase { public string OrderId; public int Cn, Yen; public DateTime Time; }

		public readonly SortedDictionary<int, int> ShopHistory = new SortedDictionary<int, int>();	// shop cn -> times bought
		public readonly List<Purchase> Purchases = new List<Purchase>();
		public int BenedictionCn, BenedictionCount;

		/// <summary>The server's dice for this player's draws (a test may seed it).</summary>
		public Random Dice = new Random();

		/// <summary>Age in whole years from the birth year and month the player gave; -1 when none was given.</summary>
		public int Age()
		{
			int year, month;
			if (!int.TryParse(BirthYear, out year) || !int.TryParse(BirthMonth, out month)) return -1;
			return Now.Year - year - (Now.Month < month ? 1 : 0);
		}

		/// <summary>The yen of the purchases granted in this calendar month.</summary>
		public int YenThisMonth()
		{
			return Purchases.Where(b => b.Time.Year == Now.Year && b.Time.Month == Now.Month).Sum(b => b.Yen);
		}

		public JsonObject ShopHistoryJson()
		{
			return new JsonObject { ["list"] = Array(ShopHistory, h => new JsonObject { ["com_cn"] = h.Key, ["com_count"] = h.Value }) };
		}

		public JsonObject BenedictionJson() { return new JsonObject { ["cn"] = BenedictionCn, ["count"] = BenedictionCount }; }
	}
}
