/*
 * Holds one static instance of each Master table class, reachable from anywhere. Every property
 * stays null until Init creates a fresh instance of each table. Nothing here fills the tables, and
 * IsLoad is a plain flag that changes only through its setter. GetEquipParam and GetNextQuest wrap
 * common lookups on the Equip and Quest tables.
 */
using UnityEngine;

public static class MasterData
{
	/// <summary>
	/// Starts false and changes only when a caller sets IsLoad.
	/// </summary>
	private static bool m_bLoad = false;
	public static bool IsLoad
	{
		get
		{
			return MasterData.m_bLoad;
		}
		set
		{
			MasterData.m_bLoad = value;
		}
	}

	//アイテムマスーデータ管理クラス
	public static Master.MasterItem	Item {get; set;}
	//キャラクターマスターデータ管理クラス
	public static Master.MasterChara	Chara {get; set;}
	//装備マスターデータ管理クラス
	public static Master.MasterEquip Equip { get; set; }
	//エネミーマスターデータ管理クラス
	public static Master.MasterEnemy Enemy { get; set; }
	// 属性・特効マスター管理クラス
	public static Master.MasterElement Element { get; set; }
	// クエスト管理クラス
	public static Master.MasterQuest Quest { get; set; }
	// クエスト用世界マスター
	public static Master.MasterWorld World { get; set; }
	// ショップマスター
	public static Master.MasterShop	Shop {get; set;}
	// ガチャマスター
	public static Master.MasterGacha Gacha {get; set;}
	// ユーザー情報のマスター
	public static Master.MasterUser	User {get; set;}
	// 素材用マスター
	public static Master.MasterMaterial	Material {get; set;}
	// 各種補正言葉用マスター
	public static Master.MasterModifier	Modifier {get; set;}
	// 属性関連マスター
	public static Master.MasterAttribute Attribute { get; set; }
	// 気象マスター
	public static Master.MasterWeather Weather { get; set; }
	// 時間帯マスター
	public static Master.MasterTimezone	Timezone {get; set;}
	// ドロップグレードマスター(宝箱の色評価用)
	public static Master.MasterDropGrade Dropgrade { get; set; }
	// 地形マスター
	public static Master.MasterLandform Landform { get; set; }
	// 解放関連マスター
	public static Master.MasterUnlock Unlock { get; set; }
	// アビリティマスター
	public static Master.MasterAbility Ability { get; set; }
	// スキルマスター
	public static Master.MasterSkill Skill { get; set; }
	// 加護(祝福)マスター
	public static Master.MasterBenediction Benediction { get; set; }
	// 商品展開用マスター
	public static Master.MasterVend Vend { get; set; }
	// 商品価格用マスター
	public static Master.MasterPrice Price { get; set; }
	// レシピマスター
	public static Master.MasterRecipe Recipe { get; set; }
	// レアリティ(レア度)マスター
	public static Master.MasterRarity Rarity { get; set; }
	// フリック進行アクション
	public static Master.MasterFlickAction Flick { get; set; }
	// レイド関連マスター
	public static Master.MasterRaid Raid { get; set; }
	// シリアルコードマスター
	public static Master.MasterSerialcode Serial { get; set; }
	// 言葉リスト用マスター
	public static Master.MasterWord Words { get; set; }
	// ブーストマスター
	public static Master.MasterBoost Boost { get; set; }
	// ミッション関連マスター
	public static Master.MasterMission Mission { get; set; }
	// ランキング関連
	public static Master.MasterRanking Ranking { get; set; }

	/// <summary>
	/// Each call replaces every table with a new empty instance. Any data loaded before is dropped
	/// from these properties, while references held elsewhere keep pointing at the old objects.
	/// </summary>
	public static void Init()
	{
		MasterData.Item = new Master.MasterItem();
		MasterData.Chara = new  Master.MasterChara();
		MasterData.Equip = new  Master.MasterEquip();
		MasterData.Enemy = new Master.MasterEnemy();
		MasterData.Element = new Master.MasterElement();
		MasterData.Quest = new Master.MasterQuest();
		MasterData.World = new Master.MasterWorld();
		MasterData.Shop = new Master.MasterShop();
		MasterData.Gacha = new Master.MasterGacha();
		MasterData.User = new Master.MasterUser();
		MasterData.Material = new Master.MasterMaterial();
		MasterData.Modifier = new Master.MasterModifier();
		MasterData.Attribute = new  Master.MasterAttribute();
		MasterData.Dropgrade = new  Master.MasterDropGrade();
		MasterData.Weather = new  Master.MasterWeather();
		MasterData.Timezone = new  Master.MasterTimezone();
		MasterData.Landform = new  Master.MasterLandform();
		MasterData.Ability = new Master.MasterAbility();
		MasterData.Skill = new Master.MasterSkill();
		MasterData.Benediction = new Master.MasterBenediction();
		MasterData.Unlock = new Master.MasterUnlock();
		MasterData.Vend = new Master.MasterVend();
		MasterData.Price = new Master.MasterPrice();
		MasterData.Recipe = new Master.MasterRecipe();
		MasterData.Rarity = new Master.MasterRarity();
		MasterData.Flick = new Master.MasterFlickAction();
		MasterData.Raid = new Master.MasterRaid();
		MasterData.Serial = new Master.MasterSerialcode();
		MasterData.Words = new Master.MasterWord();
		MasterData.Boost = new Master.MasterBoost();
		MasterData.Mission = new Master.MasterMission();
		MasterData.Ranking = new Master.MasterRanking();
	}

	/// <summary>
	/// 装備マスターの指定レベルの情報を取得する。
	/// </summary>
	public static Master.LevelInfo	GetEquipParam(int cn, int level)
	{
		// Returns null when no equipment matches cn. When one is found, the result is whatever
		// GetLevelInfo returns for that level.
		Master.EquipInfo equip = MasterData.Equip.Find( cn );
		if( equip != null )
		{
			Master.LevelInfo levelInfo = MasterData.Equip.GetLevelInfo( equip, level );
			return levelInfo;
		}
		return null;
	}

	/// <summary>
	/// The quest's numeric type is cast to QuestManager.EQuestType. Only eMain and eSide have a
	/// next-quest lookup.
	/// </summary>
	public static Master.QuestList GetNextQuest( Master.QuestList nowQuest )
	{
		Master.QuestList resultList = null;

		// 指定クエストがどのタイプか調べる
		switch( (QuestManager.EQuestType)nowQuest.type )
		{
		case QuestManager.EQuestType.eMain:
			resultList = MasterData.Quest.GetNextMainQuest( nowQuest );
			break;
		case QuestManager.EQuestType.eSide:
			resultList = MasterData.Quest.GetNextSideQuest( nowQuest );
			break;
		}

		// Stays null for any other quest type.
		return resultList;
	}
}
