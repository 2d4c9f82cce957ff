// Stand-in for the game's server: the party and equipment paths (chara/: parties, formations and
// their switches, presets, behaviour, cost extension; inventory/: forge, evolution, modifier stone,
// the sale of materials, pieces and modifier stones), worked out from the player's state and the master tables.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static partial class Handlers
	{
		/// <summary>The alchemy points (item cn) the smithy is paid in, and what one forge material
		/// costs a level of the base.</summary>
		public const int ALCHEMY_POINT = 7, FORGE_COST_PER_LEVEL = 100;
		/// <summary>What a cost extension item gives: capacity for a day.</summary>
		public const int EXTEND_COST = 10;
		public static readonly TimeSpan ExtendTime = TimeSpan.FromDays(1);
		/// <summary>EquipEvolutionStat: the materials are there / they are not.</summary>
		const int EVOLUTION_OK = 1, EVOLUTION_NG = 4;
		/// <summary>Item type of the AI books (EItemType.eAI), of the cost extension items (EItemType.eBOOST_CHARACTER); a weapon category (the equipment types' category).</summary>
		const int ITEM_AI = 203, ITEM_COST_EXTEND = 602, CATEGORY_WEAPON = 1;

		static void EquipRoutes(Server s, Dictionary<string, Action<Request, JsonObject>> routes)
		{
			routes["chara/PartyList"] = (r, a) => a["party"] = s.Player.PartyJson();
			routes["chara/PartyFormation"] = (r, a) => Formation(s, r, a, true);
			routes["chara/PartyFormationSwitch"] = (r, a) => Formation(s, r, a, false);
			routes["chara/PartyFormationSwitchMainParty"] = (r, a) => MainParty(s, r, a);
			routes["chara/Equip"] = (r, a) => SaveMyset(s, r, a);
			routes["chara/Behavior"] = (r, a) => Behavior(s, r, a);
			routes["chara/EquipCapacityExtend"] = (r, a) => CapacityExtend(s, r, a);
			routes["inventory/ComposeEquipForge"] = (r, a) => Forge(s, r, a);
			routes["inventory/ComposeEquipEvolutionCheck"] = (r, a) => Evolution(s, r, a, false);
			routes["inventory/ComposeEquipEvolution"] = (r, a) => Evolution(s, r, a, true);
			routes["inventory/ModifierEquip"] = (r, a) => ModifierEquip(s, r, a);
			routes["inventory/VendMaterial"] = (r, a) => Vend(s, r, a, "material", s.Player.Materials);
			routes["inventory/VendModifier"] = (r, a) => Vend(s, r, a, "modifier", s.Player.Modifiers);
			routes["inventory/VendEquip"] = (r, a) => VendEquip(s, r, a);
		}

		/// <summary>The equipment cost a character can carry: its level's capacity (the chara master's
		/// rows, between them as the client reads them), and its extension while that lasts.</summary>
		public static int CostCapacity(Server s, PlayerState.Chara chara)
		{
			var rows = (s.Master.Row("chara", chara.Cn)?["level"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().ToList();
			int capacity = 0;
			for (int i = 0; i < rows.Count; i++)
			{
				int level = MasterFiles.Int(rows[i], "level"), cap = MasterFiles.Int(rows[i], "equip_capacity");
				if (chara.Level < level && i > 0)
				{
					int from = MasterFiles.Int(rows[i - 1], "level"), fromCap = MasterFiles.Int(rows[i - 1], "equip_capacity");
					capacity = (int)Math.Round(fromCap + (cap - fromCap) * (float)(chara.Level - from) / (level - from));
					break;
				}
				capacity = cap;
			}
			return capacity + (chara.ExtendExpire > s.Player.Now ? chara.Extend : 0);
		}

		/// <summary>The cost of what a member wears (the equipment master's cost of each piece).</summary>
		public static int EquipCost(Server s, long[] slots)
		{
			return slots.Select(id => s.Player.FindEquip(id)).Where(e => e != null).Sum(e => MasterFiles.Int(s.Master.Row("equip", e.Cn), "cost"));
		}

		/// <summary>Parties as the client sends them. A formation replaces each party's members (and
		/// sets the main party); a switch changes the members it names in place. Refused whole when a
		/// member is not the player's, wears what the player does not hold or holds twice in one
		/// party, or carries more cost than it can.</summary>
		static void Formation(Server s, Request r, JsonObject a, bool replace)
		{
			PlayerState p = s.Player;
			foreach (JsonObject sent in r.Arr("party").OfType<JsonObject>())
			{
				PlayerState.Party party = p.FindParty(MasterFiles.Int(sent, "party_no"));
				if (party == null) { Fail(a); return; }
				var members = new List<PlayerState.Member>();
				foreach (JsonObject c in (sent["chara"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
				{
					var m = new PlayerState.Member { No = MasterFiles.Int(c, "no"), Cn = MasterFiles.Int(c, "cn"), Position = MasterFiles.Int(c, "position"), Behavior = MasterFiles.Int(c, "behavior"), Equip = PlayerState.Slots(c["equip"]) };
					if (m.Cn <= 0) continue;
					PlayerState.Chara chara = p.FindChara(m.Cn);
					if (chara == null || m.Position < 0 || m.Position >= 9 || m.Equip.Any(id => id != 0 && p.FindEquip(id) == null) || EquipCost(s, m.Equip) > CostCapacity(s, chara)) { Fail(a); return; }
					members.Add(m);
				}
				if (!replace) members = party.Members.Select(old => members.FirstOrDefault(m => m.Cn == old.Cn) ?? old).ToList();
				long[] worn = members.SelectMany(m => m.Equip).Where(id => id != 0).ToArray();
				if (worn.Length != worn.Distinct().Count() || members.Count > 4) { Fail(a); return; }
				if (replace) party.Leader = MasterFiles.Int(sent, "leader_no", 1);
				party.Members.Clear();
				party.Members.AddRange(members);
			}
			if (replace && p.FindParty(r.Int("main_no")) != null) p.MainParty = r.Int("main_no");
			a["party"] = p.PartyJson();
		}

		static void MainParty(Server s, Request r, JsonObject a)
		{
			if (s.Player.FindParty(r.Int("main_no")) == null) { Fail(a); return; }
			s.Player.MainParty = r.Int("main_no");
			a["party"] = s.Player.PartyJson();
			a["user"] = s.Player.UserJson(0);
		}

		/// <summary>Keeps a character's presets (numbered, the six slots' equipment each).</summary>
		static void SaveMyset(Server s, Request r, JsonObject a)
		{
			PlayerState.Chara chara = s.Player.FindChara(r.Int("chara_cn"));
			if (chara == null) { Fail(a); return; }
			foreach (JsonObject set in r.Arr("myset").OfType<JsonObject>()) chara.Myset[MasterFiles.Int(set, "no")] = PlayerState.Slots(set);
			a["chara"] = s.Player.CharaJson();
		}

		/// <summary>An AI book (an item of the AI kind, one taken) sets a character's behaviour, in its
		/// party places too.</summary>
		static void Behavior(Server s, Request r, JsonObject a)
		{
			PlayerState p = s.Player;
			PlayerState.Chara chara = p.FindChara(r.Int("chara_cn"));
			int book = r.Int("behavior");
			if (chara == null || MasterFiles.Int(s.Master.Row("item", book), "type") != ITEM_AI || !p.Spend(p.Items, book, 1)) { Fail(a); return; }
			chara.Behavior = book;
			foreach (PlayerState.Member m in p.PartyList.SelectMany(x => x.Members).Where(m => m.Cn == chara.Cn)) m.Behavior = book;
			a["chara"] = p.CharaJson();
			a["party"] = p.PartyJson();
			a["inventory"] = p.InventoryJson();
		}

		/// <summary>One extension item (an item of that kind, taken) gives a character EXTEND_COST more cost for ExtendTime.</summary>
		static void CapacityExtend(Server s, Request r, JsonObject a)
		{
			PlayerState p = s.Player;
			PlayerState.Chara chara = p.FindChara(r.Int("chara_cn"));
			int item = r.Int("item_cn");
			if (chara == null || MasterFiles.Int(s.Master.Row("item", item), "type") != ITEM_COST_EXTEND || !p.Spend(p.Items, item, 1)) { Fail(a); return; }
			chara.Extend = EXTEND_COST;
			chara.ExtendExpire = p.Now + ExtendTime;
			a["chara"] = p.CharaJson();
			a["inventory"] = p.InventoryJson();
		}

		/// <summary>A piece that no party wears and that is not kept safe (custody).</summary>
		static bool Free(PlayerState p, PlayerState.Equip e)
		{
			return e != null && e.Custody == 0 && !p.PartyList.SelectMany(x => x.Members).Any(m => m.Equip.Contains(e.Id));
		}

		/// <summary>Takes what a price row asks (each item's count, times), or nothing when it is not all held.</summary>
		static bool PayPrice(Server s, int priceCn, int times = 1)
		{
			var items = (s.Master.Row("price", priceCn)?["item"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().ToList();
			if (items.Any(i => s.Player.Items.GetValueOrDefault(MasterFiles.Int(i, "cn")) < MasterFiles.Int(i, "count") * times)) return false;
			foreach (JsonObject i in items) s.Player.Spend(s.Player.Items, MasterFiles.Int(i, "cn"), MasterFiles.Int(i, "count") * times);
			return true;
		}

		/// <summary>The equipment type row (category, attribute) of a piece.</summary>
		static JsonObject EquipType(Server s, int cn)
		{
			int type = MasterFiles.Int(s.Master.Row("equip", cn), "type");
			return (s.Master.Table("equip")?["type"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().FirstOrDefault(t => MasterFiles.Int(t, "type") == type);
		}

		/// <summary>A piece's level cap: its rarity's default cap.</summary>
		static int LevelCap(Server s, int cn)
		{
			JsonObject rarity = s.Master.Row("rarity", MasterFiles.Int(s.Master.Row("equip", cn), "rarity_cn"));
			return MasterFiles.Int(rarity?["equip"], "level_cap_def", 90);
		}

		/// <summary>The highest level of the equipment master's experience table that exp reaches.</summary>
		static int EquipLevel(Server s, int exp)
		{
			var rows = (s.Master.Table("equip")?["level"] as JsonArray ?? new JsonArray()).OfType<JsonObject>();
			return rows.Where(l => MasterFiles.Int(l, "exp") <= exp).Select(l => MasterFiles.Int(l, "level")).DefaultIfEmpty(1).Max();
		}

		/// <summary>Forge: the materials (other pieces, free) go into the base, which gains their
		/// experience (half again from a piece of its kind: the same category, and for weapons the
		/// same attribute) up to its level cap; each material costs FORGE_COST_PER_LEVEL alchemy
		/// points a level of the base.</summary>
		static void Forge(Server s, Request r, JsonObject a)
		{
			PlayerState p = s.Player;
			PlayerState.Equip forged = p.FindEquip(r.Long("base_id"));
			var materials = r.Arr("material").Select(id => p.FindEquip(id.GetValue<long>())).ToList();
			if (forged == null || materials.Count == 0 || materials.Any(m => !Free(p, m) || m == forged) || materials.Distinct().Count() != materials.Count
				|| !p.Spend(p.Items, ALCHEMY_POINT, materials.Count * forged.Level * FORGE_COST_PER_LEVEL)) { Fail(a); return; }
			JsonObject kind = EquipType(s, forged.Cn);
			foreach (PlayerState.Equip m in materials)
			{
				JsonObject other = EquipType(s, m.Cn);
				bool same = MasterFiles.Int(kind, "category") == MasterFiles.Int(other, "category")
					&& (MasterFiles.Int(kind, "category") != CATEGORY_WEAPON || MasterFiles.Int(kind, "attribute") == MasterFiles.Int(other, "attribute"));
				forged.Exp += same ? (int)(m.ComposeExp * 1.5m) : m.ComposeExp;
				p.Equips.Remove(m);
			}
			forged.Cap = LevelCap(s, forged.Cn);
			forged.Level = Math.Min(forged.Cap, Math.Max(forged.Level, EquipLevel(s, forged.Exp)));
			a["api"]["compose_result"] = new JsonObject { ["forge"] = 1 };
			a["inventory"] = p.InventoryJson();
		}

		/// <summary>Evolution by a recipe of the master: the base must be the recipe's (and, for a
		/// recipe of type 2, at its rarity's level cap); the recipe's materials and price are taken,
		/// and the base becomes the result (from level 1 when the level is reset). The check only
		/// tells whether the materials are there.</summary>
		static void Evolution(Server s, Request r, JsonObject a, bool evolve)
		{
			PlayerState p = s.Player;
			PlayerState.Equip piece = p.FindEquip(r.Long("base_id"));
			JsonObject recipe = s.Master.Rows("recipe").FirstOrDefault(x => MasterFiles.Int(x, "recipe_cn") == r.Int("recipe_cn"));
			var needs = (recipe?["compose"]?["material"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().ToList();
			bool ok = piece != null && recipe != null && MasterFiles.Int(recipe, "base_cn") == piece.Cn && MasterFiles.Int(recipe, "result_cn") == r.Int("result_cn")
				&& (MasterFiles.Int(recipe, "recipe_type") != 2 || piece.Level >= LevelCap(s, piece.Cn))
				&& needs.All(n => p.Materials.GetValueOrDefault(MasterFiles.Int(n, "material_cn")) >= MasterFiles.Int(n, "count"));
			if (!evolve)
			{
				a["stone"] = new JsonObject { ["status"] = ok ? EVOLUTION_OK : EVOLUTION_NG, ["count"] = 0 };
				return;
			}
			if (!ok || !PayPrice(s, MasterFiles.Int(recipe, "price_cn"))) { Fail(a); return; }
			foreach (JsonObject n in needs) p.Spend(p.Materials, MasterFiles.Int(n, "material_cn"), MasterFiles.Int(n, "count"));
			piece.Cn = MasterFiles.Int(recipe, "result_cn");
			piece.Cap = LevelCap(s, piece.Cn);
			if (r.Int("lv_reset") != 0) { piece.Level = 1; piece.Exp = 0; }
			a["get"] = new JsonObject { ["equip"] = new JsonArray(new JsonObject { ["id"] = piece.Id, ["cn"] = piece.Cn, ["level"] = piece.Level, ["new"] = 1 }) };
			a["inventory"] = p.InventoryJson();
		}

		/// <summary>A modifier stone (one taken, and its price) goes onto a piece of a type it is made for.</summary>
		static void ModifierEquip(Server s, Request r, JsonObject a)
		{
			PlayerState p = s.Player;
			PlayerState.Equip piece = p.FindEquip(r.Long("equip_id"));
			int cn = r.Int("modifier_cn");
			JsonObject modifier = s.Master.Row("modifier", cn);
			int type = piece == null ? 0 : MasterFiles.Int(s.Master.Row("equip", piece.Cn), "type");
			if (modifier == null || piece == null || !(modifier["equip_type"] as JsonArray ?? new JsonArray()).Any(t => MasterFiles.Int(t, "type") == type)
				|| p.Modifiers.GetValueOrDefault(cn) < 1 || !PayPrice(s, MasterFiles.Int(modifier, "price_cn"))) { Fail(a); return; }
			p.Spend(p.Modifiers, cn, 1);
			piece.Modifier = cn;
			a["inventory"] = p.InventoryJson();
		}

		/// <summary>Sells materials or modifier stones (kind: their table and the request's key): each
		/// gives, a piece, what its vend row (the master row's vend_cn) says.</summary>
		static void Vend(Server s, Request r, JsonObject a, string kind, SortedDictionary<int, int> held)
		{
			PlayerState p = s.Player;
			var sold = r.Arr(kind).OfType<JsonObject>().Select(m => new { Cn = MasterFiles.Int(m, "cn"), Count = MasterFiles.Int(m, "count") }).ToList();
			if (sold.Any(m => m.Count <= 0 || s.Master.Row(kind, m.Cn) == null || held.GetValueOrDefault(m.Cn) < m.Count)) { Fail(a); return; }
			foreach (var m in sold)
			{
				p.Spend(held, m.Cn, m.Count);
				Gain(s, MasterFiles.Int(s.Master.Row(kind, m.Cn), "vend_cn"), m.Count);
			}
			a["inventory"] = p.InventoryJson();
		}

		/// <summary>Sells pieces, free ones only: each gives what its vend row (the equipment's vend_cn) says.</summary>
		static void VendEquip(Server s, Request r, JsonObject a)
		{
			PlayerState p = s.Player;
			var sold = r.Arr("equip").Select(id => p.FindEquip(id.GetValue<long>())).ToList();
			if (sold.Count == 0 || sold.Any(e => !Free(p, e)) || sold.Distinct().Count() != sold.Count) { Fail(a); return; }
			foreach (PlayerState.Equip e in sold)
			{
				p.Equips.Remove(e);
				Gain(s, MasterFiles.Int(s.Master.Row("equip", e.Cn), "vend_cn"), 1);
			}
			a["inventory"] = p.InventoryJson();
		}

		/// <summary>What a vend row's items give, times over, into the player's items.</summary>
		static void Gain(Server s, int vendCn, int times)
		{
			foreach (JsonObject gain in (s.Master.Row("vend", vendCn)?["item"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
				s.Player.Items[MasterFiles.Int(gain, "cn")] = s.Player.Items.GetValueOrDefault(MasterFiles.Int(gain, "cn")) + MasterFiles.Int(gain, "count") * times;
		}
	}
}
