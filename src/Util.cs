using System.IO;
using System.Security.Cryptography;
using System.Text;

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
}
