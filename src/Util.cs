using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// 汎用処理
/// </summary>
public static class Util
{
	/// <summary>
	/// The MD5 of the text's UTF-8 bytes as 32 lowercase hex digits.
	/// </summary>
	public static string ToMD5HashString( string text )
	{
		return ToHex( MD5.HashData( Encoding.UTF8.GetBytes( text ) ) );
	}

	/// <summary>
	/// The MD5 of the bytes as 32 lowercase hex digits.
	/// </summary>
	public static string ToMD5HashStringFromBinary( byte[] bytes )
	{
		return ToHex( MD5.HashData( bytes ) );
	}

	/// <summary>
	/// The MD5 of a file's bytes as 32 lowercase hex digits.
	/// </summary>
	public static string ToMD5HashStringFromBinary( string path )
	{
		return ToMD5HashStringFromBinary( File.ReadAllBytes( path ) );
	}

	static string ToHex( byte[] hash )
	{
		StringBuilder sb = new StringBuilder();
		foreach( byte b in hash )
		{
			sb.Append( b.ToString( "x2" ) );
		}
		return sb.ToString();
	}

	/// <summary>
	/// Clones the prefab under the parent, keeping the prefab's local position, rotation and scale.
	/// </summary>
	public static GameObject InstantiateInChildren( UnityEngine.Object prefab, Transform parent )
	{
		GameObject obj = UnityEngine.Object.Instantiate( prefab ) as GameObject;
		Transform t = obj.transform;
		Vector3 pos = t.localPosition;
		Quaternion rot = t.localRotation;
		Vector3 scale = t.localScale;
		t.parent = parent;
		t.localPosition = pos;
		t.localRotation = rot;
		t.localScale = scale;
		obj.layer = parent.gameObject.layer;
		return obj;
	}

	/// <summary>
	/// The first object of that name below root, searched depth first; null when there is none.
	/// </summary>
	public static Transform FindOfName( Transform root, string name )
	{
		foreach( Transform child in root )
		{
			if( child.name == name ) return child;
			Transform found = FindOfName( child, name );
			if( found != null ) return found;
		}
		return null;
	}

	/// <summary>
	/// Like FindOfName for a path: "btn_present/number" is the object "number" under the first
	/// "btn_present" below root.
	/// </summary>
	public static Transform FindOfNameEx( Transform root, string path )
	{
		string[] names = path.Split( '/' );
		Transform found = FindOfName( root, names[0] );
		for( int i = 1; i < names.Length && found != null; i++ )
		{
			found = found.Find( names[i] );
		}
		return found;
	}

	/// <summary>
	/// True in the frame a touch (or the mouse button) goes down.
	/// </summary>
	public static bool IsTapScreen()
	{
		if( 0 < Input.touchCount )
		{
			return Input.GetTouch( 0 ).phase == TouchPhase.Began;
		}
		return Input.GetMouseButtonDown( 0 );
	}

	public static void SetLayerRecursively( GameObject obj, int layer )
	{
		obj.layer = layer;
		foreach( Transform child in obj.transform )
		{
			SetLayerRecursively( child.gameObject, layer );
		}
	}

	/// <summary>
	/// Shows how long ago the last login was, e.g. "3時間前". With a suffix label, the label gets
	/// "3時間" and the suffix "前".
	/// </summary>
	public static void SetLastLoginDate( DateTime last, UILabel label, UILabel suffix = null )
	{
		TimeSpan span = GameStateManager.GetServerNow() - last;
		string text;
		if( 1 <= span.TotalDays )			text = (int)span.TotalDays + "日";
		else if( 1 <= span.TotalHours )		text = (int)span.TotalHours + "時間";
		else								text = Math.Max( 0, (int)span.TotalMinutes ) + "分";

		if( suffix != null )
		{
			label.text = text;
			suffix.text = "前";
		}
		else
		{
			label.text = text + "前";
		}
	}

	/// <summary>
	/// The time left, e.g. "残り2日", "残り5時間", "残り12分"; empty once it has run out.
	/// </summary>
	public static string GetTimeSpanString( TimeSpan span )
	{
		if( span <= TimeSpan.Zero )			return string.Empty;
		if( 1 <= span.TotalDays )			return "残り" + (int)span.TotalDays + "日";
		if( 1 <= span.TotalHours )			return "残り" + (int)span.TotalHours + "時間";
		return "残り" + Math.Max( 1, (int)span.TotalMinutes ) + "分";
	}

	/// <summary>
	/// Scrolls the view over the given seconds until the target stands at the centre of its clip
	/// region.
	/// </summary>
	public static IEnumerator MoveScrollView( UIScrollView scrollView, GameObject target, float time = 0.2f )
	{
		UIPanel panel = scrollView.panel;
		Vector4 clip = panel.finalClipRegion;
		Vector3 local = panel.transform.InverseTransformPoint( target.transform.position );
		Vector3 move = new Vector3( clip.x - local.x, clip.y - local.y, 0.0f );
		for( float t = 0.0f; t < time; t += Time.deltaTime )
		{
			Vector3 step = move * Mathf.Min( Time.deltaTime / time, 1.0f );
			scrollView.MoveRelative( step );
			move -= step;
			yield return null;
		}
		scrollView.MoveRelative( move );
	}

	/// <summary>
	/// Frees the assets nothing uses any more.
	/// </summary>
	public static IEnumerator UnusedAssets()
	{
		yield return Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	/// <summary>
	/// "a=1&b=2" split by "&" and "=" gives {a:1, b:2}; a part without the second separator is
	/// left out.
	/// </summary>
	public static Dictionary<string, string> SplitMulti( string text, string separator, string pairSeparator )
	{
		Dictionary<string, string> result = new Dictionary<string, string>();
		foreach( string part in text.Split( new string[] { separator }, StringSplitOptions.RemoveEmptyEntries ) )
		{
			int index = part.IndexOf( pairSeparator );
			if( 0 <= index )
			{
				result[ part.Substring( 0, index ) ] = part.Substring( index + pairSeparator.Length );
			}
		}
		return result;
	}

	public static bool IsUrl( string path )
	{
		return path.StartsWith( "http://" ) || path.StartsWith( "https://" );
	}

	/// <summary>
	/// One element picked at random.
	/// </summary>
	public static T ArrayRand<T>( this IList<T> list )
	{
		return list[ UnityEngine.Random.Range( 0, list.Count ) ];
	}
}
