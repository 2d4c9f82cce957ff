// Stand-in for the Google Play OBB downloader plug-in (Android APK expansion files). Written from
// the scripts' calls. The expansion folder is "obb" under the engine's persistent data folder; a
// main or patch file is there when a file named main.*.obb or patch.*.obb is. There is no store
// to fetch from: FetchOBB only logs.
using System.IO;
using System.Linq;
using UnityEngine;

public static class GooglePlayDownloader
{
	public static string GetExpansionFilePath()
	{
		string path = Path.Combine(Application.persistentDataPath, "obb");
		Directory.CreateDirectory(path);
		return path;
	}

	public static string GetMainOBBPath(string expansionFilePath) { return Find(expansionFilePath, "main."); }
	public static string GetPatchOBBPath(string expansionFilePath) { return Find(expansionFilePath, "patch."); }

	static string Find(string folder, string prefix)
	{
		if (folder == null || !Directory.Exists(folder)) return null;
		return Directory.GetFiles(folder, prefix + "*.obb").FirstOrDefault();
	}

	public static void FetchOBB() { UnityEngine.Debug.Log("GooglePlayDownloader: no store to fetch expansion files from"); }
}
