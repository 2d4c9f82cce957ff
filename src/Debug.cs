/**
 * @file Debug.cs
 * @brief ログ表示定義
 */
using UnityEngine;

/**
 * ログを表示するクラス
 */
public static class Debug
{
	/// <summary>
	/// Example: "Btn" under "Panel" under "UI" gives "UI/Panel/Btn"; a null object gives an empty
	/// string.
	/// </summary>
	public static string GetObjectPath( GameObject obj )
	{
		string path = string.Empty ;
		if( null != obj )
		{
			for( Transform parent = obj.transform.parent; null != parent; parent = parent.parent )
			{
				path = parent.name + "/" + path;
			}
			path += obj.name;
		}
		
		return path;
	}
	/**
	 * ログ出力タグの取得
	 * @param type ログを出す人のタグ
	 *        ELogType 参照
	 * @return タグを返す
	 */
	private static string GetTag( ELogType type )
	{
		// The first character is dropped, e.g. eSYSTEM becomes "SYSTEM", so every enum name needs
		// its one-letter prefix.
		string tag = type.ToString();
		
		// 先頭の文字を省いて返す
		return tag.Substring(1);
	}

	/// <summary>
	/// Calls to Debug.Log and similar methods from scripts without a namespace resolve to this
	/// class, and these bodies produce no output.
	/// </summary>
	public static void Log( ELogType header, System.Object msg )
	{
	}
	
	public static void LogWarning( ELogType header, System.Object msg )
	{
	}
	
	public static void LogAssert( ELogType header, bool chk, System.Object msg )
	{
		System.Object str = "[" + GetTag( header ) + "] " + msg;
	}
	
	public static void LogError( ELogType header, System.Object msg )
	{
	}
	
	/**
	 * ログ表示
	 * @param msg ログ内容
	 */
	public static void Log( System.Object msg )
	{
	}
	
	/**
	 * ログ表示
	 * @param msg ログ内容
	 * @param context オブジェクト情報
	 */
	public static void Log( System.Object msg, UnityEngine.Object context )
	{
	}
	
	/**
	 * エラーログ表示
	 * @param msg ログ内容
	 */
	public static void LogError( System.Object msg )
	{
	}
	
	/**
	 * エラーログ表示
	 * @param msg ログ内容
	 * @param context オブジェクト情報
	 */
	public static void LogError( System.Object msg, UnityEngine.Object context )
	{
	}
	
	/**
	 * エラーログ表示
	 * @param chk チェック条件
	 * @param msg ログ内容
	 */
	public static void LogAssert( bool chk, object msg)
	{
	}
	
	/**
	 * エラーログ表示
	 * @param chk チェック条件
	 * @param msg ログ内容
	 * @param context オブジェクト情報
	 */
	public static void LogAssert( bool chk, object msg, UnityEngine.Object context )
	{
	}
	
	/**
	 * ワーニングログ表示
	 * @param msg ログ内容
	 */
	public static void LogWarning( System.Object msg )
	{
	}
	
	/**
	 * ワーニングログ表示
	 * @param msg ログ内容
	 * @param context オブジェクト情報
	 */
	public static void LogWarning( System.Object msg, UnityEngine.Object context )
	{
	}
	
	/**
	 * ブレイク
	 */
	public static void Break()
	{
		// Break and DrawLine forward directly to UnityEngine.Debug.
		UnityEngine.Debug.Break();
	}
	
	/**
	 * デバッグライン表示(エディター)
	 * @param lb 左手前端点
	 * @param lt 左奥端点
	 * @param col 色
	 */
	public static void DrawLine( Vector3 lb, Vector3 lt, Color col )
	{
		UnityEngine.Debug.DrawLine( lb, lt, col );
	}
}
