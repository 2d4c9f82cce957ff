// Stand-in for the Unity engine's PlayerPrefs (kept in a file under persistentDataPath) and
// SystemInfo (a stable device identifier kept there too).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;
		static string s_file;

		static Dictionary<string, string> Values
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "playerprefs.txt");
				if (s_values == null || s_file != file)
				{
					s_file = file;
					s_values = new Dictionary<string, string>();
					if (File.Exists(file))
						foreach (string line in File.ReadAllLines(file))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) s_values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
						}
				}
				return s_values;
			}
		}
		/// <summary>
		/// Every change is written to the file at once, whereas Unity writes PlayerPrefs to disk on
		/// Save or when the application quits.
		/// </summary>
		static void Set(string key, string value) { Values[key] = value; Save(); }
		static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

		public static void SetInt(string key, int value) { Set(key, "i" + value); }
		public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s" + value); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			string v = Get(key);
			return v != null && v[0] == 'i' ? int.Parse(v.Substring(1)) : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string v = Get(key);
			return v != null && v[0] == 'f' ? float.Parse(v.Substring(1), System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			string v = Get(key);
			return v != null && v[0] == 's' ? v.Substring(1) : defaultValue;
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		/// <summary>Forgets what was read: the next access reads the file again (a fresh start).</summary>
		internal static void Reset() { s_values = null; }
		public static void Save()
		{
			File.WriteAllLines(s_file ?? Path.Combine(Application.persistentDataPath, "playerprefs.txt"),
				Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "device_id.txt");
				if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(file).Trim();
			}
		}
		/// <summary>
		/// These values are fixed here, while Unity reports the device it is running on.
		/// </summary>
		public static string deviceModel { get { return "Stand-in device"; } }
		public static string deviceName { get { return "stand-in"; } }
		public static string operatingSystem { get { return "Android OS 4.4"; } }
		public static int systemMemorySize { get { return 2048; } }
		public static int graphicsMemorySize { get { return 512; } }
	}
}
