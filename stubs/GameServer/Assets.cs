// Stand-in for the game's asset server: serves the content in data/ (all but master/, which goes
// out through master/Data) as the client's downloaders ask for it, under <AssetUrl>Android/:
//   assetHeader.Android.dat  the header: one version list, with its MD5
//   assetList.Android.dat    the version list: every file with its real MD5
//   <path>.Android<ext>      a file; a bundle (data/<path>.unity3d) is listed without its extension
// A file's download timing (the client's EAssetDownloadTiming) comes from its folder.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class Assets
	{
		const string Header = "assetHeader.dat", List = "assetList.dat", Bundle = ".unity3d";

		/// <summary>Folder to timing: ADV (1), battle (2), the opening movie (3); 0 for the rest.</summary>
		static int Timing(string path)
		{
			return path.StartsWith("adv/") ? 1 : path.StartsWith("battle/") ? 2 : path.StartsWith("movie/") ? 3 : 0;
		}

		/// <summary>The bytes asked for by the path after Android/, or null when there is no such file.</summary>
		public static byte[] Get(string dataFolder, string name)
		{
			// "Text/common.Android.dat" is data/Text/common.dat
			string path = name.Replace(".Android", string.Empty);
			if (path == List) return Encoding.UTF8.GetBytes(VersionList(dataFolder).ToJsonString());
			if (path == Header)
			{
				byte[] list = Get(dataFolder, List);
				var header = new JsonObject { ["lastupdate"] = Date(dataFolder), ["path"] = List, ["hash"] = Md5(list) };
				return Encoding.UTF8.GetBytes(new JsonObject { ["count"] = 1, ["list"] = new JsonArray(header) }.ToJsonString());
			}
			string file = Path.GetFullPath(Path.Combine(dataFolder, path));
			bool inside = file.StartsWith(Path.GetFullPath(dataFolder) + Path.DirectorySeparatorChar);
			return inside && File.Exists(file) && !path.StartsWith("master/") ? File.ReadAllBytes(file) : null;
		}

		static JsonObject VersionList(string dataFolder)
		{
			var list = new JsonArray();
			foreach (string file in Directory.GetFiles(dataFolder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
			{
				string path = Path.GetRelativePath(dataFolder, file).Replace('\\', '/');
				if (path.StartsWith("master/") || path.StartsWith("web/")) continue;
				bool raw = !path.EndsWith(Bundle);
				list.Add(new JsonObject
				{
					["path"] = raw ? path : path.Substring(0, path.Length - Bundle.Length),
					["hash"] = Md5(File.ReadAllBytes(file)), ["raw"] = raw, ["required"] = false,
					["timing"] = Timing(path), ["split_num"] = 0, ["download"] = false,
				});
			}
			return new JsonObject { ["update"] = false, ["lastupdate"] = Date(dataFolder), ["count"] = list.Count, ["list"] = list };
		}

		static string Md5(byte[] bytes) { return Convert.ToHexString(MD5.HashData(bytes)).ToLowerInvariant(); }

		/// <summary>The content's last update: its newest file's time.</summary>
		static string Date(string dataFolder)
		{
			return Directory.GetFiles(dataFolder, "*", SearchOption.AllDirectories).Max(f => File.GetLastWriteTime(f)).ToString("yyyy-MM-dd HH:mm:ss");
		}
	}
}
