/*
 * Holds the battle system's fixed tuning data: effect asset names, per-battle map ids, element and
 * weapon-style matchup tables, gauge, status-ailment and flick constants, and hit-effect tables.
 * The methods here read the tables by casting an enum to int, so each table's entry order has to
 * follow the ordinal order of the enum it is indexed by, such as EElement, EBattleStyle or
 * EAttackType. A weapon type becomes a battle style through a dictionary, two styles plus two
 * attack types pick an EStyleComp grade, and that grade picks a damage multiplier from
 * MasterBattleData. No index is range-checked, so an enum value past a table's end throws
 * IndexOutOfRangeException.
 */
using System.Collections.Generic;

/// <summary>
/// Almost every member is static and read-only and set by its initializer; IsLeaderAbility is the
/// one instance method, so calling it needs a BattleDefine object.
/// </summary>
public class BattleDefine
{
/// <summary>
/// Process-wide static flag that stays false until some code sets it; nothing in this class reads
/// it.
/// </summary>
public static bool IsDebugBattle { get; set; }
//バトルエフェクトリスト
    public static readonly string[] scBattleEffectPath =
    {
        /*0 HIT*/			"fx_hit_00",			// HIT：斬（通常）
                            "fx_hit_01",			// HIT：打（通常）
                            "fx_hit_02",			// HIT：突（通常）
                            "fx_hit_00",            // 【没】HIT：射（通常）
        /*4*/				"fx_hit_47",			// HIT：斬（火）
                            "fx_hit_48",			// HIT：斬（水）
                            "fx_hit_49",			// HIT：斬（土）
        /*7*/				"fx_chara_00",			// HIT：回復（緑）
        /*8*/				"fx_state_11",			// HIT：鎮静
        /*9*/				"fx_hit_43",			// フリック（火）
                            "fx_hit_34",			// フリック（水）
                            "fx_hit_23",			// フリック（土）
        /*12*/				"fx_chara_02",			// 行動食い止め
                            "fx_chara_03",			// フレンドリー
        /*14*/				"fx_hit_12",			// 魔法攻撃（通常）
                            "fx_control_02",		// ブロック
        /*16*/				"fx_flick_00",			// フリック：十字
                            "fx_flick_01",			// フリック：火炎弾
                            "fx_flick_02",			// フリック：烈震撃
                            "fx_flick_03",			// フリック：氷陣
                            "fx_flick_04",			// フリック：昇天斬
                            "fx_flick_05",			// フリック：通し矢
                            "fx_flick_08",			// フリック：三本射ち
                            "fx_flick_09",			// フリック：横一文字
        /*24*/				"fx_state_00",			// バッドステータス：3番
        /*25*/				"fx_state_15",			// バッドステータス：10番
        /*26*/				"fx_state_18",			// バッドステータス：7番
                            "fx_field_00",			// フィールドエフェクト：砂漠
                            "fx_field_sc_00",		// フィールドエフェクト：洞窟
                            "fx_field_01",			// フィールドエフェクト：火山
        /*30*/				"fx_state_16",			// バッドステータス：8番
        /*31*/				"fx_state_03",			// バッドステータス：0番
        /*32*/				"fx_state_04",			// バッドステータス：1番
        /*33*/				"fx_state_10",			// バッドステータス：9番
        /*34*/				"fx_state_05",			// バッドステータス：2番
        /*35*/				"fx_state_06",			// バッドステータス：3番
        /*36*/				"fx_state_08",			// バッドステータス：5番
        /*37*/				"fx_state_09",			// バッドステータス：6番
        /*38*/				"fx_state_14",			// バッドステータス：11番
        /*39*/				"fx_state_17",			// バッドステータス：12番
        /*40*/				"fx_shoot_06",			// 弓：射撃発生
                            "fx_shoot_01",			// 弓矢
                            "fx_shoot_02",			// 火炎矢
                            "fx_shoot_03",			// 雷光矢
                            "fx_shoot_04",			// 氷結矢
                            "fx_shoot_05",			// 暗黒矢
        /*46*/				"fx_hit_08",			// 氷結弾
        /*47*/				"fx_hit_03",			// 火炎弾
                            "fx_hit_04",			// 雷光弾
                            "fx_hit_05",			// 土砕弾
                            "fx_hit_06",			// 暗黒弾
                            "fx_hit_07",			// 無属性弾
        /*52*/				"fx_state_02",			// 威風堂々
                            "fx_state_01",			// 気力充実
        /*54*/				"fx_hit_50",			// 氷属性【小】
                            "fx_hit_51",			// 水属性【小】
                            "fx_hit_52",			// 火属性【小】
                            "fx_hit_53",			// 雷属性【小】
                            "fx_hit_54",			// 土属性【小】
                            "fx_hit_55",			// 闇属性【小】
        /*60*/				"fx_flick_003_sp18",	// 特殊攻撃：憤怒の連撃
                            "fx_flick_003_sp19",	// 特殊攻撃：神聖の舞
                            "fx_flick_035",			// 特殊攻撃：ナイフ風車
                            "fx_flick_037",			// 特殊攻撃：三日月の舞
                            "fx_flick_003_sp02",	// 特殊攻撃：三日月の舞
                            "fx_flick_023",			// 特殊攻撃：火炎弾（風車）
                            "fx_flick_030",			// 特殊攻撃：暴れ撃ち
        /*67*/				"fx_state_19",			// バッドステータス：13番
        /*68*/				"fx_chara_04",			// 挑発
        /*69*/				"fx_shoot_12",			// 銃：射撃発生
        /*70*/				"fx_hit_57",			// HIT：銃
        /*71*/				"fx_hit_58",			// 小闇魔法撃破
        /*72*/				"fx_hit_60",			// スキル：ダブル
                            "fx_hit_61",			// スキル：トリプル
                            "fx_hit_62",			// スキル：回復（緑）
                            "fx_hit_63",			// スキル：落下物アップ
                            "fx_hit_64",			// スキル：全体スキルゲージ増加
                            "fx_hit_59",			// スキル：1体スキルゲージ増加
                            "fx_hit_65",			// スキル：攻撃力アップ
                            "fx_hit_66",			// スキル：防御力無視
                            "fx_hit_67",			// スキル：防御力アップ
                            "fx_hit_68",			// スキル：回避アップ
                            "fx_hit_69",			// スキル：射撃確率アップ
                            "fx_hit_70",			// スキル：詠唱確率アップ
                            "fx_hit_71",			// スキル：行動食い止め
                            "fx_hit_72",			// スキル：状態異常回復
                            "fx_hit_73",			// スキル：闇ビーム
                            "fx_hit_74",			// スキル：お助け
                            "fx_hit_75",			// スキル：覚醒
                            "fx_hit_76",			// スキル：メタル属性
                            "fx_hit_77",			// スキル：関係フリック
                            "fx_hit_78",			// スキル：効果時間増加
                            "fx_hit_79",			// スキル：ジド
                            "fx_hit_80",			// スキル：シビレ
                            "fx_hit_81",			// スキル：ネムリ
                            "fx_hit_82",			// スキル：ウラガワ
                            "fx_hit_83",			// スキル：毒状態アップ
                            "fx_hit_84",			// スキル：炎状態アップ
        /*98*/				"fx_hit_11",			// 小竜巻 HIT
        /*99*/				"fx_hit_85",			// 火の玉 HIT
        /*100*/				"fx_hit_86",			// 小竜巻 HIT
        /*101*/				"fx_hit_87",			// 火の玉 HIT
        /*102*/				"fx_hit_88",			// 剣攻撃 3回 HIT
        /*103*/				"fx_hit_89",			// 剣攻撃 1回 HIT
    };

    //マップ情報
    public struct SMapData
    {
        /// <summary>
        /// Background id for the battle; read together with m_curtainId from the scMapData entry
        /// for a battle type.
        /// </summary>
        public int m_bgId;
        /// <summary>
        /// Curtain id paired with the background; the two ids differ for some battle types, for
        /// example (5, 8) on the eTUTORIAL_5 row.
        /// </summary>
        public int m_curtainId;

        /// <summary>
        /// Both fields must be assigned here because a struct constructor has to set every field
        /// before it returns.
        /// </summary>
        public SMapData(int bgId, int curtainId)
        {
            m_bgId = bgId;
            m_curtainId = curtainId;
        }
    }

    // マップリスト
    public static readonly SMapData[] scMapData = 
    {
        new SMapData(1, 1),		// EBattleType.eNONE
        new SMapData(1, 1),		// EBattleType.eTUTORIAL_1
        new SMapData(2, 2),		// EBattleType.eTUTORIAL_2
        new SMapData(3, 3),		// EBattleType.eTUTORIAL_3
        new SMapData(4, 4),		// EBattleType.eTUTORIAL_4
        new SMapData(5, 8),		// EBattleType.eTUTORIAL_5
        new SMapData(6, 7),		// EBattleType.eTUTORIAL_6
        new SMapData(7, 9),		// EBattleType.eTUTORIAL_7
        new SMapData(8, 10),	// EBattleType.eTUTORIAL_8
        new SMapData(9, 5),		// EBattleType.eTUTORIAL_9
        new SMapData(10, 6),	// EBattleType.eTUTORIAL_10
        new SMapData(11, 12),	// EBattleType.eTUTORIAL_11
        new SMapData(12, 13),	// EBattleType.eTUTORIAL_12
        new SMapData(13, 14),	// EBattleType.eTUTORIAL_13
        new SMapData(14, 15),	// EBattleType.eTUTORIAL_14
        new SMapData(15, 16),	// EBattleType.eTUTORIAL_15
    };

    //技力
    public static readonly float[] scSpAttackRate = { 1.0f, 1.1f, 1.2f, 1.3f, 1.4f };
    /// <summary>
    /// Four multipliers from 1.1 down to 0.7; no method in this class reads them, so their index
    /// meaning rests with the callers.
    /// </summary>
    public static readonly float[] scEleRate = { 1.1f, 1.0f, 0.9f, 0.7f };
    /// <summary>
    /// Float divisor kept as 1000f so that dividing an int by it gives a fractional result instead
    /// of integer division.
    /// </summary>
    public static readonly float scElementCompDivideRate = 1000f;

    // 相性判定 [攻撃側属性][防御側属性]
    public static readonly EElementCompatible[,] scElementCompatible =
    {
        { EElementCompatible.eNORMAL,	EElementCompatible.eWEAK,		EElementCompatible.eWEAK,		EElementCompatible.eWEAK,		EElementCompatible.eWEAK,		EElementCompatible.eWEAK },
        { EElementCompatible.eNORMAL,	EElementCompatible.eNORMAL,		EElementCompatible.eWEAKEST,	EElementCompatible.eSTRONG,		EElementCompatible.eNORMAL,		EElementCompatible.eNORMAL },
        { EElementCompatible.eNORMAL,	EElementCompatible.eSTRONG,		EElementCompatible.eNORMAL,		EElementCompatible.eWEAKEST,	EElementCompatible.eNORMAL,		EElementCompatible.eNORMAL },
        { EElementCompatible.eNORMAL,	EElementCompatible.eWEAKEST,	EElementCompatible.eSTRONG,		EElementCompatible.eNORMAL,		EElementCompatible.eNORMAL,		EElementCompatible.eNORMAL },
        { EElementCompatible.eWEAKEST,	EElementCompatible.eNORMAL,		EElementCompatible.eNORMAL,		EElementCompatible.eNORMAL,		EElementCompatible.eNORMAL,		EElementCompatible.eSTRONG },
        { EElementCompatible.eWEAKEST,	EElementCompatible.eNORMAL,		EElementCompatible.eNORMAL,		EElementCompatible.eNORMAL,		EElementCompatible.eSTRONG,		EElementCompatible.eNORMAL },
    };

    //仲間/トモダチ
    public static readonly int scFriendlyAddValue = 1;
    /// <summary>
    /// The only negative value among the friendly constants, so applying it as an addition lowers
    /// the total by 20.
    /// </summary>
    public static readonly int scFriendlyDeadValue = -20;

    //技ゲージ
    public static readonly int scSkillGaugeMax = 300;        //技ゲージ最大値
    /// <summary>
    /// Per-slot gain: starting from an empty gauge, ten gains of 30 reach scSkillGaugeMax of 300.
    /// </summary>
    public static readonly int scSkillGaugeAddSlot = 30;       //技ゲージ加算値
    /// <summary>
    /// The gain applied to all slots is four times the single-slot gain; from empty, three such
    /// gains (360) pass the 300 maximum.
    /// </summary>
    public static readonly int scSkillGaugeAddSlotAll = 120;      //技ゲージ加算値全体
    /// <summary>
    /// A full gauge of 300 covers exactly three skill attacks at 100 each.
    /// </summary>
    public static readonly int scSkillAttackCost = 100;

    //コンボ
    public static readonly float scChainTime = 4.0f; //コンボ猶予時間

    //クリティカル
    public static readonly int scCriticalRate = 10;   //確率

    //A攻撃個数
    public static readonly int scDropRate = 20; //A落下個数

    //ゲージ倍率
    public static readonly float scGaugeYellowRate = 0.5f;//黄色ゲージ
    /// <summary>
    /// Both gauge colours are fractions of a maximum: with a maximum of 1000 the yellow point is
    /// 500 and the red point is 250.
    /// </summary>
    public static readonly float scGaugeRedRate = 0.25f; //赤ゲージ

    public static readonly int scFlickUnacquired = 9000;

    //状態異常効果時間
    public static readonly float[] scStatusAilmentDuration = 
    {
        10.0f,//石化
        30.0f,//低速
        30.0f,//回避低下
        30.0f,//足止め
        10.0f,//気絶
        10.0f,//睡眠
        10.0f,//麻。DOTの効果時間は使ってない。持続数で管理
        10.0f,//毒
        10.0f,//炎
		10.0f,//凍
		10.0f //幻惑
    };

    //低速
    public static readonly float scDesertSpeedRate = 0.5f;

    //回避
    public static readonly float scCaveAtkAccruracyRate = 0.8f;//命中率:80%

    //足止め
    public static readonly float scSlowSpeedRate = 0.5f;

    //幻惑
    public static readonly float scDarkAtkAccruracyRate = 0.8f;

    //麻痺
    public static readonly int scParalysysRate = 50;

    //継続ダメージ
    public static readonly float scVolcanoDamageRate = 0.05f;
    /// <summary>
    /// Counted in hits, not seconds, unlike the float timing constants around it.
    /// </summary>
    public static readonly int scFrozenDamageNum = 3;

    //毒
    public static readonly float scPoisonDamageSpan = 5.0f;   //間隔
    /// <summary>
    /// Poison lasts 10 seconds in scStatusAilmentDuration, so two 5-second spans fit in it; at 0.05
    /// each, the rates add up to 0.1.
    /// </summary>
    public static readonly float scPoisonDamageRate = 0.05f;  //割合

    //炎
    public static readonly float scBurnDamageSpan = 10.0f;     //間隔
    /// <summary>
    /// Burn also lasts 10 seconds, so one 10-second span fits in it and the single rate of 0.1
    /// matches poison's two-tick total of 0.1.
    /// </summary>
    public static readonly float scBurnDamageRate = 0.1f;     //割合


    // フリック完了時の友好度上昇値
    public static readonly int[] scSlotSkillAddValue = { 20, 30, 40 };
    // フリック完了時のスキルゲージ上昇値
    public static readonly int[] scSlotGolgAddValue = { 5, 10, 20 };
    // フリック失敗時
    public static readonly int[] scSlotMissAddValue = new int[3];

    //フリック技名
    public static readonly string[] scFlickLeftSkillName = 
		{
			"なし",
			"十字斬",     
		"烈震撃",    
			"メイス左",			"火焔",			"三日月斬",		"錫杖左",
			"双剣左",			"通し矢",		"横一文字",		"片手槍左",		"連続突き",		"拳左",
			"火炎弾",			"左",			"演奏",			"左"
		};

    /// <summary>
    /// Runs parallel to scFlickLeftSkillName: both arrays have 17 entries and share entry 0, so a
    /// change to one list's length or order has to be matched in the other.
    /// </summary>
    public static readonly string[] scFlickUpSkillName = 
		{
			"なし",
			"縦一文字",	
		"回転撃",		
			"メイス上",			"氷陣",			"昇天斬",		"錫杖上",
			"双剣上",			"三本射ち",		"なぎ払い",		"片手槍上",		"なぎ払い",		"拳上",
			"氷結弾",			"上",			"演奏",			"上"
		};

    //フォーメーションID
    public static readonly int[] scFormationIdToGroundId = { 4, 5, 6, 12, 13, 14, 20, 21, 22 };

    //フリック動き出す時間
    public static readonly float[] scFlickWaitTime = { 0.5f, 0.55f, 0.6f, 0.65f, 0.7f, 0.75f, 0.8f, 0.85f, 0.9f, 1.0f, 1.05f };


    /// <summary>
    /// Sixteen rate pairs; the trailing comments mark index 0 as the starting level and index 15 as
    /// fifteen levels up. Every row holds the same (1.0f, 1.2f) pair, so giving a level its own
    /// rate means editing that row.
    /// </summary>
    private static readonly SAttackRateInfo[] scAttackRateInfo = {
		new SAttackRateInfo(1.0f, 1.2f),	// 初期
		new SAttackRateInfo(1.0f, 1.2f),
		new SAttackRateInfo(1.0f, 1.2f),
		new SAttackRateInfo(1.0f, 1.2f),
		new SAttackRateInfo(1.0f, 1.2f),
		new SAttackRateInfo(1.0f, 1.2f),
		new SAttackRateInfo(1.0f, 1.2f),
		new SAttackRateInfo(1.0f, 1.2f),
		new SAttackRateInfo(1.0f, 1.2f),
		new SAttackRateInfo(1.0f, 1.2f),
		new SAttackRateInfo(1.0f, 1.2f),
		new SAttackRateInfo(1.0f, 1.2f),
		new SAttackRateInfo(1.0f, 1.2f),
		new SAttackRateInfo(1.0f, 1.2f),
		new SAttackRateInfo(1.0f, 1.2f),
		new SAttackRateInfo(1.0f, 1.2f),	// Lv. UP +15
	};

    //フリック着弾属性エフェクら
    public static readonly EBattleEffect[] scFlickHitEffect = { EBattleEffect.eHIT_FLICK_HIT_NONE,	EBattleEffect.eHIT_FLICK_HIT_FIRE,	EBattleEffect.eHIT_FLICK_HIT_WATER,	EBattleEffect.eHIT_FLICK_HIT_EARTH,	EBattleEffect.eHIT_FLICK_HIT_LIGHT,	EBattleEffect.eHIT_FLICK_HIT_DARK };

    //各武器の攻撃
    private static Dictionary<EEquipmentType, EBattleStyle> styleData = new Dictionary<EEquipmentType, EBattleStyle>() {
		{ EEquipmentType.eNONE,		EBattleStyle.eNONE },
		{ EEquipmentType.eSWORD,	EBattleStyle.eKNIGHT },
		{ EEquipmentType.eBLADE,	EBattleStyle.eNEAR },
		{ EEquipmentType.eDUALSWORD,	EBattleStyle.eNEAR },
		{ EEquipmentType.eMACE,		EBattleStyle.eKNIGHT },
		{ EEquipmentType.eKNUKCLE,	EBattleStyle.eNEAR },
		{ EEquipmentType.eHAMMER,	EBattleStyle.eNEAR },
		{ EEquipmentType.eRAPIER,	EBattleStyle.eKNIGHT },
		{ EEquipmentType.eSPEAR,	EBattleStyle.eKNIGHT },
		{ EEquipmentType.eRANCE,	EBattleStyle.eNEAR },
		{ EEquipmentType.eBOW,		EBattleStyle.eLONG },
		{ EEquipmentType.eGUN,		EBattleStyle.eLONG },
		{ EEquipmentType.eRIFLE,	EBattleStyle.eLONG },
		{ EEquipmentType.eROD,		EBattleStyle.eLONG },
		{ EEquipmentType.eSTAFF,	EBattleStyle.eLONG },
		{ EEquipmentType.eHARP,		EBattleStyle.eLONG },
	};

    // 武器相性
    public static readonly EStyleComp[,] scStyleDamageComp = new EStyleComp[4, 4] {
		{ EStyleComp.eNORMAL,	EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL },	// EBattleStyle.eNONE
		{ EStyleComp.eNORMAL,	EStyleComp.eGOOD,		EStyleComp.eNORMAL,		EStyleComp.eBEST },		// EBattleStyle.eNEAR
		{ EStyleComp.eNORMAL,	EStyleComp.eBEST,		EStyleComp.eGOOD,		EStyleComp.eNORMAL },	// EBattleStyle.eKNIGHT
		{ EStyleComp.eNORMAL,	EStyleComp.eNORMAL,		EStyleComp.eBEST,		EStyleComp.eGOOD },		// EBattleStyle.eLONG
	};

    /// <summary>
    /// Used when both sides have the near style; indexed [attacker attack type, defender attack
    /// type] in EAttackType order. Slash is good against strike, strike against thrust and thrust
    /// against slash, and there is no eBEST entry, so a same-style matchup grades at most eGOOD.
    /// </summary>
    public static readonly EStyleComp[,] scNearStyleAtkTypeComp = new EStyleComp[6, 6] {
		{ EStyleComp.eNORMAL,	EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL },			// EAttackType.eNONE
		{ EStyleComp.eNORMAL,	EStyleComp.eNORMAL,		EStyleComp.eGOOD,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL },			// EAttackType.eSLASH
		{ EStyleComp.eNORMAL,	EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eGOOD,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL },			// EAttackType.eSTRIKE
		{ EStyleComp.eNORMAL,	EStyleComp.eGOOD,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL },			// EAttackType.eTHRUST
		{ EStyleComp.eNORMAL,	EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL },			// EAttackType.eSHOOTING
		{ EStyleComp.eNORMAL,	EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL },			// EAttackType.eMAGIC
	};

    /// <summary>
    /// Holds the same grades as the near-style table entry for entry, so changing one style's
    /// matchups means editing this table on its own.
    /// </summary>
    public static readonly EStyleComp[,] scKnightStyleAtkTypeComp = new EStyleComp[6, 6] {
		{ EStyleComp.eNORMAL,	EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL },			// EAttackType.eNONE
		{ EStyleComp.eNORMAL,	EStyleComp.eNORMAL,		EStyleComp.eGOOD,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL },			// EAttackType.eSLASH
		{ EStyleComp.eNORMAL,	EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eGOOD,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL },			// EAttackType.eSTRIKE
		{ EStyleComp.eNORMAL,	EStyleComp.eGOOD,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL },			// EAttackType.eTHRUST
		{ EStyleComp.eNORMAL,	EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL },			// EAttackType.eSHOOTING
		{ EStyleComp.eNORMAL,	EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL },			// EAttackType.eMAGIC
	};

    /// <summary>
    /// For two long-style sides, only shooting against magic and magic against shooting grade
    /// eGOOD; every other pair, melee types included, stays eNORMAL.
    /// </summary>
    public static readonly EStyleComp[,] scLongStyleAtkTypeComp = new EStyleComp[6, 6] {
		{ EStyleComp.eNORMAL,	EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL },			// EAttackType.eNONE
		{ EStyleComp.eNORMAL,	EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL },			// EAttackType.eSLASH
		{ EStyleComp.eNORMAL,	EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL },			// EAttackType.eSTRIKE
		{ EStyleComp.eNORMAL,	EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL },			// EAttackType.eTHRUST
		{ EStyleComp.eNORMAL,	EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eGOOD },			// EAttackType.eSHOOTING
		{ EStyleComp.eNORMAL,	EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eNORMAL,		EStyleComp.eGOOD,		EStyleComp.eNORMAL },			// EAttackType.eMAGIC
	};

    // 武器補正の中の属性ごとのエフェクト
    public static readonly EBattleEffect[] scStyleElementEffect = { EBattleEffect.eSTYLE_ADD,	EBattleEffect.eSTYLE_ADD_FIRE,	EBattleEffect.eSTYLE_ADD_WATER,	EBattleEffect.eSTYLE_ADD_EARTH,	EBattleEffect.eSTYLE_ADD_LIGHT,	EBattleEffect.eSTYLE_ADD_DARK };
    /// <summary>
    /// Parallel to scStyleElementEffect and indexed the same way by element, giving the _L member
    /// of each effect pair.
    /// </summary>
    public static readonly EBattleEffect[] scStyleElementEffect_L = { EBattleEffect.eSTYLE_ADD_L,	EBattleEffect.eSTYLE_ADD_FIRE_L,	EBattleEffect.eSTYLE_ADD_WATER_L,	EBattleEffect.eSTYLE_ADD_EARTH_L,	EBattleEffect.eSTYLE_ADD_LIGHT_L,	EBattleEffect.eSTYLE_ADD_DARK_L };


    // 攻撃時のヒットエフェクト : EElement
    public static readonly EBattleEffect[] scHitElementSlash = { EBattleEffect.eHIT_SLASH_NORMAL,	EBattleEffect.eHIT_SLASH_FIRE,		EBattleEffect.eHIT_SLASH_WATER,		EBattleEffect.eHIT_SLASH_EARTH,		EBattleEffect.eHIT_SLASH_LIGHT,		EBattleEffect.eHIT_SLASH_DARK };
    /// <summary>
    /// Each hit table has six entries in element order starting from the non-element entry, and
    /// GetHitEffect reads it as table[(int)element].
    /// </summary>
    public static readonly EBattleEffect[] scHitElementStrike = { EBattleEffect.eHIT_STRIKE_NORMAL,	EBattleEffect.eHIT_STRIKE_FIRE,		EBattleEffect.eHIT_STRIKE_WATER,	EBattleEffect.eHIT_STRIKE_EARTH,	EBattleEffect.eHIT_STRIKE_LIGHT,	EBattleEffect.eHIT_STRIKE_DARK };
    /// <summary>
    /// Same six-entry element order as the slash and strike tables; an EElement value of 6 or more
    /// throws when read.
    /// </summary>
    public static readonly EBattleEffect[] scHitElementThrust = { EBattleEffect.eHIT_THRUST_NORMAL,	EBattleEffect.eHIT_THRUST_FIRE,		EBattleEffect.eHIT_THRUST_WATER,	EBattleEffect.eHIT_THRUST_EARTH,	EBattleEffect.eHIT_THRUST_LIGHT,	EBattleEffect.eHIT_THRUST_DARK };
    /// <summary>
    /// Picked when GetHitEffect gets eSHOOTING.
    /// </summary>
    public static readonly EBattleEffect[] scHitElementShooting = { EBattleEffect.eHIT_SHOOT_NORMAL,	EBattleEffect.eHIT_SHOOT_FIRE,		EBattleEffect.eHIT_SHOOT_WATER,		EBattleEffect.eHIT_SHOOT_EARTH,		EBattleEffect.eHIT_SHOOT_LIGHT,		EBattleEffect.eHIT_SHOOT_DARK };
    /// <summary>
    /// The magic table uses the eMAGIC_HIT members, with eMAGIC_HIT_NONE standing where the other
    /// tables have a _NORMAL member.
    /// </summary>
    public static readonly EBattleEffect[] scHitElementMagic = { EBattleEffect.eMAGIC_HIT_NONE,		EBattleEffect.eMAGIC_HIT_FIRE,		EBattleEffect.eMAGIC_HIT_WATER,		EBattleEffect.eMAGIC_HIT_EARTH,		EBattleEffect.eMAGIC_HIT_LIGHT,		EBattleEffect.eMAGIC_HIT_DARK };

    /// <summary>
    /// Returns true only for eTUTORIAL_1 to eTUTORIAL_5; eNONE and eTUTORIAL_6 to eTUTORIAL_15
    /// return false, even though scMapData has rows for them.
    /// </summary>
    public static bool IsTutorialBattle(EBattleType type)
    {
        if (type == EBattleType.eTUTORIAL_1)
        {
            return true;
        }
        if (type == EBattleType.eTUTORIAL_2)
        {
            return true;
        }
        if (type == EBattleType.eTUTORIAL_3)
        {
            return true;
        }
        if (type == EBattleType.eTUTORIAL_4)
        {
            return true;
        }
        if (type == EBattleType.eTUTORIAL_5)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reads scElementCompatible[atk, def]. Elements 1 to 3 form a loop: element 1 is strong
    /// against element 3, element 3 against element 2 and element 2 against element 1. The reverse
    /// of each pair is weakest, so atk 3 with def 1 gives eWEAKEST. Elements 4 and 5 are each
    /// strong against the other and weakest against element 0, and element 0 is weak against every
    /// element except itself.
    /// </summary>
    public static EElementCompatible GetElementCompatible(EElement atk, EElement def)
    {
        // No range check: an element value outside 0 to 5 throws IndexOutOfRangeException.
        return scElementCompatible[(int)atk, (int)def];
    }

    /// <summary>
    /// Inclusive range test on enum ordinals, so it is true for every EEffectAbility member
    /// declared between eSKILLGAUGE_DIS and eLOW_HP_ATK_UP. Reordering that enum changes the
    /// result.
    /// </summary>
    public bool IsLeaderAbility(EEffectAbility effect)
    {
        if (EEffectAbility.eSKILLGAUGE_DIS <= effect
            && effect <= EEffectAbility.eLOW_HP_ATK_UP)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Grade of a weapon-style matchup; GetStyleAtkRate turns each grade into the matching
    /// m_styleRate value from MasterBattleData.
    /// </summary>
    public enum EStyleComp
    {
        eNORMAL = 0,
        eGOOD = 1,
        eBEST = 2,
    }

    /// <summary>
    /// Looks the weapon up in styleData. A weapon type that has no entry falls back to eNONE
    /// instead of throwing KeyNotFoundException.
    /// </summary>
    public static EBattleStyle GetBattleStyleType(EEquipmentType eType)
    {
        if (!styleData.ContainsKey(eType))
        {
            return EBattleStyle.eNONE;
        }

        // Only reached when the key exists, so the indexer cannot throw here.
        return styleData[eType];
    }

    /// <summary>
    /// Picks the grade the same way as GetStyleAtkComp and then returns the master-data rate for
    /// it. For example, a knight's slash against a knight's strike reads
    /// scKnightStyleAtkTypeComp[1, 2], which is eGOOD, so the method returns m_styleRateGood. A
    /// long attacker against a knight defender reads scStyleDamageComp[3, 2], which is eBEST. The
    /// grade-selection code is repeated in GetStyleAtkComp, so a change to one has to be made in
    /// both.
    /// </summary>
    public static float GetStyleAtkRate(EAttackType atkType, EBattleStyle atkStyle, EAttackType defAtkType, EBattleStyle defStyle)
    {
        // Starting value that is returned only if comp matches none of the three cases below.
        float result = 1.0f;

        // Stays eNORMAL when both styles are eNONE, because the style switch below has no eNONE
        // case.
        EStyleComp comp = EStyleComp.eNORMAL;
        // With matching styles the weapon types give no edge, so the attack types decide the
        // grade; with different styles only the two styles are compared.
        if (atkStyle == defStyle)
        {
            switch (atkStyle)
            {
            case EBattleStyle.eNEAR:
                comp = scNearStyleAtkTypeComp[(int)atkType, (int)defAtkType];
                break;
            case EBattleStyle.eKNIGHT:
                comp = scKnightStyleAtkTypeComp[(int)atkType, (int)defAtkType];
                break;
            case EBattleStyle.eLONG:
                comp = scLongStyleAtkTypeComp[(int)atkType, (int)defAtkType];
                break;
            }
        }
        else
        {
            // Indexed [attacker style, defender style] in EBattleStyle order. Near is best against
            // long, knight is best against near and long is best against knight.
            comp = scStyleDamageComp[(int)atkStyle, (int)defStyle];
        }

        switch (comp)
        {
        case EStyleComp.eNORMAL:
            // Rates come from MasterBattleData at call time, so the multipliers can change without
            // touching these tables.
            result = MasterBattleData.BattleDataInfo.m_styleRateNormal;
            break;
        case EStyleComp.eGOOD:
            result = MasterBattleData.BattleDataInfo.m_styleRateGood;
            break;
        case EStyleComp.eBEST:
            result = MasterBattleData.BattleDataInfo.m_styleRateBest;
            break;
        }
        return result;
    }


    /// <summary>
    /// Returns the grade itself instead of the rate, for callers that need to know which case
    /// applied.
    /// </summary>
    public static EStyleComp GetStyleAtkComp(EAttackType atkType, EBattleStyle atkStyle, EAttackType defAtkType, EBattleStyle defStyle)
    {
        EStyleComp comp = EStyleComp.eNORMAL;
        if (atkStyle == defStyle)
        {
            switch (atkStyle)
            {
            case EBattleStyle.eNEAR:
                comp = scNearStyleAtkTypeComp[(int)atkType, (int)defAtkType];
                break;
            case EBattleStyle.eKNIGHT:
                comp = scKnightStyleAtkTypeComp[(int)atkType, (int)defAtkType];
                break;
            case EBattleStyle.eLONG:
                comp = scLongStyleAtkTypeComp[(int)atkType, (int)defAtkType];
                break;
            }
        }
        else
        {
            // Same lookup as in GetStyleAtkRate; for example a near attacker against a long
            // defender reads [1, 3] and gets eBEST.
            comp = scStyleDamageComp[(int)atkStyle, (int)defStyle];
        }
        return comp;
    }

    /// <summary>
    /// The hit type chooses the table and the element chooses the entry in it. For example, eTHRUST
    /// with element 1 returns scHitElementThrust[1], which is eHIT_THRUST_FIRE.
    /// </summary>
    public static EBattleEffect GetHitEffect(EHitEffectType type, EElement element)
    {
        // Returned unchanged for any hit type that the switch does not handle.
        EBattleEffect effect = EBattleEffect.eHIT_SLASH_NORMAL;
        switch (type)
        {
        case EHitEffectType.eSLASH:
            effect = scHitElementSlash[(int)element];
            break;
        case EHitEffectType.eSTRIKE:
            effect = scHitElementStrike[(int)element];
            break;
        case EHitEffectType.eTHRUST:
            effect = scHitElementThrust[(int)element];
            break;
        case EHitEffectType.eSHOOTING:
            effect = scHitElementShooting[(int)element];
            break;
        case EHitEffectType.eMAGIC:
            effect = scHitElementMagic[(int)element];
            break;
        case EHitEffectType.eFLICK:
            // The flick table has the same six-entry element order as the other hit tables, so the
            // element indexes it the same way.
            effect = scFlickHitEffect[(int)element];
            break;
        default:
            break;
        }

        return effect;
    }
}
