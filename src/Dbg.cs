/*
 * Logs to the Unity console by category. Log and LogWarning check a global switch and a per-tag
 * flag, while the LogError overloads check only the global switch. Each message is prefixed with
 * the tag's enum name without its first character.
 */
using UnityEngine;

public class Dbg
{
	public static bool m_bEnableLog = true;
	
	/// <summary>
	/// Indexed by the EDbgTag value cast to int, so the order must match the enum.
	/// </summary>
	public static bool[] m_abLogEnableList = {	// ログを表示するか
		true,	// システム
		true,	// UI
		true,	// リソース
		true,	// エフェクト
		true,	// ゲーム
		true,	// その他
	};

	public static string GetTag( EDbgTag tag )
	{
		string header = tag.ToString();
		// Drops the first character of the enum name to form the bracketed header.
		return header.Substring(1);
	}

	public static void Log( EDbgTag tag, string text )
	{
		if( !m_bEnableLog || !m_abLogEnableList[(int)tag] ) return;

		Debug.Log( "[" + GetTag(tag) + "] " + text );
	}

	public static void LogWarning( EDbgTag tag, string text )
	{
		if( !m_bEnableLog || !m_abLogEnableList[(int)tag] ) return;

		Debug.LogWarning( "[" + GetTag(tag) + "] " + text );
	}

	/// <summary>
	/// Errors skip the per-tag flags.
	/// </summary>
	public static void LogError( EDbgTag tag, string text )
	{
		if( !m_bEnableLog ) return;

		Debug.LogError( "[" + GetTag(tag) + "] " + text );
	}
	public static void LogError( EDbgTag tag, string text, int expression )
	{
		if( !m_bEnableLog ) return;

		// Logs only when expression is 0, acting as an assert-style check.
		if( 0 == expression )
		{
			Debug.LogError( "[" + GetTag(tag) + "] " + text );
		}
	}
}
