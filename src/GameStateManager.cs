/*
 * Holds the game's client-side state in static members and supplies the helpers that read it,
 * navigate between scenes and build asset names. Server replies land in ResData, and UpdateInfo
 * copies the non-null parts into the static caches (inventory, characters, party, server clock,
 * user and so on) and recomputes the currency totals in Common. Preferences and last-visited map
 * areas are kept in PlayerPrefs, so they survive restarts, while everything else lives only in
 * memory. Init must run first, because Common, Option, ResData and the battle parameter slots stay
 * null until it does. The area, gacha and date checks all measure time through GetServerNow, which
 * extrapolates the last received server time by local elapsed time.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public static class GameStateManager
{
	//static settings
	static int _UserID = -1;
	/// <summary>
	/// Stays 0 until NOAHID is assigned, which keeps IsEnableNoahOffer false until then.
	/// </summary>
	static int _NoahID = 0;
	static string _DeviceType = string.Empty;
	public static int m_equipSlotNo = 1;
	public static int m_equipPartyNo = 1;
	/// <summary>
	/// Six battle slots; Init fills each element with a fresh BattleCharaParam, so the entries are
	/// null before Init runs.
	/// </summary>
	public static BattleCharaParam[] m_battleCharaParam = new BattleCharaParam[6];
	public static BattleCharaParam m_battleFriendParam;
	public static List<string> m_battleAssetBundleList = new List<string>();
	/// <summary>
	/// Persisted in PlayerPrefs with a default of 1. ChangeFieldMap and ChangeFieldMapRequest write
	/// it whenever the chosen area is not an event area.
	/// </summary>
	public static int LastNormalCountry
	{
		get { return PlayerPrefs.GetInt( "LAST_NORMAL_COUNTRY", 1 ); }
		set { PlayerPrefs.SetInt( "LAST_NORMAL_COUNTRY", value ); }
	}
	/// <summary>
	/// Counterpart of LastNormalCountry, written when the chosen area is an enabled event area.
	/// ChangeLastFieldMapRequest(bool) picks between the two.
	/// </summary>
	public static int LastEventCountry
	{
		get { return PlayerPrefs.GetInt( "LAST_EVENT_COUNTRY", 1 ); }
		set { PlayerPrefs.SetInt( "LAST_EVENT_COUNTRY", value ); }
	}
	
	//server settings
	static CharaInfoList m_sCharaList = null;
	public static CharaInfoList CharaList
	{
		get{return m_sCharaList;}
		set{m_sCharaList = value;}
	}
	
	static PartyInfoList m_sPartyList = null;
	public static PartyInfoList Party
	{
		get{return m_sPartyList;}
		set{m_sPartyList = value;}
	}
	
	static UserInfo m_sUserInfo = null;
	public static UserInfo User
	{
		get{return m_sUserInfo;}
		set{m_sUserInfo = value;}
	}
	
	static InventoryInfo m_sInventory = null;
	public static InventoryInfo Inventory
	{
		get{return m_sInventory;}
		set{m_sInventory = value;}
	}
	
	/// <summary>
	/// Like the other caches below, this is null until assigned, either directly or by UpdateInfo,
	/// so readers must expect null before the first server reply.
	/// </summary>
	static QuestInfoList m_sQuest = null;
	public static QuestInfoList Quest
	{
		get{return m_sQuest;}
		set
		{
   			m_sQuest = value;
		}
	}
	
	static TutorialInfoList m_sTutorial = null;
	public static TutorialInfoList Tutorial
	{
		get{return m_sTutorial;}
		set{m_sTutorial = value;}
	}
	
	static AssistInfo m_sAssist = null;
	public static AssistInfo Assist
	{
		get{return m_sAssist;}
		set{m_sAssist = value;}
	}
	
	static LocationStampList m_sLocStamp = null;
	public static LocationStampList LocStamp
	{
		get{return m_sLocStamp;}
		set{m_sLocStamp = value;}
	}
	
	static TreasureInfoList m_sTreasure = null;
	public static TreasureInfoList Treasure
	{
		get{return m_sTreasure;}
		set{m_sTreasure = value;}
	}
	
	static PresentInfoList m_sPresent = null;
	public static PresentInfoList Present
	{
		get{return m_sPresent;}
		set{m_sPresent = value;}
	}
	
	static ServerStatus m_sServer = null;
	public static ServerStatus Server
	{
		get{return m_sServer;}
		set{m_sServer = value;}
	}
	
	static FriendInfo	m_sFriend = null;
	public static FriendInfo Friend
	{
		get{return m_sFriend;}
		set{m_sFriend = value;}
	}
	
	static BenedictionInfo	m_sBenediction = null;
	public static BenedictionInfo Benediction
	{
		get { return m_sBenediction; }
		set { m_sBenediction = value; }
	}
	
	static ResponseEvent m_sEventInfo = null;
	public static ResponseEvent EventData
	{
		get { return m_sEventInfo; }
		set { m_sEventInfo = value; }
	}
	
	static GachaStatusInfo  m_sGachaStatus = null;
	public static GachaStatusInfo GachaStatus
	{
		get { return m_sGachaStatus; }
		set { m_sGachaStatus = value; }
	}
	
	static ShopHistory  m_sShopHistory = null;
	public static ShopHistory ShopHistory
	{
		get { return m_sShopHistory; }
		set { m_sShopHistory = value; }
	}
	
	/// <summary>
	/// Keyed asset version tables. GetAssetVersionList filters both this one and
	/// RawAssetVersionList by download timing; Init sets both to empty dictionaries.
	/// </summary>
	public static Dictionary<string, VersionData> AssetBundleVersionList
	{
		get;
		set;
	}
	
	public static Dictionary<string, VersionData> RawAssetVersionList
	{
		get;
		set;
	}
	
	static NoticeInfoList m_sNotice = null;
	public static NoticeInfoList Notice
	{
		get { return m_sNotice; }
		set { m_sNotice = value; }
	}
	
	static Master.RaidInfo	m_sRaid = null;
	public static Master.RaidInfo Raid
	{
		get { return m_sRaid; }
		set { m_sRaid = value; }
	}
	
	static URLInfoList  m_sURL = null;
	public static URLInfoList URL
	{
		get{ return  m_sURL; }
		set{ m_sURL = value; }
	}
	
	static BoostInfo  m_sBoost = null;
	public static BoostInfo Boost
	{
		get{ return  m_sBoost; }
		set{ m_sBoost = value; }
	}
	
	static MissionState  m_sMission = null;
	public static MissionState Mission
	{
		get{ return  m_sMission; }
		set{ m_sMission = value; }
	}
	
	static TipsList m_sTips	= null;
	
	public static TipsList Tips
	{
		get { return m_sTips; }
		set { m_sTips = value; }
	}
	
	static RankingInfoList  m_sRanking = null;
	public static RankingInfoList Ranking
	{
		get { return m_sRanking; }
		set { m_sRanking = value; }
	}
	/// <summary>
	/// Anchor for GetServerNow. It is the local time at which Server.time was last received.
	/// UpdateInfo writes the field directly whenever a server time arrives.
	/// </summary>
	static DateTime m_sLastRecvDate = default(DateTime);
	public static DateTime LastRecvDate
	{
		// Lazily initialised: on the first read with no time recorded yet, it stores and returns
		// the current local time. As a result, GetServerNow's elapsed delta starts from that
		// moment.
		get
		{
			if(m_sLastRecvDate == default(DateTime))
			{
				m_sLastRecvDate = DateTime.Now;
			}
			return m_sLastRecvDate;
		}
	}
	
	public static UserCommon Common
	{
		get;
		set;
	}
	
	static DateTime m_sLastCheckAssistCollectDate = default(DateTime);
	/// <summary>
	/// Same lazy default as LastRecvDate: the first read stores DateTime.Now unless a value was set
	/// earlier.
	/// </summary>
	public static DateTime LastCheckAssistCollectDate
	{
		get
		{
			if(m_sLastCheckAssistCollectDate == default(DateTime))
			{
				m_sLastCheckAssistCollectDate = DateTime.Now;
			}
			return m_sLastCheckAssistCollectDate;
		}
		set
		{
			m_sLastCheckAssistCollectDate = value;
		}
	}
	
	static DateTime m_sLastLoginBonusDate = default(DateTime);
	public static DateTime LastLoginBonusDate
	{
		get
		{
			if(m_sLastLoginBonusDate == default(DateTime))
			{
				m_sLastLoginBonusDate = DateTime.Now;
			}
			return m_sLastLoginBonusDate;
		}
		set
		{
			m_sLastLoginBonusDate = value;
		}
	}
	
	static QuestManager.EQuestType	m_eQuestType;
	
	public static QuestManager.EQuestType LastQuest
	{
		get{return m_eQuestType;}
		set{m_eQuestType = value;}
	}
	
	static Vector3 m_vWorldPosi = Vector3.zero;
	
	public static Vector3 WorldPosi
	{
		get{return m_vWorldPosi;}
		set{m_vWorldPosi = value;}
	}
	
	static Vector2 m_vWorldOffset = Vector2.zero;
	
	public static Vector2 WorldOffset
	{
		get{return m_vWorldOffset;}
		set{m_vWorldOffset = value;}
	}
	
	/// <summary>
	/// Pads the number to four digits, so 12 gives "FieldMap_0012". Values above 9999 print in
	/// full.
	/// </summary>
	public static string GetFieldMapScene( int countryCode )
	{
		return "FieldMap_"+countryCode.ToString("D4");
	}
	
	/// <summary>
	/// Common must be non-null (Init creates it), because the target is read from
	/// Common.LastCountry, which is persisted in PlayerPrefs.
	/// </summary>
	public static void ChangeLastFieldMap()
	{
		ChangeFieldMap( Common.LastCountry );
	}
	
	public static void ChangeLastFieldMapRequest()
	{
		ChangeFieldMapRequest( Common.LastCountry );
	}
	
	public static void ChangeLastFieldMapRequest(bool isEvent)
	{
		var cn = isEvent ? LastEventCountry : LastNormalCountry;
		ChangeFieldMapRequest( cn );
	}
	
	/// <summary>
	/// Prefers in-place navigation through a LauncherManager found in the scene. When none exists,
	/// it falls back to a full scene request. Before navigating, it records the area in
	/// QuestManager.WorldID, Common.LastCountry and either the event or the normal last-country
	/// preference, so later "last map" calls return here.
	/// </summary>
	public static void ChangeFieldMap( int areaCn )
	{
		var launcher = GameObject.FindObjectOfType<LauncherManager>();
		if( launcher == null )
		{
			ChangeFieldMapRequest( areaCn );
			return;
		}
		
		QuestManager.WorldID = Common.LastCountry = areaCn;
		
		// Event areas are chosen by the event data that is active at the current server time.
		// Every other area takes the normal path.
		if( CheckEventEnableArea( areaCn ) == true )
		{
			LastEventCountry = areaCn;
			Common.LastCountry = areaCn;
			launcher.GotoFieldMapEvent();
		}
		else
		{
			LastNormalCountry = areaCn;
			Common.LastCountry = areaCn;
			launcher.GotoFieldMap();
		}
	}
	
	/// <summary>
	/// Same bookkeeping as ChangeFieldMap, but it always switches scenes by name and never looks
	/// for a launcher.
	/// </summary>
	public static void ChangeFieldMapRequest( int areaCn )
	{
		QuestManager.WorldID = Common.LastCountry = areaCn;
		
		if( CheckEventEnableArea( areaCn ) == true )
		{
			LastEventCountry = areaCn;
			Common.LastCountry = areaCn;
			SceneChanger.Request( "FieldMap_Event", false);
		}
		else
		{
			LastNormalCountry = areaCn;
			Common.LastCountry = areaCn;
			SceneChanger.Request( "FieldMap", false );
		}
	}
	
	/// <summary>
	/// Queues loading of the three asset bundles (background, title and location) for one area, and
	/// skips any that AssetBundleManager already reports as loaded.
	/// </summary>
	public static void SetFieldMapData( int areaCn )
	{
		var titlePath = FieldMapManager.GetTitlePath( areaCn );
		var bgPath = FieldMapManager.GetBgPath( areaCn );
		var locationPath = FieldMapManager.GetLocationPath( areaCn );
		if( AssetBundleManager.IsLoad(bgPath) == false )
		{
			AssetBundleManager.Load( bgPath );
		}
		
		if( AssetBundleManager.IsLoad(titlePath) == false )
		{
			AssetBundleManager.Load( titlePath );
		}
		
		if( AssetBundleManager.IsLoad(locationPath) == false )
		{
			AssetBundleManager.Load( locationPath );
		}
	}
	
	/// <summary>
	/// Runs the same checks, in the same order, as IsEnableArea: first whether the event has ended,
	/// then whether the master area exists, then whether it is unlocked. Unlike IsEnableArea, it
	/// shows a popup for the first failed check and logs an error when the area is missing from
	/// master data.
	/// </summary>
	public static bool CheckEnableArea( int areaCn )
	{
		if( CheckEventDisableArea( areaCn ) == true )
		{
			PopupManager.Create( "イベントは既に終了しています。" );
			return false;
		}
		
		var area = WorldDictionary.FindArea( areaCn );
		if( area == null )
		{
			Debug.LogError( "Not Master Area "+areaCn );
			PopupManager.Create( "このエリアは解放されていません。" );
			return false;
		}
		
		if( UnlockManager.IsUnlock( area.info.unlock_cn ) == false )
		{
			PopupManager.Create( "このエリアは解放されていません。" );
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Silent variant of CheckEnableArea. It returns the same result without popups or logging,
	/// which makes it usable for deciding what to display.
	/// </summary>
	public static bool IsEnableArea(int areaCn)
	{
		 if( CheckEventDisableArea(areaCn) == true )
		{
			return false;
		}
		
		var area = WorldDictionary.FindArea( areaCn );
		if( area == null )
		{
			return false;
		}
		
		if( UnlockManager.IsUnlock( area.info.unlock_cn ) == false )
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// With no event data loaded this always returns false. Otherwise it asks the event data for
	/// the areas disabled at the current server time and tests membership.
	/// </summary>
	public static bool CheckEventDisableArea( int areaCn )
	{
		if( EventData != null )
		{
			var list = EventData.GetDisableEventArea( GetServerNow() );
			if( list != null && list.Contains( areaCn ) == true )
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Mirror of CheckEventDisableArea that uses the enabled-area list, so with no event data every
	/// area counts as non-event.
	/// </summary>
	public static bool CheckEventEnableArea( int areaCn )
	{
		if( EventData != null )
		{
			var list = EventData.GetEnableEventArea( GetServerNow() );
			if( list != null && list.Contains( areaCn ) == true )
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Collapses the benediction ids into effect kinds. The paired 1 and 2 entries share one
	/// effect, and any id not listed yields eNONE.
	/// </summary>
	public static EBenedictionEffect GetBenedictionEffect( int cn )
	{
		switch( cn )
		{
		case (int)EBenediction.eEXP_UP :
			return EBenedictionEffect.eEXP_UP;
		case (int)EBenediction.eMIX_UP :
			return EBenedictionEffect.eMIX_UP;
		case (int)EBenediction.eHP_UP1 :
		case (int)EBenediction.eHP_UP2 :
			return EBenedictionEffect.eHP_UP;
		case (int)EBenediction.eATK_UP1 :
		case (int)EBenediction.eATK_UP2 :
			return EBenedictionEffect.eATK_UP;
		case (int)EBenediction.eHP_ATK_UP1 :
		case (int)EBenediction.eHP_ATK_UP2 :
			return EBenedictionEffect.eHP_ATK_UP;
		}
		
		return EBenedictionEffect.eNONE;
	}
	
	/// <summary>
	/// When no server time has been received, it falls back to local time. Otherwise it adds the
	/// local time elapsed since LastRecvDate to the parsed server time. For example, if the server
	/// time arrived 90 seconds ago, the result is that time plus 90 seconds, which keeps the clock
	/// independent of the device's own clock offset.
	/// </summary>
	public static DateTime GetServerNow()
	{
		if( Server == null || Server.time == null )
		{
			return DateTime.Now;
		}
		
		var delta = DateTime.Now - LastRecvDate;
		var st = GetServerDatetime();
		return st + delta;
	}
	
	/// <summary>
	/// Returns true once the close time is strictly in the past. With isNow false it compares
	/// against the raw last-received server time instead of the extrapolated one. The string must
	/// be parseable by DateTime.Parse, or it throws.
	/// </summary>
	public static bool CheckCloseDate( string closeDateString, bool isNow = true )
	{
		DateTime closeDate = DateTime.Parse( closeDateString );
		if( isNow == true )
		{
			return ( closeDate - GetServerNow() ) < TimeSpan.Zero;
		}
		
		return ( closeDate - GetServerDatetime() ) < TimeSpan.Zero;
	}
	
	/// <summary>
	/// Both comparisons are strict, so the window is open only strictly after the open time and
	/// strictly before the close time. A moment exactly equal to either bound returns false. In the
	/// isNow branch GetServerNow is called twice, so the two bounds are tested against slightly
	/// different instants.
	/// </summary>
	public static bool CheckEnableDate( string openDateString, string closeDateString, bool isNow = true )
	{
		DateTime closeDate = DateTime.Parse( closeDateString );
		DateTime openDate = DateTime.Parse( openDateString );
		bool result = false;
		
		if( isNow == true )
		{
			result = ( closeDate - GetServerNow() ) > TimeSpan.Zero;
			result &= ( GetServerNow() - openDate ) > TimeSpan.Zero;
		}
		else
		{
			result = ( closeDate - GetServerDatetime() ) > TimeSpan.Zero;
			result &= ( GetServerDatetime() - openDate ) > TimeSpan.Zero;
		}
		
		return result;
	}
	
	/// <summary>
	/// Groups the armor types by gender suffix: the plain types fit both genders, _M male, _F
	/// female and _MF the combined kind. Weapons and anything else fall through to eNONE.
	/// </summary>
	public static EEquipGenderType GetEquipGenderType( EEquipType type )
	{
		switch (type) {
		case EEquipType.eSHIELD:
		case EEquipType.eHELM:
		case EEquipType.eBODY:
		case EEquipType.eACCESSORY:
			return EEquipGenderType.eBOTH;
		case EEquipType.eSHIELD_M:
		case EEquipType.eHELM_M:
		case EEquipType.eBODY_M:
		case EEquipType.eACCESSORY_M:
			return EEquipGenderType.eMALE;
		case EEquipType.eSHIELD_F:
		case EEquipType.eHELM_F:
		case EEquipType.eBODY_F:
		case EEquipType.eACCESSORY_F:
			return EEquipGenderType.eFEMALE;
		case EEquipType.eSHIELD_MF:
		case EEquipType.eHELM_MF:
		case EEquipType.eBODY_MF:
		case EEquipType.eACCESSORY_MF:
			return EEquipGenderType.eMALE_FAMALE;
		}
		
		return EEquipGenderType.eNONE;
	}
	
	public static string GetItemIconSpriteName( int cn )
	{
		return "item_icon" + cn.ToString( "D4" );
	}
	
	/// <summary>
	/// Uses the dedicated icon number when it is positive and otherwise the item's own number, so
	/// several items can share one icon. A null item gives an empty name.
	/// </summary>
	public static string GetItemIconSpriteName( Master.ItemInfo item )
	{
		if( item == null )
		{
			return string.Empty;
		}
		
		if( 0 < item.icon_cn )
		{
			return GetItemIconSpriteName( item.icon_cn );
		}
		
		return GetItemIconSpriteName( item.cn );
	}
	
	public static string GetItemIconTexturePath( Master.ItemInfo item, bool large = false )
	{
		if( item == null )
		{
			return string.Empty;
		}
		
		if( 0 < item.icon_cn )
		{
			return GetItemIconTexturePath( item.icon_cn, large );
		}
		
		return GetItemIconTexturePath( item.cn, large );
	}
	
	/// <summary>
	/// Builds the size-specific path from a four-digit padded name. For example, 7 with large set
	/// gives "item_icon/l/item_icon0007_l", and with large clear gives "item_icon/m/item_icon0007".
	/// </summary>
	public static string GetItemIconTexturePath( int cn, bool large = false )
	{
		string path = "item_icon";
		path += cn.ToString("D4");
		if (large == true) {
			path = "item_icon/l/" + path + "_l";
		} else {
			path = "item_icon/m/" + path;
		}
		return path;
	}
	
	/// <summary>
	/// The icon number comes from item.GetIconCn rather than from icon_cn or cn directly.
	/// </summary>
	public static string GetEvolItemIconTexturePath( Master.ItemInfo item )
	{
		if( item == null )
		{
			return string.Empty;
		}
		
		string path = "item_icon/evol/evol_item_icon" + item.GetIconCn().ToString("D4");
		return path;
	}
	
	/// <summary>
	/// Produces the same name as GetItemIconSpriteName(int). Only the texture path differs between
	/// items and materials.
	/// </summary>
	public static string GetMaterialIconSpriteName( int cn )
	{
		return "item_icon" + cn.ToString( "D4" );
	}
	
	public static string GetMaterialIconTexturePath( int cn )
	{
		return "material_icon/material_icon"+cn.ToString( "D4" );
	}
	public static string GetPlanIconSpriteName( int cn )
	{
		return "armorplan_icon_"+cn.ToString( "D4" );
	}
	
	public static string GetPlanIconTexturePath( int cn )
	{
		return GameDefine.GetModifierAssetPathIcon( cn );
	}
	public static string GetEquipSpriteName( int cn )
	{
		return "armor_icon_" + cn.ToString("D5");
	}
	
	public static string GetUnknownEquipTexturePath( int starNum )
	{
		return "armor/armor_icon_unknown_" + starNum.ToString( "D2" );
	}
	
	/// <summary>
	/// The attribute is padded to three digits, and two-handed weapons get a "_w" suffix. For
	/// example, attribute 3 with both set gives "armortype_icon003_w".
	/// </summary>
	public static string GetWeaponSpriteName( int attribute, bool both )
	{
		string weaponName = "armortype_icon" + attribute.ToString( "D3" );
		
		if( both == true )
		{
			weaponName += "_w";
		}
		
		return weaponName;
	}
	
	/// <summary>
	/// Packs the danger flag into the last digit. For example, 5 with danger gives 51, which
	/// becomes "ground_icon051", and 5 without it gives "ground_icon050".
	/// </summary>
	public static string GetLanformIcon( int cn, bool danger = false )
	{
		cn *= 10;
		cn += ( danger == true ) ? 1 : 0;
		return "ground_icon" + cn.ToString("D3");
	}
	
	public static string GetHomeCharaIcon( int charaID )
	{
		return "home_chara_icon/home_iconB_chara" + charaID.ToString("D4");
	}
	
	public static string GetBattleTypeIcon( int cn )
	{
		return "battle_icon" + cn.ToString( "D3" );
	}
	
	public static void SetAbillityText( UILabel label, string text, int abilityType )
	{
		label.text = text;
	}
	
	/// <summary>
	/// Resolves the equipment and then its type from master data, and returns an empty string if
	/// either is missing. The icon id comes from the category or attack attribute, and the "_w"
	/// suffix is added when GameUtil reports the equipment as two-handed.
	/// </summary>
	public static string GetWeaponSpriteName( int cn )
	{
		Master.EquipInfo equip = MasterData.Equip.Find( cn );
		if( equip == null )
		{
			return string.Empty;
		}
		
		Master.EquipType type = MasterData.Equip.FindType( equip.type );
		if( type == null )
		{
			return string.Empty;
		}
		
		int iconId = (int)GetEquipTypeIconID( (EEquipCategory)type.category, (EAttackType)type.attribute );
		return GetWeaponSpriteName( iconId, GameUtil.GetEquipHandType( (EEquipType)equip.type ) == EHandType.eBOTH );
	}
	
	/// <summary>
	/// Each armor category maps to its own kind. Every other category casts the attack attribute
	/// straight to EEquipKind, which relies on the two enums sharing numeric values.
	/// </summary>
	public static EEquipKind GetEquipTypeIconID( EEquipCategory category, EAttackType attribute )
	{
		switch ( category ) {
		case EEquipCategory.eHEAD:
			return EEquipKind.eHEAD;
		case EEquipCategory.eBODY:
			return EEquipKind.eBODY;
		case EEquipCategory.eSHIELD:
			return EEquipKind.eSHIELD;
		case EEquipCategory.eACCESSORY:
			return EEquipKind.eACCESSORY;
		default:
			return (EEquipKind)attribute;
		}
	}
	
	/// <summary>
	/// Checks experience equipment before the category mapping, so an experience type shows eEXP
	/// even when its category would map to something else.
	/// </summary>
	public static EEquipKind GetEquipTypeIconID( int type )
	{
		var data = MasterData.Equip.FindType( type );
		if( data == null )
		{
			return EEquipKind.eNONE;
		}
		
		if( GameUtil.IsExpEquipType( (EEquipType)data.type ) )
		{
			return EEquipKind.eEXP;
		}
		
		return GetEquipTypeIconID( (EEquipCategory)data.category, (EAttackType)data.attribute );
	}
	
	/// <summary>
	/// A missing inventory entry returns a default-constructed LevelInfo instead of null, so
	/// callers can pass the result to AddValue without checking it.
	/// </summary>
	public static Master.LevelInfo GetEquipParam( long id )
	{
		InventoryEquipInfo inventory = Inventory.GetEquip( id );
		if( inventory == null )
		{
			return new Master.LevelInfo();
		}
		return MasterData.GetEquipParam( inventory.cn, inventory.level );
	}
	
	/// <summary>
	/// Starts from the character's master stats at the player's current level and adds the stats of
	/// all six equipped slots. Both the master and player records are expected to exist for
	/// chara.cn.
	/// </summary>
	public static Master.LevelInfo GetEquipParam( PartyCharaInfo chara )
	{
		Master.CharaInfo master = MasterData.Chara.Find( chara.cn );
		CharaInfo player = CharaList.Find( chara.cn );
		Master.LevelInfo info = master.GetLevelInfo( player.level );
		info.AddValue( GetEquipParam( chara.equip.wpn_m ) );
		info.AddValue( GetEquipParam( chara.equip.wpn_s ) );
		info.AddValue( GetEquipParam( chara.equip.body ) );
		info.AddValue( GetEquipParam( chara.equip.head ) );
		info.AddValue( GetEquipParam( chara.equip.acce_1 ) );
		info.AddValue( GetEquipParam( chara.equip.acce_2 ) );
		return info;
	}
	
	/// <summary>
	/// Loads from Resources with a five-digit padded number. The result is null if the asset is
	/// missing or is not a Texture, because of the as cast.
	/// </summary>
	public static Texture GetEquipTexture( int cn )
	{
		string path = "Graphics/00_card/tex/card_"+cn.ToString("D5");
		return Resources.Load( path ) as Texture;
	}
	
	public static List<VersionList> VersionDataList
	{
		get;
		set;
	}
	
	public static VersionHeaderList VersionHeaderData
	{
		get;
		set;
	}
	
	public static ResponseData ResData
	{
		get;
		set;
	}
	
	/// <summary>
	/// The getter reads PlayerPrefs with -1 as the default for "no user yet". The setter saves
	/// immediately, so the id persists even if the app is closed straight afterwards.
	/// </summary>
	public static int UserID
	{
		get
		{
			return PlayerPrefs.GetInt( "USERID", -1 );
		}
		
		set
		{
			_UserID = value;
			PlayerPrefs.SetInt( "USERID", _UserID );
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Until a value is set, each read recomputes the default, an MD5 hash string of the device's
	/// unique identifier, without storing it.
	/// </summary>
	public static string GUID
	{
		get{return PlayerPrefs.GetString( "GUID", Util.ToMD5HashString(SystemInfo.deviceUniqueIdentifier) );}
		set
		{
			PlayerPrefs.SetString( "GUID", value );
			PlayerPrefs.Save();
		}
	}
	
	public static int NOAHID
	{
		get{return _NoahID;}
		
		set
		{
			_NoahID = value;
		}
	}
	
	public static string DeviceType
	{
		get{return _DeviceType;}
		
		set
		{
			_DeviceType = SystemInfo.deviceModel;
		}
	}
	
	public static OptionInfo Option
	{
		get;
		set;
	}
	
	/// <summary>
	/// Each flag is stored as an int, 1 for true and 0 for false, and defaults to 1, so every
	/// option starts enabled. Reads and writes go straight to PlayerPrefs, so a new OptionInfo
	/// instance sees the values saved earlier.
	/// </summary>
	public class OptionInfo
	{
		public bool DispGrid
		{
			get{ return (PlayerPrefs.GetInt("DISPGRID", 1) > 0); }
			set{ PlayerPrefs.SetInt("DISPGRID", value==true?1:0); }
		}
		public bool LocalPush
		{
			get{ return (PlayerPrefs.GetInt("LOCALPUSH", 1) > 0); }
			set{ PlayerPrefs.SetInt("LOCALPUSH", value==true?1:0); }
		}
		public bool ServerPush
		{
			get{ return (PlayerPrefs.GetInt("SERVERPUSH", 1)	> 0); }
			set{ PlayerPrefs.SetInt("SERVERPUSH", value==true?1:0); }
		}
		public int FlickTime
		{
			get{ return (PlayerPrefs.GetInt("FLICKTIME", 1)); }
			set{ PlayerPrefs.SetInt("FLICKTIME", value); }
		}

	}
	
	/// <summary>
	/// Currency totals are derived values. UpdateInfo zeroes them and re-sums them from each
	/// inventory reply, so a value assigned directly is overwritten by the next reply that carries
	/// items.
	/// </summary>
	public class UserCommon
	{	
		//====================================================//
		// プレイヤーの所持数				 				  //
		//====================================================//
		public int Money { get; set; }				// 所持ゴールド
		public int GameMoney { get; set; }			// 所持アルケミーポイント
		public int GoldWhale { get; set; }			// ゴールデンウェール
		public int SilverWhale { get; set; }		// シルバーウェール
		public int EventCoin { get; set; }			// 魔人討伐トークン
		public int DragonCoin { get; set; }			// 竜の塔トークン	
		public int Ticket { get; set; }				// お店のチケット		
		public int ItemSlot { get; set; }			// アイテム保有数		
			
		public Master.UserRankInfo Rank { get; set; }		// ユーザーランクデータ
		
		/// <summary>
		/// Persisted in PlayerPrefs with a default of 1, so every UserCommon instance shares the
		/// same stored value.
		/// </summary>
		public int LastCountry
		{
			get{ return( PlayerPrefs.GetInt( "LAST_COUNTRY", 1 ) ); }
			set{ PlayerPrefs.SetInt( "LAST_COUNTRY", value ); }
		}
	}
	
	public static int MainParty
	{
		get{return Party.main_no;}
		set{PlayerPrefs.SetInt( "MAIN_PARTY", value );PlayerPrefs.Save();}
	}
	
	/// <summary>
	/// Looks up each party member in CharaList and silently skips members the player does not own.
	/// It returns an empty list when the party number is unknown.
	/// </summary>
	public static List<CharaInfo> GetPartyCharaList( int partyNo )
	{
		List<CharaInfo> result = new List<CharaInfo>();
		PartyInfo party = Party.Find( partyNo );
		if( party == null )
		{
			return result;
		}
		foreach( var chara in party.chara )
		{
			var player = CharaList.Find( chara.cn );
			if( player == null )
			{
				continue;
			}
			result.Add( player );
		}
		return result;
	}
	
	/// <summary>
	/// Fixed value; no runtime platform detection happens here.
	/// </summary>
	public static EPlatform PlatformType
	{
		get
		{
			return EPlatform.eANDROID;
		}
	}
	
	public static int QuestID
	{
		get;
		set;
	}
	
	public static int ScenarioNo
	{
		get;
		set;
	}
	
	public static int ScenarioIndex
	{
		get;
		set;
	}
	
	public static string NextSceneName
	{
		get;
		set;
	}
	
	/// <summary>
	/// Takes the equipment numbers directly from the slot list, unlike GetCost(CharaEquipInfo),
	/// which goes through inventory ids.
	/// </summary>
	public static int GetAssistCost( EquipInfoList equip )
	{
		int cost = 0;
		
		cost += MasterData.Equip.GetCost( equip.wpn_m.cn );
		cost += MasterData.Equip.GetCost( equip.wpn_s.cn );
		cost += MasterData.Equip.GetCost( equip.head.cn );
		cost += MasterData.Equip.GetCost( equip.body.cn );
		cost += MasterData.Equip.GetCost( equip.acce1.cn );
		cost += MasterData.Equip.GetCost( equip.acce2.cn );
		
		return cost;
	}
	
	/// <summary>
	/// Returns 0 for an id not in the inventory, so empty slots add nothing to
	/// GetCost(CharaEquipInfo).
	/// </summary>
	public static int GetCost( long equipID )
	{
		InventoryEquipInfo equip = null;
		equip = Inventory.GetEquip( equipID );
		if( equip == null )
		{
			return 0;
		}
		return MasterData.Equip.GetCost( equip.cn );
	}
	
	public static int GetCost( CharaEquipInfo info )
	{
		int cost = 0;
		cost += GetCost( info.acce_1 );
		cost += GetCost( info.acce_2 );
		cost += GetCost( info.body );
		cost += GetCost( info.head );
		cost += GetCost( info.wpn_m );
		cost += GetCost( info.wpn_s );
		return cost;
	}
	
	/// <summary>
	/// Requires Server and Server.time to be set. GetServerNow guards this, but direct callers do
	/// not.
	/// </summary>
	public static DateTime GetServerDatetime()
	{
		return DateTime.Parse( Server.time );
	}
	
	/// <summary>
	/// Linear scan by number. A null array returns false, and duplicates do not matter because the
	/// scan stops at the first match.
	/// </summary>
	public static bool ContainsCatalogNo< T >( T[] catalogList, int cn ) 
		where T: CatalogNo
	{
		if( catalogList == null )
		{
			return false;
		}
		
		for( int i = 0; i < catalogList.Length; ++i )
		{
			if( cn == catalogList[i].cn )
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Warns when ten or fewer free slots remain. For example, with limit 100 and count 90, 100
	/// &lt;= 100 shows the yes/no popup. Otherwise the callback is invoked at once with ePROGRESS,
	/// so callers get one continuation path either way.
	/// </summary>
	public static void CheckCreatePresentLimitPopup( PopupManager.Result resultDelegate = null )
	{
		if( Present.limit <= Present.count + 10 )
		{
			PopupManager.CreateYesNo( "プレゼントＢＯＸの空きが\r\n少なくなっています。\r\nＢＯＸ内の古いプレゼントが消える\r\n可能性がありますが続けますか？", resultDelegate );
		}
		else
		{
			if( resultDelegate != null )
			{
				resultDelegate( EAction.ePROGRESS );
			}
		}
	}
	
	/// <summary>
	/// Clamps the time to the clip's range. For example, with a 2-second clip, 5 becomes 2 and -1
	/// becomes 0. The extra GetClip check makes sure the default clip is registered under its name
	/// before it is indexed.
	/// </summary>
	public static void SetCurrentAnimationTime( Animation animation, float time )
	{
		if( animation == null || animation.clip == null || animation.GetClip( animation.clip.name ) == null )
		{
			return;
		}
		
		animation[ animation.clip.name ].time = Mathf.Max( 0.0f, Mathf.Min( animation.clip.length, time ) );
	}
	
	/// <summary>
	/// Measures the time back from the end. For example, with a 2-second clip, 0.5 seeks to 1.5,
	/// and a value longer than the clip clamps to 0.
	/// </summary>
	public static void SetCurrentAnimationTimeLast( Animation animation, float time )
	{
		if( animation == null || animation.clip == null )
		{
			return;
		}
		
		SetCurrentAnimationTime( animation, animation.clip.length - time );
	}
	
	public static void SkipCurrentAnimation( Animation animation )
	{
		if( animation == null || animation.clip == null )
		{
			return;
		}
		SetCurrentAnimationTime( animation, animation.clip.length );
	}
	
	/// <summary>
	/// True only when at least one received item exists in master data and is marked visible. Items
	/// missing from master data are ignored.
	/// </summary>
	public static bool AnyVissibleItem( ResponseGet get )
	{
		if( get == null )
		{
			return false;
		}
		
		if( get.item != null )
		{
			if( get.item.Select( x => MasterData.Item.Find( x.cn ) ).Any( x => x != null && x.visible > 0 ) )
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Adds the count held under the item's alias number, so two numbers can count as one stock.
	/// The item is expected to exist in master data, because its record is dereferenced.
	/// </summary>
	public static int GetInventoryItemNum( int item )
	{
		int count = Inventory.GetItemCount( item );
		var findItem = MasterData.Item.Find( item );
		if( 0 < findItem.alias_cn )
		{
			count += Inventory.GetItemCount( findItem.alias_cn );
		}
		return count;
	}
	
	/// <summary>
	/// A "unity:" prefix marks an internal command: the six prefix characters are removed and the
	/// rest is dispatched by LoadURLMessage, returning null. Any other URL opens the in-game web
	/// popup, and the popup object is returned.
	/// </summary>
	public static GameObject OpenURL( string url )
	{
		if( url == null )
		{
			return null;
		}
		if( url.StartsWith("unity:") )
		{
			LoadURLMessage( url.Substring(6) );
		}
		else
		{
			GameObject obj = GameObject.Instantiate( Resources.Load("UI/Common/PopupWeb") ) as GameObject;
			Webview webView = obj.GetComponent<Webview>();
			webView.m_Url = url;
			return obj;
		}
		return null;
	}
	
	/// <summary>
	/// Hands the URL to the Android system through a VIEW intent started from the current Unity
	/// activity, so it opens outside the game. The method only works on Android.
	/// </summary>
	public static void LoadURL( string url )
	{
		AndroidJavaClass		_unityClass		= new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
		AndroidJavaObject		_currentActivity = _unityClass.GetStatic<AndroidJavaObject>( "currentActivity" );
		AndroidJavaClass		_uriClass		= new AndroidJavaClass( "android.net.Uri" );
		AndroidJavaObject		_uriObject		= _uriClass.CallStatic<AndroidJavaObject>( "parse", url );
		AndroidJavaObject		_intentObject	= new AndroidJavaObject( "android.content.Intent" );
		_intentObject.Call<AndroidJavaObject>( "setAction", "android.intent.action.VIEW" );
		_intentObject.Call<AndroidJavaObject>( "setData", _uriObject );
		_currentActivity.Call( "startActivity", _intentObject );
		_intentObject.Dispose();
		_uriObject.Dispose();
		_currentActivity.Dispose();
	}
	
	/// <summary>
	/// Splits at the first '?' only, so a parameter string keeps any later '?' characters. For
	/// example, "SceneMove?scene=Shop" gives protocol "SceneMove" and parameter "scene=Shop".
	/// Unknown protocols, and known ones without a parameter, do nothing.
	/// </summary>
	public static void LoadURLMessage( string message )
	{
		Debug.Log( message );
		string protocol = null;
		string param = null;
		string [] msg = message.Split( new char[] { '?' }, 2 );
		if(	msg != null && 1 <= msg.Length )
			protocol	= msg[0];
		if( msg != null && 2 <= msg.Length )
			param		= msg[1];
		if( protocol == null )
			return;
		Debug.Log( protocol );
		switch( protocol )
		{
		case "SceneMove":
			if( param != null )
			{
				Debug.Log( param );
				SceneMove( param );
			}
			break;
		case "Browser":
			if( param != null )
			{
				Debug.Log( param );
				LoadURL( param );
			}
			break;
		}
	}
	
	/// <summary>
	/// The parameters are split into a dictionary by Util.SplitMulti, using "&amp;" between pairs
	/// and "=" inside them, and the "scene" key selects the destination. Most destinations use an
	/// in-place LauncherManager transition when one is present and fall back to a SceneChanger
	/// request otherwise. Numeric values go through int.Parse, which throws on non-numeric text.
	/// </summary>
	public static void SceneMove( string paramString )
	{
		if( paramString == null )
			return;
		var launcher = GameObject.FindObjectOfType<LauncherManager>();
		Dictionary< string, string > p = Util.SplitMulti( paramString, "&", "=" );
		if( p.ContainsKey( "scene" ) == false )
			return;
		switch( p["scene"] )
		{
		case "Shop":
			// Unknown or missing "display" values keep the top page. A missing gacha or tab number
			// stays 0.
			ShopManager.EInitDispKind initDisp = ShopManager.EInitDispKind.eTOP;
			int gachaId = 0;
			int tabId = 0;
			if (p.ContainsKey("display")) {
				if (p["display"] == "shop") {
					initDisp = ShopManager.EInitDispKind.eSHOP;
				} else if (p["display"] == "gacha") {
					initDisp = ShopManager.EInitDispKind.eGACHA;
				}
			}
			if (p.ContainsKey("gacha_cn")) {
				gachaId = int.Parse(p["gacha_cn"]);
			}
			if (p.ContainsKey("shop_tab")) {
				tabId = int.Parse(p["shop_tab"]);
			}
			// もしガチャが終わっているガチャ指定なら終了Popupを表示
			if (initDisp == ShopManager.EInitDispKind.eGACHA && CheckGachaEnable(gachaId) == false) {
				PopupManager.Create("選択したガチャは既に終了しています。");
				return;
			} else {
				// The initial display, gacha and tab are stored in ShopManager's static fields
				// before the transition is issued.
				ShopManager.s_eInitDisp = initDisp;
				ShopManager.s_iInitGachaCn = gachaId;
				ShopManager.s_iInitShopTab = tabId;
				if( launcher != null )
				{
					launcher.GotoShop();
				}
				else
				{
					SceneChanger.Request( ESceneID.eSHOP,false );
				}
			}
			break;
		case "Mix":
			if( launcher != null )
			{
				launcher.OnPressEquipMix();
			}
			else
			{
				SceneChanger.Request( ESceneID.eEQUIPMIX, false );
			}
			break;
		case "Evol":
			if( launcher != null )
			{
				launcher.OnPressEquipEvol();
			}
			else
			{
				SceneChanger.Request( ESceneID.eEQUIPEVOL , false );
			}
			break;
		case "Creator":
			if( launcher != null )
			{
				launcher.GotoCreator();
			}
			else
			{
				SceneChanger.Request( ESceneID.eEQUIPCREATOR , false );
			}
			break;
		// Goes through CheckEnableArea, so an ended event or a locked area shows a popup and stops
		// here before any navigation.
		case "FieldMap":
			if( p.ContainsKey( "area_cn" ) == false )
				return;
			int areaCn = int.Parse(p["area_cn"]);
			if( CheckEnableArea( areaCn ) == false )
			{
				return;
			}
			ChangeFieldMap( areaCn );
			break;
		case "World":
			if( launcher != null )
			{
				launcher.GotoWorldMap();
			}
			else
			{
				SceneChanger.Request( ESceneID.eWORLDMAP, false );
			}
			break;
		case "Whale":
			if( launcher != null )
			{
				launcher.GotoWhale();
			}
			else
			{
				SceneChanger.Request( ESceneID.eWHALE, false );
			}
			break;
		case "Ranking":
			if( p.ContainsKey( "id" ) == false )
				return;
			
			// The same id is parsed twice, once for the check and once for the initial view id.
			var isEnableRanking = MasterData.Ranking.IsEnableView( int.Parse(p["id"]) );
			if( isEnableRanking == false )
			{
				PopupManager.Create( "選択したランキングは既に終了しています。" );
				return;
			}
			
			
			RankingManager.s_iInitViewID = int.Parse(p["id"]);
			if( launcher != null )
			{
				launcher.GotoRanking();
			}
			else
			{
				SceneChanger.Request( ESceneID.eRANKING, false );
			}
			break;
		}
	}
	
	/// <summary>
	/// A number missing from master data gives null, which the overload below treats as disabled.
	/// </summary>
	public static bool CheckGachaEnable( int cn )
	{
		return CheckGachaEnable( MasterData.Gacha.Find( cn ) );
	}
	
	/// <summary>
	/// The gacha must first pass its unlock condition. Event-kind gachas are then allowed only if
	/// listed as enabled at the current server time, which means they are disabled whenever no
	/// event data is loaded. All other kinds are allowed unless listed as disabled.
	/// </summary>
	public static bool CheckGachaEnable( Master.GachaInfo gacha )
	{
		if( gacha == null || UnlockManager.IsUnlock( gacha.unlock_cn ) == false )
		{
			return false;
		}
		
		switch( (EGachaKind)gacha.type )
		{
			case EGachaKind.eEVENT:
			case EGachaKind.ePREMIAM_EVENT:
			
				var enableGachaList = new List<int>();
				if( EventData != null )
				{
					enableGachaList = EventData.GetEnableEventGacha( GetServerNow() );
				}
				if( enableGachaList.Contains( gacha.cn ) == false )
				{
					return false;
				}
				break;
			default:
				var disableGachaList = new List<int>();
				if( EventData != null )
				{
					disableGachaList = EventData.GetDisableEventGacha( GetServerNow() );
				}
				if( disableGachaList.Contains( gacha.cn ) == true )
				{
					return false;
				}
				break;
		}
		
		return true;
	}
	
	/// <summary>
	/// The coroutine runs on the controller's own MonoBehaviour, so it stops if that object is
	/// disabled or destroyed, and the action is then never called.
	/// </summary>
	public static void StartCheckAnimationEnd( AnimationController animCtrl, System.Action action = null )
	{
		animCtrl.StartCoroutine( CheckAnimationEnd( animCtrl.animation, action ) );
	}
	
	public static IEnumerator CheckAnimationEnd( AnimationController animCtrl, System.Action action = null )
	{
		return CheckAnimationEnd( animCtrl.animation, action );
	}
	
	/// <summary>
	/// Checks once per frame while the animation is playing and calls the action on the first frame
	/// it is not. If the animation is already stopped, the action runs at the first step.
	/// </summary>
	public static IEnumerator CheckAnimationEnd( Animation animation, System.Action action = null )
	{
		while( animation.isPlaying == true )
		{
			yield return 1;
		}
		
		if( action != null )
		{
			action();
		}
	}
	
	public static int GetEquipModelId( long equipId )
	{
		return GetEquipModelId( Inventory.GetEquip( equipId ) );
	}
	
	/// <summary>
	/// Equipment with a modifier uses the modifier's model id offset by 10000000, so model id 25
	/// gives 10000025. Otherwise it uses the master's family number when positive and falls back to
	/// the equipment's own number, so family 0 with number 1203 gives 1203.
	/// </summary>
	public static int GetEquipModelId( InventoryEquipInfo inventory )
	{
		if( inventory == null )
		{
			return 0;
		}
		
		if( inventory.modifier > 0 )
		{
			var modifier = inventory.GetModifierInfo();
			return modifier.model_id + 10000000;
		}
		
		var master = MasterData.Equip.Find( inventory.cn );
		if( master == null )
		{
			return 0;
		}
		
		return master.family_cn > 0 ? master.family_cn : master.cn;
	}
	
	/// <summary>
	/// Same rules as the inventory overload. A non-positive number returns 0, and a modifier
	/// missing from master data falls through to the family or number rule.
	/// </summary>
	public static int GetEquipModelId( EquipItemInfo equip )
	{
		if( equip == null )
		{
			return 0;
		}
		
		if( equip.cn <= 0 )
		{
			return 0;
		}
		
		if( equip.modifier > 0 )
		{
			var mod = MasterData.Modifier.Find( equip.modifier );
			if( mod != null )
			{
				return mod.model_id + 10000000;
			}
		}
		
		var master = MasterData.Equip.Find( equip.cn );
		return master.family_cn > 0 ? master.family_cn : master.cn;
	}
	
	/// <summary>
	/// Uses the family-or-own-number rule without the modifier offset, so icons are shared across a
	/// family.
	/// </summary>
	public static int GetEquipIconId( InventoryEquipInfo inventory )
	{
		if( inventory == null )
		{
			return 0;
		}
		
		var master = MasterData.Equip.Find( inventory.cn );
		return master.family_cn > 0 ? master.family_cn : master.cn;
	}
	public static int GetEquipIconId( int equipCN )
	{
		var master = MasterData.Equip.Find( equipCN );
		return master.family_cn > 0 ? master.family_cn : master.cn;
	}
	
	/// <summary>
	/// Merges the latest server reply in ResData into the static caches. Most sections are replaced
	/// only when the reply carries them, so a partial reply leaves the other caches untouched. It
	/// always ends by refreshing the displayed user parameters.
	/// </summary>
	public static void UpdateInfo()
	{
		if( ResData.mission != null )
		{
			m_sMission = ResData.mission;
		}
		
		if( ResData.boost != null )
		{
			m_sBoost = ResData.boost;
		}
		
		// アイテム所持数
		if( ResData.inventory !=null && ResData.inventory.item != null )
		{
			// Totals are rebuilt from scratch only when the reply carries an item list. Each
			// currency sums its own item count plus the counts of alias items. For example, 500
			// held directly plus 20 under an alias gives 520.
			Common.Money = 0;
			Common.DragonCoin = 0;
			Common.GoldWhale = 0;
			Common.SilverWhale = 0;
			Common.GameMoney = 0;
			Common.Ticket = 0;
			Common.EventCoin = 0;
			foreach( var item in ResData.inventory.item )
			{
				if( item.cn == (int)EItem.eMONEY )
				{
					Common.Money += item.count;
				}
				else if( item.cn == (int)EItem.eGOLG )
				{
					Common.DragonCoin += item.count;
				}
				else if( item.cn == (int)EItem.eWHALE_GOLD )
				{
					Common.GoldWhale += item.count;
				}
				else if( item.cn == (int)EItem.eWHALE_SILVER )
				{
					Common.SilverWhale += item.count;
				}
				else if( item.cn == (int)EItem.eALCHEMY_POINT )
				{
					Common.GameMoney += item.count;
				}
				else if( item.cn == (int)EItem.eP_TICKET )
				{
					Common.Ticket += item.count;
				}
				else if( item.cn == (int)EItem.eMAJIN_COIN )
				{
					Common.EventCoin += item.count;
				}
			}
			// Walks master data for items with a positive alias and adds the count held under the
			// alias number to the matching currency total.
			foreach( var item in MasterData.Item.list )
			{
				if( item.alias_cn <= 0 )
				{
					continue;
				}
				if( item.cn == (int)EItem.eMONEY )
				{
					Common.Money += ResData.inventory.GetItemCount( item.alias_cn );
				}
				else if( item.cn == (int)EItem.eGOLG )
				{
					Common.DragonCoin += ResData.inventory.GetItemCount( item.alias_cn );
				}
				else if( item.cn == (int)EItem.eWHALE_GOLD )
				{
					Common.GoldWhale += ResData.inventory.GetItemCount( item.alias_cn );
				}
				else if( item.cn == (int)EItem.eWHALE_SILVER )
				{
					Common.SilverWhale += ResData.inventory.GetItemCount( item.alias_cn );
				}
				else if( item.cn == (int)EItem.eALCHEMY_POINT )
				{
					Common.GameMoney += ResData.inventory.GetItemCount( item.alias_cn );
				}
				else if( item.cn == (int)EItem.eP_TICKET )
				{
					Common.Ticket += ResData.inventory.GetItemCount( item.alias_cn );
				}
				else if( item.cn == (int)EItem.eMAJIN_COIN )
				{
					Common.EventCoin += ResData.inventory.GetItemCount( item.alias_cn );
				}
			}
		}
		if( ResData.inventory != null )
		{
			// On the first reply the whole inventory object is taken. Later replies overwrite only
			// the non-null lists, and overwrite the equipment limit only when it is positive, so a
			// reply without equipment keeps the cached list.
			if( Inventory == null )
			{
				Inventory = ResData.inventory;
			}
			else
			{
				if( ResData.inventory.item != null )
				{
					Inventory.item = ResData.inventory.item;
				}
				if( ResData.inventory.material != null )
				{
					Inventory.material = ResData.inventory.material;
				}
				if( ResData.inventory.modifier != null )
				{
					Inventory.modifier = ResData.inventory.modifier;
				}
				if( ResData.inventory.equip != null )
				{
					Inventory.equip = ResData.inventory.equip;
				}
				if( ResData.inventory.equip_stamp != null )
				{
					Inventory.equip_stamp = ResData.inventory.equip_stamp;
				}
				
				if( 0 < ResData.inventory.equip_limit )
				{
					Inventory.equip_limit = ResData.inventory.equip_limit;
				}
			}
		}
		
		// キャラステータスを更新
		if( ResData.chara != null )
		{
			CharaList = ResData.chara;
		}
		
		// パーティ情報を更新
		if( ResData.party != null )
		{
			Party = ResData.party;
		}
		
		// フレンド情報
		if( ResData.friend != null )
		{
			Friend = ResData.friend;
		}
		
		// 祝福情報
		if( ResData.benediction != null )
		{
			Benediction = ResData.benediction;
		}
		
		// プレゼントリスト
		if( ResData.present != null )
		{
			Present = ResData.present;
		}
		
		// サーバー情報を更新
		if( ResData.server != null )
		{
			// The first server block is taken whole. Later blocks update type and time only when
			// present, while mode is always copied. Each received time refreshes the anchor that
			// GetServerNow extrapolates from.
			if( Server == null )
			{
				Server = ResData.server;
				m_sLastRecvDate = System.DateTime.Now;
			}
			else
			{
				if( ResData.server.type != null )
				{
					Server.type = ResData.server.type;
				}
				if( ResData.server.time != null )
				{
					Server.time = ResData.server.time;
					m_sLastRecvDate = System.DateTime.Now;
				}
				Server.mode = ResData.server.mode;
			}
		}
		
		// ユーザー情報を更新
		if( ResData.user != null )
		{
			User = ResData.user;
			// 引き継ぎ以外のサーバからのみ
			if( ResData.user.status.account == 0 )
			{
				// Only when account status is 0. The rank record is looked up from master data by
				// the user's rank.
				Common.Rank = MasterData.User.FindRank( User.status.rank );
				
				// AP notifications are on by default, through a PlayerPrefs int keyed by the enum
				// name with default 1. While AP is below its maximum, a local notification is
				// scheduled for the parsed full-recovery time. Otherwise any pending one is
				// cleared.
				bool enableApRecovery = 0 < PlayerPrefs.GetInt( ENotificationType.eNOTIFICATION_AP.ToString(), 1 );
				if( enableApRecovery == true && User.status.ap.now < ResData.user.status.ap.max )
				{
					System.DateTime resumeDate = System.DateTime.Parse( User.status.ap.recv_max );
					Notifications.RegistLocal( resumeDate, "REPAIR", "ＡＰが満タンになったよ！", "冒険に出かけよう！", "push1000.wav" );
				}
				else
				{
					Notifications.ClearNotification( "REPAIR" );
				}
			}
		}
		
		//servershop history
		if( ResData.shop_history != null )
		{
			ShopHistory = ResData.shop_history;
		}
		
		// アイテム情報の表示アップデート
		UserParamUI.Modify();
	}
	
	/// <summary>
	/// Delegates to DateTime.DaysInMonth, so leap years are handled.
	/// </summary>
	public static int DaysInMonth( DateTime dt )
	{
		return DateTime.DaysInMonth( dt.Year, dt.Month );
	}
	
	/// <summary>
	/// Subtracts Day - 1 days and keeps the time of day, so the 15th at 10:30 becomes the 1st at
	/// 10:30. EndOfMonth, by contrast, returns midnight of the last day.
	/// </summary>
	public static DateTime BeginOfMonth( DateTime dt )
	{
		return dt.AddDays( ( dt.Day - 1 ) * -1 );
	}
	
	public static DateTime EndOfMonth( DateTime dt )
	{
		return new DateTime( dt.Year, dt.Month, DaysInMonth( dt ) );
	}
	
	public static string GetItemUnit( int itemCn )
	{
		return "個";
	}
	
	/// <summary>
	/// Unknown rarities give 0 stars instead of failing.
	/// </summary>
	public static int GetRarityStarNum( int rarity )
	{
		Master.RarityInfo info = MasterData.Rarity.Find( rarity );
		return info != null ? info.star : 0 ;
	}
	
	public static int GetRarityPlusNum( int rarity )
	{
		Master.RarityInfo info = MasterData.Rarity.Find( rarity );
		return info != null ? info.plus : 0 ;
	}
	
	/// <summary>
	/// The id is padded to six digits: the first two are a type and the rest a number. For example,
	/// 20015 gives "020015", type 2 and number 15. An id over 999999 yields more digits, so 1234567
	/// gives type 12 and number 34567. Type 2 or above shows the material sprite and hides the item
	/// one, while types 0 and 1 do the reverse.
	/// </summary>
	public static void SetCommonIcon( UISprite item, UISprite material, int id )
	{
		if( id <= 0 )
		{
			id = 10407;
		}
		string key = id.ToString( "D6" );
		
		int type = int.Parse( key.Substring( 0, 2 ) );
		int cn = int.Parse( key.Substring( 2 ) );
		
		if( 1 < type )
		{
			material.spriteName = GameStateManager.GetMaterialIconSpriteName( cn );
			material.gameObject.SetActive( true );
			
			if( null != item )
			{
				item.gameObject.SetActive( false );
			}
		}
		else
		{
			var itemMaster = MasterData.Item.Find( cn );
			
			if( itemMaster != null )
			{
				// Items found in master data use their icon number rule. Unknown numbers build the
				// sprite name directly.
				item.spriteName = GameStateManager.GetItemIconSpriteName( itemMaster );
			}
			else
			{
				item.spriteName = GameStateManager.GetItemIconSpriteName( cn );
			}
			
			item.gameObject.SetActive( true );
			
			if( null != material )
			{
				material.gameObject.SetActive( false );
			}
		}
	}
	
	/// <summary>
	/// Uses the same six-digit split as SetCommonIcon, but dispatches by exact type. Type 1 and any
	/// unlisted type build an item path, 2 a material path and 3 a plan path. For example, 30012
	/// gives type 3 and number 12.
	/// </summary>
	public static string GetCommonIconTexturePath( int id, bool large = false )
	{
		if( id <= 0 )
		{
			id = 10407;
		}
		string result = string.Empty;
		string key = id.ToString( "D6" );
		
		int type = int.Parse( key.Substring( 0, 2 ) );
		int cn = int.Parse( key.Substring( 2 ) );
		
		switch( type )
		{
		case 1 :	// item
		default :
			var item = MasterData.Item.Find( cn );
			if( item != null )
			{
				result = GameStateManager.GetItemIconTexturePath( item, large );
			}
			else
			{
				result = GameStateManager.GetItemIconTexturePath( cn, large );
			}
			break;
		case 2 :	// material
			result = GameStateManager.GetMaterialIconTexturePath( cn );
			break;
		case 3 :	// plan
			result = GameStateManager.GetPlanIconTexturePath( cn );
			break;
		}
		return result;
	}
	
	/// <summary>
	/// 未受取のプレゼント一覧を取得する
	/// </summary>
	/// <returns>装備の一覧</returns>
	public static List<ResponseGet.GetEquipInfo> GetPresentEquipList()
	{
		// Flattens the equipment from every present in the last reply into one list. A reply
		// without presents gives an empty list rather than null.
		var list = new List<ResponseGet.GetEquipInfo>();
			
		if( ResData.get == null || ResData.get.present == null )
		{
			return list;
		}
		
		foreach( var present in ResData.get.present )
		{	
			if( present.equip == null )
			{
				continue;
			}
				
			foreach( var equip in present.equip )
			{
				list.Add( equip );
			}
		}
		
		return list;
	}
	
	/// <summary>
	/// 未受取のプレゼント一覧を取得する
	/// </summary>
	/// <returns>モディファイアの一覧</returns>
	public static List<ResponseGet.GetModifierInfo> GetPresentModifierList()
	{
		// Same flattening as GetPresentEquipList, applied to the modifiers.
		var list = new List<ResponseGet.GetModifierInfo>();
			
		if( ResData.get == null || ResData.get.present == null )
		{
			return list;
		}
		
		foreach( var present in ResData.get.present )
		{	
			if( present.modifier == null )
			{
				continue;
			}
				
			foreach( var modifier in present.modifier )
			{
				list.Add( modifier );
			}
		}
		
		return list;
	}
	
	// キャラと装備CNから武器のタイプを探す
	public static EEquipmentType GetMainWeaponEquipTypeByCn( int charaCn, int itemCn )
	{
		// Number 0 means no weapon is equipped, so the character's default weapon type is used.
		if( itemCn == 0 )
		{
			return GetDefaultWeaponEquipType( charaCn );
		}

		Master.EquipInfo equip = MasterData.Equip.Find( itemCn );
		return GameUtil.EquipTypeToEquipmentType( (EEquipType)equip.type );
	}
	
	// キャラと装備から武器のタイプを探す
	public static EEquipmentType GetMainWeaponEquipType( int charaCn, long itemId )
	{
		// Id 0 means an empty slot. Otherwise the inventory entry is expected to exist, because
		// its number is read directly.
		if( itemId == 0L )
		{
			return GetDefaultWeaponEquipType( charaCn );
		}

		InventoryEquipInfo equip = Inventory.GetEquip( itemId );
		return GetMainWeaponEquipTypeByCn( charaCn, equip.cn );
	}
	
	// キャラから素装備の武器のタイプを探す
	public static EEquipmentType GetDefaultWeaponEquipType( int charaCn )
	{
		// Falls back to eSWORD when the character, its default equipment or that weapon's master
		// record is missing.
		var chara = MasterData.Chara.Find( charaCn );
		if( chara != null && chara.naked != null )
		{
			var naked = MasterData.Equip.Find( (int)chara.naked.wpn_m );
			if( naked != null )
			{
				return GameUtil.EquipTypeToEquipmentType( (EEquipType)naked.type );
			}
		}
		return EEquipmentType.eSWORD;
	}
	
	// キャラから素装備の装備CNを探す
	public static int GetDefaultEquipCn( int charaCn, EEquipmentPart part )
	{
		// Returns 0 when the character has no default equipment or the part is not one of the six
		// listed. The character record itself is expected to exist.
		var chara = MasterData.Chara.Find( charaCn );
		int cn = 0;
		if( chara.naked != null )
		{
			switch( part )
			{
			case EEquipmentPart.eMAIN_WEAPON :
				cn = (int)chara.naked.wpn_m;
				break;
			case EEquipmentPart.eSUB_WEAPON :
				cn = (int)chara.naked.wpn_s;
				break;
			case EEquipmentPart.eHEAD :
				cn = (int)chara.naked.head;
				break;
			case EEquipmentPart.eBODY :
				cn = (int)chara.naked.body;
				break;
			case EEquipmentPart.eACCESSORY_1 :
				cn = (int)chara.naked.acce_1;
				break;
			case EEquipmentPart.eACCESSORY_2 :
				cn = (int)chara.naked.acce_2;
				break;
			}
		}
		return cn;			
	}
	// キャラから素装備のモデルIDを探す
	public static int GetDefaultModelId( int charaCn, EEquipmentPart part )
	{
		// Returns the master's family number as stored, without the fallback to the equipment's
		// own number used by GetEquipModelId.
		var cn = GetDefaultEquipCn( charaCn, part );
		Master.EquipInfo master = MasterData.Equip.Find( cn );
		if( master != null )
		{
			return master.family_cn;
		}
		return 0;
	}

	/// <summary>
	/// A positive id is looked up in the inventory. Otherwise the character's default main weapon
	/// is used. The result is true when any entry in the character's equip list has the same type
	/// as that weapon.
	/// </summary>
	public static bool CheckGoodEquipType( long equipId, int CharaCn )
	{
		Master.EquipInfo weapon = null;
		var chara = MasterData.Chara.Find( CharaCn );

		if( equipId > 0 )
		{
			InventoryEquipInfo thisInventory = Inventory.GetEquip( equipId );
			weapon = MasterData.Equip.Find( thisInventory.cn );
		}
		else
		{
			weapon = MasterData.Equip.Find( (int)chara.naked.wpn_m );
		}

		if( weapon != null )
		{
			return chara.equip.Any( x => x.type == weapon.type );
		}
		return false;
	}

	/// <summary>
	/// Same type match as CheckGoodEquipType, starting from a master number. An unknown number
	/// returns false.
	/// </summary>
	public static bool CheckGoodEquipTypeFromCn( int equipCn, int CharaCn )
	{
		Master.EquipInfo weapon = null;
		var chara = MasterData.Chara.Find( CharaCn );

		weapon = MasterData.Equip.Find( equipCn );
				
		if( weapon != null )
		{
			return chara.equip.Any( x => x.type == weapon.type );
		}
		return false;
	}

	/// <summary>
	/// Must run before the rest of this class is used. It creates the option, common, version and
	/// response containers, gives the user a placeholder name, initialises master data, fills all
	/// six battle slots plus the friend slot, and sets defaults of 10 for HealItem and 30 for the
	/// frame rate.
	/// </summary>
	public static void Init()
	{
		Input.multiTouchEnabled = false;
		NextSceneName = string.Empty;
		Option = new OptionInfo();
		Common = new UserCommon();
		AssetBundleVersionList = new Dictionary<string, VersionData>();
		RawAssetVersionList = new Dictionary<string, VersionData>();
		VersionDataList = new List<VersionList>();
		VersionHeaderData = new VersionHeaderList();
		ResData = new ResponseData();
		QuestID = 0;
		ScenarioNo = 0;
		ScenarioIndex = 0;
		User = new UserInfo();
		User.name = "ルーク";
		MasterData.Init();
		for( int i = 0; i < m_battleCharaParam.Length; ++i )
		{
			m_battleCharaParam[i] = new BattleCharaParam();
		}
		m_battleFriendParam = new BattleCharaParam();
		HealItem = 10;
		TargetFrameRate = 30;
	}
	
	//   noah
	
	public static bool IsEnableNoahOffer()
	{
		// Every condition is combined with &=, so all of them must hold. ResData.server is read
		// without a null check, so a server block must already have been received.
		if( ResData == null ) return false;
		
		bool result = true;
		
		// サーバーメンテナンス中は、DLRequestが飛ばないため、引いておく
		result &= ! (4 == ResData.server.mode);
		
		// noah は、呼ばれる回数が１回しか指定できないので、
		// このタイミングをクリアしたら、サーバーの ID セット、
		// noah の ID 指定は初期起動時に行われていることが前提
		result &= NOAHID > 0;
		
		result &= NoahUnity.Noah.Instance.GetOfferFlag();
		
		// 初期起動時にゲージ情報を取得する処理が走って
		// そこで、ゲージの情報が更新されている
		// そのため、その後で、noah ちゃんを呼ぶことにしておく
		result &= UserID > 0;
		
		return result;
	}
	
	//   url scheme
	
	public static bool IsEnableScheme( string scheme )
	{
		// Strips the fixed scheme prefix and then accepts only strings with at least two
		// "&"-separated parts. For example, "a=1&b=2" passes, while "a=1" is logged and rejected.
		scheme = scheme.Replace( "chaos.atom://?", string.Empty );
		
		string[] param = scheme.Split( new string[] { "&" }, System.StringSplitOptions.None );
		if( 2 > param.Length )
		{
			Debug.Log( "ATOMのスキームが不正 -> " + scheme );
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Collects the entries from both version tables whose timing matches, bundle entries first and
	/// raw asset entries after, in dictionary enumeration order.
	/// </summary>
	public static VersionData[] GetAssetVersionList( EAssetDownloadTiming timing )
	{
		List<VersionData> versionList = new List<VersionData>( AssetBundleVersionList.Values );
		List<VersionData> result = new List<VersionData>();
		int Timing = (int)timing;
		for( int i = 0 ; i < versionList.Count ; i++ )
		{
			if( Timing == versionList[i].timing )
			{
				result.Add( versionList[i] );
			}
		}
		
		versionList = new List<VersionData>( RawAssetVersionList.Values );
		for( int i = 0 ; i < versionList.Count ; i++ )
		{
			if( Timing == versionList[i].timing )
			{
				result.Add( versionList[i] );
			}
		}
		
		return result.ToArray();
	}
	
	// HealItem
	static public int HealItem { get ; set ; }
	
	// Tutorial
	static public bool IsTutorial { get ; set ; }
	
	// TargetFrameRate
	static public int TargetFrameRate { get ; set ; }
	/// <summary>
	/// Matching is case-insensitive because the name is uppercased first. Menu-style scenes get 20
	/// and every other scene gets 30. The value only takes effect once SetTargetFrameRate is
	/// called.
	/// </summary>
	public static void SetNextTargetFrameRate( string sceneName )
	{
		sceneName = sceneName.ToUpper();
		switch( sceneName )
		{
		case "EQUIP":
		case "EQUIPCHARASELECT":
		case "EQUIPCREATOR":
		case "EQUIPEVOL":
		case "EQUIPLIST":
		case "EQUIPMIX":
		case "EQUIPROOT":
		case "EQUIPSELL":
		case "HOME":
		case "HOMEBASE":
		case "LOGIN":
		case "LOGO":
		case "MATERIALLIST":
		case "MATERIALSELL":
		case "MODIFIERLIST":
		case "MODIFIERSALE":
		case "PARTYSELECT":
		case "SERVERSELECT":
		case "SHOP":
		case "TITLE":
		case "WHALE":
		case "MENULIST":
		case "FRIEND":
		case "PRESENT":
		case "LOGINBONUS":
		case "PARTYEDIT":
			TargetFrameRate = 20;
			break;
		default:
			TargetFrameRate = 30;
			break;
		}
	}
	/// <summary>
	/// Applies the rate chosen by SetNextTargetFrameRate, or Init's default of 30, to Unity.
	/// </summary>
	public static void SetTargetFrameRate()
	{
		Application.targetFrameRate = TargetFrameRate;
	}
	
	static public bool IsBattleGiveup
	{
		get ; 
		set ; 
	}
	
	// IsTitleMovieScene
	static bool isTitleMovieScene;
	static public bool IsTitleMovieScene
	{
		get { return isTitleMovieScene; }
		set { isTitleMovieScene = value; }
	}
	
	/// <summary>
	/// Gets the equip detail text.
	/// </summary>
	/// <returns>The equip detail text.</returns>
	/// <param name="info">Info.</param>
	public static string GetEquipDetailText( Master.EquipInfo info )
	{
		// An empty or null detail falls back to the detail of the family's master record, and to
		// an empty string when that record is missing.
		string detail = info.detail;
		if( string.IsNullOrEmpty( detail ) == true)
		{
			var master = MasterData.Equip.Find( info.family_cn );
			if( master != null )
			{
				detail = master.detail;
			}
			else
			{
				detail = string.Empty;
			}
		}
		return detail;
	}
}
