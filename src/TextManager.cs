/*
 * Loads numbered text tables, one per ETextType value, from tab-separated .dat files into per-type
 * dictionaries, and serves them through static wrappers over one singleton component. Download
 * walks the enum in sequence: AssetLoader fetches each type's file, and DownloadComplete parses
 * it, advances m_eLoadType and requests the next type, setting the finished flag after the last
 * one. The static members read sInstance directly, so the component must already exist through
 * Instance or Awake. Lookups on a type that never loaded return an empty string or zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;

using UnityEngine;
using Ionic.Zlib;

public class TextManager : MonoBehaviour
{
	static TextManager sInstance = null;
	public static TextManager Instance
	{
		get
		{
			// AddComponent runs Awake at once, and Awake assigns sInstance, so the return below
			// sees the new component.
			if(null == sInstance)
			{
				GameObject obj = new GameObject();
				obj.AddComponent<TextManager>();
			}
			return sInstance;
		}
	}

	private ETextType m_eLoadType = 0;
	public int LoadNum
	{
		get
		{
			return (int)m_eLoadType;
		}
	}
	public int KindNum
	{
		get
		{
			return m_avText.Length;
		}
	}

	void Awake()
	{
		sInstance = this;
		sInstance.name = this.GetType().FullName;
		GameObject.DontDestroyOnLoad(this.gameObject);
	}
		
	/// <summary>
	/// The array is indexed by (int)ETextType and sized by the enum's name count, so the enum
	/// values must run 0 to n-1. Each slot stays null until _Load succeeds for that type.
	/// </summary>
	private Dictionary<int, string>[] m_avText = new Dictionary<int, string>[Enum.GetNames(typeof(ETextType)).Length];

	bool _Load(ETextType textType)
	{
		int index = (int)textType;

		string filePath = GameDefine.GetAssetFullPath("Text/" + textType.ToString() + ".dat");
		if (!FileManager.IsExist(filePath))
		{
			Debug.LogWarning("Text -> " + filePath  + " 読み込み失敗");
			return false;
		}

		string strTable = FileManager.LoadFromLocal(filePath, string.Empty);

		if(null == m_avText[index])
		{
			m_avText[index] = new Dictionary<int, string>();
		}
		else
		{
			m_avText[index].Clear();
		}

		// Lines split only on CRLF. Each line is "id<TAB>text", and any extra columns are ignored.
		string[] aLines = strTable.Split(new string[] {"\r\n"}, StringSplitOptions.None);
		foreach(string line in aLines)
		{
			string[] pairList = line.Split(new string[] {"\t"}, StringSplitOptions.None);
			if(2 <= pairList.Length)
			{
				int num = 0;
				pairList[0] = pairList[0].Trim();
				if(int.TryParse(pairList[0], out num))
				{
					// The three-character sequence backslash, backslash, n becomes CRLF, so
					// "A\\nB" in the file is stored as two lines. A repeated id overwrites the
					// earlier entry.
					string sentence = pairList[1].Replace("\\\\n", "\r\n");
					m_avText[index][num] = sentence;
				}
				else
				{
					Debug.LogWarning("解析に失敗 : エイリアスが数字ではありません -> 「" + pairList[0] + "」");
				}
			}
			else if(!string.IsNullOrEmpty(line))
			{
				Debug.LogWarning("解析に失敗 -> 「" + line + "」");
			}
		}
		Debug.Log("Text -> " + textType.ToString() + " -> " + filePath + " 読み込み完了");
		return true;
	}

	public void _Download()
	{
		// Restarts the chain at common. Afterward only types with a higher enum value are visited.
		m_eLoadType = ETextType.common;
		m_bLoaded = false;
		_Download(m_eLoadType);
	}

	private void _Download(ETextType textType)
	{
		// Path.Combine keeps the trailing slash, giving version keys like "Text/common.dat".
		string key = Path.Combine("Text/", textType.ToString() + ".dat");

		VersionData version = new VersionData();
		if (GameStateManager.RawAssetVersionList.TryGetValue(key, out version))
		{
			AssetLoader.Download(version, new AssetLoader.Complate(DownloadComplete));
		}
		else
		{
			Debug.LogWarning("指定のテキストデータがありません " + key);
			// A missing version entry calls DownloadComplete synchronously, so the chain still
			// advances to the next type.
			DownloadComplete(EDownloadResult.eNOTFOUND);
		}
	}

	public string _Get(ETextType type, int id)
	{
		if(null == m_avText[(int)type])
		{
			Debug.LogWarning("指定のテキストデータがありません");
			return string.Empty;
		}

		string sentence = string.Empty;
		if(m_avText[(int)type].TryGetValue(id, out sentence))
		{
			return sentence;
		}

		Debug.LogWarning("存在しないキーを指定した : " + type + " -> " + id);
		return string.Empty;
	}

	public int _Count(ETextType type)
	{
		if (null == m_avText[(int)type])
		{
			Debug.LogWarning("指定のテキストデータがありません");
			return 0;
		}
		return m_avText[(int)type].Count;
	}

	bool m_bLoaded = false;
	public bool _IsDownloadEnd
	{
		get
		{
			return m_bLoaded;
		}
	}
	void DownloadComplete(EDownloadResult result)
	{
		switch (result)
		{
			case EDownloadResult.eSUCCESS:
				// The chain goes on whether or not _Load returns false.
				_Load(m_eLoadType);
				break;

			case EDownloadResult.eNOTFOUND:
				PopupManager.Create("ファイルが存在しません", null, ESEMenuKind.eWINDOW_OPEN);
				break;

			case EDownloadResult.eFAILED:
			case EDownloadResult.eVERSION_ERROR:
			case EDownloadResult.eNONE:
				PopupManager.Create("ファイルの解析に失敗しました", null, ESEMenuKind.eWINDOW_OPEN);
				break;
		}

		// Once the last type is handled, m_eLoadType equals the enum count, and that is the value
		// LoadCompleteNum then reports.
		m_eLoadType += 1;
		if ((int)m_eLoadType < Enum.GetNames(typeof(ETextType)).Length)
		{
			_Download(m_eLoadType);
		}
		else
		{
			m_bLoaded = true;
		}
	}

	public static int LoadCompleteNum
	{
		get
		{
			return sInstance.LoadNum;
		}
	}
	public static int Kind
	{
		get
		{
			return sInstance.KindNum;
		}
	}

	public static void Download()
	{
		sInstance._Download();
	}
	public static bool IsDownloadEnd
	{
		get
		{
			return sInstance._IsDownloadEnd;
		}
	}
	public static string Get(ETextType type, int id)
	{
		return sInstance._Get(type, id);
	}
	/// <summary>
	/// Splits on any whitespace and drops empty pieces, so "a  b\r\nc" gives ["a","b","c"]. An
	/// empty result is returned as a one-element array.
	/// </summary>
	public static string[] GetSplit(ETextType type, int id)
	{
		string sentence = sInstance._Get(type, id);
		if(string.IsNullOrEmpty(sentence))
		{

			return new string[] { sentence };
		}

		string[] ret = sentence.Split();
		List<string> list = new List<string>();
		for(int i = 0; i < ret.Length; i++)
		{
			string val = ret[i];
			val = val.Trim();
			if(!string.IsNullOrEmpty(val))
			{
				list.Add(val);
			}
		}
		return list.ToArray();
	}
	public static int Count(ETextType type)
	{
		return sInstance._Count(type);
	}


}
