// Stand-in for the game's server: the master tables it works from, read from data/master/<name>.dat
// (JSON {"ver":..., "list":[...]}, the form the client parses).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed class MasterFiles
	{
		readonly string m_folder;
		readonly Dictionary<string, JsonNode> m_cache = new Dictionary<string, JsonNode>();

		public MasterFiles(string folder) { m_folder = folder; }

		/// <summary>Table name (GameDefine.MASTER_FILE_NAME) to its key in a master/Data answer.</summary>
		public static readonly Dictionary<string, string> ReplyKey = new Dictionary<string, string>
		{
			{ "item", "item" }, { "chara", "chara" }, { "equip", "equip" }, { "enemy2", "enemy" }, { "quest", "quest" },
			{ "world", "world" }, { "shop", "shop" }, { "user", "user" }, { "gacha", "gacha" }, { "material", "material" },
			{ "modifier", "modifier" }, { "weather", "weather" }, { "landform", "landform" }, { "unlock", "unlock" },
			{ "ability", "ability" }, { "skill", "skill" }, { "benediction", "benediction" }, { "vend", "vend" },
			{ "price", "price" }, { "recipe", "recipe" }, { "rarity", "rarity" }, { "flick", "flick_action" },
			{ "raid", "raid" }, { "serialcode", "serialcode" }, { "words", "words" }, { "boost", "boost" },
			{ "mission", "mission" }, { "ranking", "ranking" },
		};

		/// <summary>The table, or null when data/master has no file for it.</summary>
		public JsonNode Table(string name)
		{
			JsonNode table;
			if (!m_cache.TryGetValue(name, out table))
			{
				string path = Path.Combine(m_folder, name + ".dat");
				m_cache[name] = table = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)) : null;
			}
			return table;
		}

		/// <summary>The rows of a table's list (none when the table is missing).</summary>
		public IEnumerable<JsonObject> Rows(string name)
		{
			return (Table(name)?["list"] as JsonArray ?? new JsonArray()).OfType<JsonObject>();
		}

		/// <summary>The row with catalog number cn, or null.</summary>
		public JsonObject Row(string name, int cn)
		{
			return Rows(name).FirstOrDefault(r => Int(r, "cn") == cn);
		}

		public static int Int(JsonNode node, string key, int fallback = 0)
		{
			return node?[key] is JsonValue v && v.TryGetValue(out int i) ? i : fallback;
		}
	}
}
