/*
 * Holds fixed game constants and builds server, asset and card paths from them.
 * ServerAccessInfoList and ServerAccessInfo are plain property holders for server entries. The
 * path properties keep a base string, and some append an Android folder on read. GetAssetFullPath
 * passes a path through GetAssetFileName, which tags the name with the platform and by default
 * runs each segment through Util.ToMD5HashString, then places the result under
 * LocalDirectory.CachesDirectoryPath. Card paths choose a size folder and zero-pad the id, and a
 * scheme string is kept in PlayerPrefs.
 */
using UnityEngine;

using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

//-------------------------------------------------------------
// サーバーアクセス用ジェネリッククラス
public class ServerAccessInfoList
{
	public ServerAccessInfoList(){
	}
	
	/// <summary>
	/// Has no initializer, so it is null until assigned.
	/// </summary>
	public ServerAccessInfo[] list { get; set; }
}
public class ServerAccessInfo
{
	public ServerAccessInfo(){
	}
	
	//-------------------------
	// 使用URL、ファイルリスト

	public string alias		{ get; set; }
	public int version		{ get; set; }
	public string api		{ get; set; }
	public string asset		{ get; set; }
}

/// <summary>
/// ゲーム内定義.
/// </summary>
public class GameDefine
{
    // 課金中かどうかのキー
    public const string       csPURCHASE_KEY			    = "purchase_trying";
    // ローカル通知中かどうかのキー
    public const string       csNOTIFICATION_KEY		    = "local_notification";

    // 改行コード
    public const string       csCODE_NEWLINE			    = "<br>"; 

    // 時間
    public const string       DateFormat                    = "yyyy-MM-dd HH:mm:ss";

    //装備の上位ランク特効の係数
    public const float        GOOD_EQUIP_STATUS_RATE        = 1.2F;
    
    //親愛度最大値
    public const int          FRIENDLY_MAX                  = 1000;
    
    // 小数計算用倍率
    public const decimal 				DECIMAL_CALC_RATE			  = 10000M;
    
    public static readonly string 				sFRIENDPOSI 				  = "FRIEND_POSI_";
	
	//プレゼント警告の基準
	public const int 							PRESENT_WARNING_NUM			  = 10;

	// 助っ人との関係（AssistCandidateUserInfo.correlation、EFriendState と同じ値）
	public enum EFriendCorrelation { nonfriend = EFriendState.eNONE }
	// 助っ人の状態（AssistCandidateUserInfo.bind_status）：1 で探索マップを結んでいる
	public enum EUserStatus { Bind = 1 }
	// アイテム種別（探索マップはダンジョンの鍵）
	public enum EItemType { ExploreMap = global::EItemType.eDUNGEON_KEY }

    /// <summary>
    /// 武器・盾フリックモーションの未覚醒武器ID判定下限
    /// </summary>
    public const int FLICK_NOT_AWAKE = 9000;

    /// <summary>
	/// 補正値倍率.
	/// </summary>
	public const int MODIFIER_NUM = 10000000;

	// バトルに出るパーティの人数 (party slots 1 to 4; the helper comes apart)
	public const int scMAX_BATTLE_JOIN_MEMBER = 4;

	/// <summary>
	/// クライアント用定義.
	/// </summary>
#region CLIENT_DEFINE
	
	//--- API URL ---
	public static string APIPath {
		get{ return _APIPath; }
		set{ _APIPath = value; }
	}
	private static string _APIPath = "http://203.0.113.10/cod/";
	
	//--- Asset URL ---
	public static string AssetPath {
		// The setter stores the value as given but the getter appends "Android/", so setting
		// "base/" reads back as "base/Android/". The base needs its own trailing separator.
		get{ return _AssetPath + "Android/"; }
		set{ _AssetPath = value; }
	}
	private static string _AssetPath = "http://assets.example/cod/";
	
	//--- 起動時参照パス ---
	public static string DefaultPath {
		get{ return _DefaultPath; }
		set{ _DefaultPath = value; }
	}
	/// <summary>
	/// Static initializers run in textual order, so this copies the initial value of _APIPath.
	/// Setting APIPath later leaves DefaultPath unchanged.
	/// </summary>
	private static string _DefaultPath = _APIPath;
	
	//--- CDN URL ---
	public static string CDNPath {
		// Read-only, and nothing in this class writes _CDNPath after initialization, so the value
		// never changes.
		get{ return _CDNPath + "Android/info/"; }
	}
	private static string _CDNPath = "http://assets.example/cod/";
	
	// パーティメンバーの色.
	public static readonly 		Color[] 		sPARTY_MEMBER_COL =
	{
		new Color(0.8156863F, 0.0F, 0.0F),			///<　赤色
		new Color(0.0F, 0.4627451F, 1.0F),			///<　青色
		new Color(0.9411765F, 0.40784314F, 0.0F), 	///<　橙色
		new Color(0.61960787F, 0.0F, 0.9490196F), 	///<　紫色
		new Color(0.0F, 0.6745098F, 0.11764706F)	///<　緑色
	};
	
	/// <summary>
	/// マスターデータのファイル名
	/// </summary>
	public static readonly Dictionary<EMasterData, string> MASTER_FILE_NAME = 
		new Dictionary<EMasterData, string>	() 
	{
		{EMasterData.eITEM, 	"item"},
		{EMasterData.eCHARA, 	"chara"},
		{EMasterData.eEQUIP, 	"equip"},
		{EMasterData.eENEMY, 	"enemy2"},
		{EMasterData.eQUEST, 	"quest"},
		{EMasterData.eWORLD, 	"world"},
		{EMasterData.eSHOP, 	"shop"},
		{EMasterData.eUSER, 	"user"},
		{EMasterData.eGACHA, 	"gacha"},
		{EMasterData.eMATERIAL, "material"},
		{EMasterData.eMODIFIER, "modifier"},
		{EMasterData.eWEATHER, 	"weather"},
		{EMasterData.eLANDFORM, "landform"},
		{EMasterData.eUNLOCK, 	"unlock"},
		{EMasterData.eABILITY, 	"ability"},
		{EMasterData.eSKILL, 	"skill"},
		{EMasterData.eBENEDICTION,	"benediction"},
		{EMasterData.eVEND, 	"vend"},
		{EMasterData.ePRICE, 	"price"},
		{EMasterData.eRECIPE, 	"recipe"},
		{EMasterData.eRARITY,	"rarity"},
		{EMasterData.eFLICK,	"flick"},
		{EMasterData.eRAID, 	"raid"},
		{EMasterData.eSERIALCODE, 	"serialcode"},
		{EMasterData.eWORDS, 	"words"},
		{EMasterData.eBOOST, 	"boost"},
		{EMasterData.eMISSION, 	"mission"},
		{EMasterData.eRANKING, 	"ranking"},
	};

	// サーバーアクセス情報
	public static ServerAccessInfoList ssServeAccesInfoList = null;

	/// <summary>
	/// アセットファイル フルパス取得
	/// </summary>
	public static string GetAssetFullPath( string path )
	{
		// The default hashed form from GetAssetFileName has no leading separator, so Path.Combine
		// keeps the caches directory in front.
		string file_path = Path.Combine(LocalDirectory.CachesDirectoryPath, GetAssetFileName(path)); 
		return file_path;
	}
	
	/// <summary>
	/// アセットファイル名取得
	/// </summary>
	public static string GetAssetFileName( string path, bool encrypt = true )
	{
		// 拡張子を取り除いたもの
		string filename = Path.GetFileNameWithoutExtension(path);
		
		// 拡張子だけ抜き出す
		string extention = Path.GetExtension(path);
		
		string platformName = string.Empty;
		
		// The tag is fixed, so "card/s_size/card_s_00012.png" becomes
		// "card/s_size/card_s_00012.Android.png", and an extensionless name simply ends with
		// ".Android".
		platformName = ".Android";
		
		// 置き換え後のファイル名を生成
		string evalName = Path.Combine(Path.GetDirectoryName(path), filename + platformName + extention);
		
		// ◆ファイル名暗号化
		if( encrypt )
		{
			string encryption_file_path = string.Empty;
			// Splits on both of the platform's separator characters, and the pieces are rejoined
			// with Path.Combine.
			char[] remover = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
			string[] paths = evalName.Split( remover );
			foreach( string each_path in paths )
			{
				// Leading, trailing or doubled separators give empty segments, which are dropped.
				if( string.IsNullOrEmpty( each_path ) ){
					continue;
				}
				// HasExtension looks for a dot followed by text in the segment, so directories are
				// hashed whole while the file segment keeps its extension readable. The dot-led
				// tag counts as an extension: for "card_00012.Android", "card_00012" is hashed and
				// ".Android" kept, and a directory name containing a dot is split the same way.
				if( false == Path.HasExtension( each_path ) )
				{
					// Combining onto the empty start returns the segment itself, so no separator
					// leads.
					encryption_file_path = Path.Combine( encryption_file_path, Util.ToMD5HashString( each_path ) );
				}else{
					// For "card_s_00012.Android.png" only ".png" stays readable, and the hashed
					// stem includes the tag.
					encryption_file_path = Path.Combine( encryption_file_path, Util.ToMD5HashString( Path.GetFileNameWithoutExtension( each_path ) ) + Path.GetExtension( each_path ) );
				}
			}
			Debug.Log( evalName + "->" + encryption_file_path );
			
			evalName = encryption_file_path;
		}
		
		return evalName;
	}
	
	/// <summary>
	/// カードのアセットパスを取得.
	/// </summary>
	/// <returns>The card asset path.</returns>
	/// <param name="size">Size.</param>
	/// <param name="cardID">Card I.</param>
	public static string GetCardAssetPath( ECardSize size, int cardID ){
		// Stays empty for any size outside the three cases.
		string path = string.Empty;
		switch( size )
		{
		case ECardSize.eSMALL:	path = GetCardAssetPathSmall( cardID );		break;
		case ECardSize.eMIDDLE:	path = GetCardAssetPathNormal( cardID );	break;
		case ECardSize.eLARGE:	path = GetCardAssetPathLarge( cardID );		break;
		}
		return path;
	}
	
	/// <summary>
	/// カードのアセットパスを取得（大サイズ）
	/// </summary>
	/// <returns>The card asset path large.</returns>
	/// <param name="cardID">Card I.</param>
	public static string GetCardAssetPathLarge( int cardID ){
		// D5 pads to at least five digits: 12 gives "card_l_00012", 123456 keeps all six digits,
		// and -12 gives "-00012".
		return ( "card/l_size/card_l_" + cardID.ToString( "D5" ) );
	}
	
	/// <summary>
	/// カードのアセットパスを取得（小サイズ）.
	/// </summary>
	/// <returns>The card asset path small.</returns>
	/// <param name="cardID">Card I.</param>
	public static string GetCardAssetPathSmall( int cardID ){
		return ( "card/s_size/card_s_" + cardID.ToString( "D5" ) );
	}
	
	/// <summary>
	/// カードのアセットパスを取得（普通サイズ）.
	/// </summary>
	/// <returns>The card asset path normal.</returns>
	/// <param name="cardID">Card I.</param>
	public static string GetCardAssetPathNormal( int cardID ){
		// The middle size uses the bare "card_" prefix, so 12 gives "card/m_size/card_00012".
		return ( "card/m_size/card_" + cardID.ToString( "D5" ) );
	}

	/// <summary>
	/// 補正値アイコンのアセットパスを取得.
	/// </summary>
	/// <returns>The modifier asset path.</returns>
	/// <param name="modID">Modifier I.</param>
	public static string GetModifierAssetPathIcon( int modID ){
		return ( "creator/armorplan_icon_" + modID.ToString( "D5" ) );
	}

	public static string GetAtomURLScheme()
	{
		string scheme = string.Empty;
		// When the key is absent, including after ResetAtomURLScheme, PlayerPrefs returns its
		// default for GetString.
		scheme = PlayerPrefs.GetString( "AtomScheme" );
		return scheme;
	}

	public static void ResetAtomURLScheme()
	{
		PlayerPrefs.DeleteKey( "AtomScheme" );
	}

	#endregion
	// クライアントバージョンが上がるたびにここを更新してください
	// バージョンによって古いゲームを起動しないようにする処理など
	public static int siClientVersion = 12;
	
}
