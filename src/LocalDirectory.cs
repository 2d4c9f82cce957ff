using UnityEngine;

/// <summary>
/// The folders the game keeps its files in.
/// </summary>
public static class LocalDirectory
{
	/// <summary>
	/// Downloaded assets and master data (the title's reset deletes it whole).
	/// </summary>
	public static string CachesDirectoryPath
	{
		get { return Application.temporaryCachePath; }
	}
}
