/*
 * Defines the ID enums for tip and tutorial texts and an explicit text category enum. Warning
 * CS0108, a member hiding an inherited one without new, is silenced for the rest of the file.
 */
#pragma warning disable 0108

/// <summary>
/// Values run 0 to 70, one less than each name's suffix, so eTIPS_001 is 0.
/// </summary>
public enum ETextID_tips
{
	eTIPS_001,
	eTIPS_002,
	eTIPS_003,
	eTIPS_004,
	eTIPS_005,
	eTIPS_006,
	eTIPS_007,
	eTIPS_008,
	eTIPS_009,
	eTIPS_010,
	eTIPS_011,
	eTIPS_012,
	eTIPS_013,
	eTIPS_014,
	eTIPS_015,
	eTIPS_016,
	eTIPS_017,
	eTIPS_018,
	eTIPS_019,
	eTIPS_020,
	eTIPS_021,
	eTIPS_022,
	eTIPS_023,
	eTIPS_024,
	eTIPS_025,
	eTIPS_026,
	eTIPS_027,
	eTIPS_028,
	eTIPS_029,
	eTIPS_030,
	eTIPS_031,
	eTIPS_032,
	eTIPS_033,
	eTIPS_034,
	eTIPS_035,
	eTIPS_036,
	eTIPS_037,
	eTIPS_038,
	eTIPS_039,
	eTIPS_040,
	eTIPS_041,
	eTIPS_042,
	eTIPS_043,
	eTIPS_044,
	eTIPS_045,
	eTIPS_046,
	eTIPS_047,
	eTIPS_048,
	eTIPS_049,
	eTIPS_050,
	eTIPS_051,
	eTIPS_052,
	eTIPS_053,
	eTIPS_054,
	eTIPS_055,
	eTIPS_056,
	eTIPS_057,
	eTIPS_058,
	eTIPS_059,
	eTIPS_060,
	eTIPS_061,
	eTIPS_062,
	eTIPS_063,
	eTIPS_064,
	eTIPS_065,
	eTIPS_066,
	eTIPS_067,
	eTIPS_068,
	eTIPS_069,
	eTIPS_070,
	eTIPS_071,

}

/// <summary>
/// Members are numbered by position, so named entries fill numbered slots: eTUTORIAL_PARTY_EDIT is
/// 14 where eTUTORIAL_15 would sit, eTUTORIAL_16 is 15, and eTUTORIAL_END is 41.
/// </summary>
public enum ETextID_tutorial
{
	eTUTORIAL_01,
	eTUTORIAL_02,
	eTUTORIAL_03,
	eTUTORIAL_04,
	eTUTORIAL_05,
	eTUTORIAL_06,
	eTUTORIAL_07,
	eTUTORIAL_08,
	eTUTORIAL_09,
	eTUTORIAL_10,
	eTUTORIAL_11,
	eTUTORIAL_12,
	eTUTORIAL_13,
	eTUTORIAL_14,
	eTUTORIAL_PARTY_EDIT,
	eTUTORIAL_16,
	eTUTORIAL_17,
	eTUTORIAL_18,
	eTUTORIAL_PARTY_SEL,
	eTUTORIAL_ASSIST_SEL,
	eTUTORIAL_21,
	eTUTORIAL_22,
	eTUTORIAL_23,
	eTUTORIAL_24,
	eTUTORIAL_WORLD,
	eTUTORIAL_WORLD_NEXT,
	eTUTORIAL_27,
	eTUTORIAL_28,
	eTUTORIAL_SHOP,
	eTUTORIAL_PRESENT,
	eTUTORIAL_MENU,
	eTUTORIAL_32,
	eTUTORIAL_33,
	eTUTORIAL_34,
	eTUTORIAL_35,
	eTUTORIAL_36,
	eTUTORIAL_37,
	eTUTORIAL_38,
	eTUTORIAL_39,
	eTUTORIAL_MISSION,
	eTUTORIAL_MISSION_SEL,
	eTUTORIAL_END,

}

/// <summary>
/// Values are set explicitly from 0 to 5, so reordering members keeps them unchanged.
/// </summary>
public enum ETextType
{
	common		= 0,	// ないときに参照する共通データ
	greeting	=	1,	// 友情ボイスのテキスト
	skill		=	2,	// スキルの説明
	gacha		=	3,	// ガチャ演出用のソング演出
	tips		=	4,	// と見テキスト
	tutorial	=	5,	// とチュート
}
