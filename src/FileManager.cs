using System.IO;
using System.Text;
using Ionic.Zlib;

/// <summary>
/// Reads and removes the game's local files. The files are plain: the key arguments of the
/// load methods name no decoding.
/// </summary>
public static class FileManager
{
	/// <summary>
	/// A file or a folder.
	/// </summary>
	public static bool IsExist( string path )
	{
		return File.Exists( path ) || Directory.Exists( path );
	}

	/// <summary>
	/// The file's UTF-8 text (a byte order mark is dropped).
	/// </summary>
	public static string LoadFromLocal( string path, string key )
	{
		return File.ReadAllText( path, Encoding.UTF8 );
	}

	/// <summary>
	/// Downloaded bytes as UTF-8 text.
	/// </summary>
	public static string LoadFromBytes( byte[] bytes, string key )
	{
		return new StreamReader( new MemoryStream( bytes ), Encoding.UTF8 ).ReadToEnd();
	}

	/// <summary>
	/// Downloaded bytes as they are saved.
	/// </summary>
	public static byte[] LoadBytes( byte[] bytes, string key )
	{
		return bytes;
	}

	/// <summary>
	/// Inflates a compressed reply to UTF-8 text: gzip (1f 8b), zlib (78 ..) or raw deflate.
	/// </summary>
	public static string LoadGZ( byte[] bytes )
	{
		if( bytes.Length >= 2 && bytes[0] == 0x1f && bytes[1] == 0x8b )
		{
			return GZipStream.UncompressString( bytes );
		}
		if( bytes.Length >= 2 && ( bytes[0] & 0x0f ) == 8 && ( ( bytes[0] << 8 ) | bytes[1] ) % 31 == 0 )
		{
			return ZlibStream.UncompressString( bytes );
		}
		return DeflateStream.UncompressString( bytes );
	}

	/// <summary>
	/// Removes a file, or a folder with all it holds.
	/// </summary>
	public static void Delete( string path )
	{
		if( Directory.Exists( path ) )
		{
			Directory.Delete( path, true );
		}
		else if( File.Exists( path ) )
		{
			File.Delete( path );
		}
	}
}
