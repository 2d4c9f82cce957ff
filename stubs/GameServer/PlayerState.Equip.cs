// Stand-in for the game's server: the player's state that the party and equipment screens change
// (a piece's experience, level cap and modifier stone; a character's cost extension and equipment
// presets), in the shapes the client reads.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed partial class PlayerState
	{
		public sealed partial class Equip
		{
			/// <summary>Experience (the equipment master's table turns it into the level), the level cap
			/// (0 until the smithy first reads it from the rarity), the modifier stone on it.</summary>
			public int Exp, Cap, Modifier;

			/// <summary>The experience the piece gives when it is forged into another one.</summary>
			public int ComposeExp { get { return 100 * Level; } }
		}

		public sealed partial class Chara
		{
			/// <summary>Cost capacity added until ExtendExpire.</summary>
			public int Extend;
			public DateTime ExtendExpire;
			/// <summary>Equipment presets by number: the six slots' equipment ids.</summary>
			public readonly SortedDictionary<int, long[]> Myset = new SortedDictionary<int, long[]>();
		}

		static readonly string[] s_slots = { "wpn_m", "wpn_s", "head", "body", "acce_1", "acce_2" };

		static JsonObject EquipJson(Equip e)
		{
			return new JsonObject
			{
				["id"] = e.Id, ["cn"] = e.Cn, ["level"] = e.Level, ["level_exp"] = e.Exp, ["level_cap"] = e.Cap,
				["custody"] = e.Custody, ["modifier"] = e.Modifier, ["compose_exp"] = e.ComposeExp,
			};
		}

		static JsonArray MysetJson(Chara c)
		{
			return Array(c.Myset, set =>
			{
				var row = new JsonObject { ["no"] = set.Key };
				for (int i = 0; i < s_slots.Length; i++) row[s_slots[i]] = set.Value[i];
				return row;
			});
		}

		/// <summary>The six slots' ids of an equip object as the client sends it (wpn_m, wpn_s, head, body, acce_1, acce_2).</summary>
		public static long[] Slots(JsonNode equip)
		{
			var ids = new long[s_slots.Length];
			for (int i = 0; i < ids.Length; i++) ids[i] = equip?[s_slots[i]] is JsonValue v && v.TryGetValue(out long id) ? id : 0;
			return ids;
		}

		public Chara FindChara(int cn) { return Charas.Find(c => c.Cn == cn); }

		public Equip FindEquip(long id) { return Equips.Find(e => e.Id == id); }

		public Party FindParty(int no) { return PartyList.Find(p => p.No == no); }

		/// <summary>Takes count of what is held (false, and nothing taken, when fewer are held); none left is none held.</summary>
		public bool Spend(SortedDictionary<int, int> held, int cn, int count)
		{
			int n;
			if (count <= 0) return true;
			if (!held.TryGetValue(cn, out n) || n < count) return false;
			if (n == count) held.Remove(cn);
			else held[cn] = n - count;
			return true;
		}
	}
}
