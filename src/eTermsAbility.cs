//---------------------------------------------
/// <summary>
/// スキル発動条件
/// </summary>
public enum ETermsAbility
{
	/// <summary>
	/// Values are implicit, so their order fixes them; eATK_MAGIC ends at 124 and any insertion
	/// moves everything after it.
	/// </summary>
	eNONE = 0,
	eATK_DIRECT_ATTACK,			// 敵に直接攻撃した
	eUPPER_MY_LEVEL,			// 攻撃対象のレベルが自分よりも高い
	eCRITICAL,					// クリティカルヒットした
	eMAX_SKILL_GAUGE,			// スキルゲージが最大値まで貯まり使用できる
	eFINISH_ENEMY,				// 敵の最後の一体を撃滅
	eBATTLE_MY_AREA,			// 自分が処理するエリアに敵とウエーブが登場した
	/// <summary>
	/// The eTO_TYPE_, eFROM_TYPE_ and eFROM_TYPE_..._CLOSE_RANGE runs list the same eight enemy
	/// types in the same order (goblin 7, 25 and 42), which keeps each run parallel only while no
	/// member is inserted into one run alone.
	/// </summary>
	eTO_TYPE_GOBLIN,
	eTO_TYPE_HUMAN,
	eTO_TYPE_SKELETON,
	eTO_TYPE_LIZARD,
	eTO_TYEP_CRAB,
	eTO_TYPE_WOLF,
	eTO_TYPE_HARPY,
	eTO_TYPE_PLANT,
	/// <summary>
	/// This order (paralysis, stone, burn, poison, darkness) differs from EStatusAilment, so values
	/// cannot be converted between the two by casting or offset.
	/// </summary>
	eENEMY_STATE_PARALYSIS,		// 状態異常「麻痺」の敵に対して
	eENEMY_STATE_ROCK,			// 状態異常「石化」の敵に対して
	eENEMY_STATE_BURN,			// 状態異常「火傷」の敵に対して
	eENEMY_STATE_POISON,		// 状態異常「毒」の敵に対して
	eENEMY_STATE_DARKNESS,		// 状態異常「暗闇」の敵に対して
	/// <summary>
	/// The volcano, desert, iceberg order differs from ETerrainEffect, and deck has no
	/// ETerrainEffect member, so mapping between them must name each pair.
	/// </summary>
	eIN_VOLCANO,				// 攻撃対象と自分がが溶岩エリアに、敵がいるとき
	eIN_DESERT,					// 攻撃対象と自分が砂漠エリアに、敵がいるとき
	eIN_ICEBERG,				// 攻撃対象と自分が凍結エリアに、敵がいるとき
	eIN_CAVE,					// 攻撃対象と自分が洞窟エリアに、敵がいるとき
	eIN_DECK,					// 攻撃対象と自分が甲板エリアに、敵がいるとき
	eFROM_TYPE_GOBLIN,
	eFROM_TYPE_HUMAN,
	eFROM_TYPE_SKELETON,
	eFROM_TYPE_LIZARD,
	eFROM_TYEP_CRAB,
	eFROM_TYPE_WOLF,
	eFROM_TYPE_HARPY,
	eFROM_TYPE_PLANT,
	eATTACKED_FIRE_LONG_RANGE,	// 遠隔火属性に攻撃された
	eATTACKED_WATER_LONG_RANGE,// 遠隔水属性に攻撃された
	eATTACKED_EARTH_LONG_RANGE,// 遠隔地属性に攻撃された
	eATTACKED_LIGHT_LONG_RANGE,// 遠隔光属性に攻撃された
	eATTACKED_DARK_LONG_RANGE,	// 遠隔闇属性に攻撃された
	eUNDER_MY_LEVEL,			// 攻撃してきた敵のレベルが自分よりも低い
	eATTACKED_LONG_RANGE,		// 遠隔攻撃に攻撃された
	eATTACKED_CLOSE_RANGE,		// 近接攻撃に攻撃された
	eFROM_LAST_WAVE_BOSS,		// 最終ウエーブのボスから攻撃された
	eFROM_TYPE_GOBLIN_CLOSE_RANGE,	
	eFROM_TYPE_HUMAN_CLOSE_RANGE	,
	eFROM_TYPE_SKELETON_CLOSE_RANGE,
	eFROM_TYPE_LIZARD_CLOSE_RANGE	,
	eFROM_TYEP_CRAB_CLOSE_RANGE	,
	eFROM_TYPE_WOLF_CLOSE_RANGE	,
	eFROM_TYPE_HARPY_CLOSE_RANGE	,
	eFROM_TYPE_PLANT_CLOSE_RANGE,
	eSP_ATTACK,					// ピンチアタック発生時
	eLESS_10PAR_MY_HP,			// 自分のHPが最大値の10%以下になった
	eMAX_MY_HP,					// 自分のHPが全快のとき
	eSTART_WAVE,				// 自分が処理するエリアで対戦開始
	eNOT_HAVE_ALLY,				// 戦闘中意味方が自分のみ
	eMY_DEAD,					// 戦闘中自分が戦闘不能状態になる
	eMY_REVIVAL,				// 戦闘中自分が復活状態になる
	eALLY_DEAD,					// 戦闘中味方のキャラクターが戦闘不能状態になる
	eDEFEAT_ENEMY,				// 戦闘中敵を撃退する
	eRECOVERY_MY_HP,			// 戦闘中自らのHPが回復する
	eMY_STATE_POISON,			// 戦闘中自らに状態異常「毒」が付与される
	eMY_STATE_BURN,				// 戦闘中自らに状態異常「炎」が付与される
	eMY_STATE_SEALED,			// 戦闘中自らに状態異常「封印」が付与される
	eMY_STATE_CURSE,			// 戦闘中自らに状態異常「呪い」が付与される
	eMY_STATE_PARALYSIS,		// 戦闘中自らに状態異常「麻痺」が付与される
	eMY_STATE_DARKNESS,			// 戦闘中自らに状態異常「暗闇」が付与される
	eMY_STATE_SLOW,				// 戦闘中自らに状態異常「減速」が付与される
	eMY_STATE_STAN,				// 戦闘中自らにスタン状態が付与される
	eLESS_50PER_MY_HP,			// 戦闘中自らのHPが50%以下になったとき
	eTO_SPECIFIC_ENEMY,			// 攻撃対象が特定の敵キャラクターであったとき
	eFROM_SPECIFIC_ENEMY,		// 自らへの攻撃が特定の敵キャラクターからの攻撃だったとき
	eTO_LONG_SHOOTING,			// 遠隔系の射撃・銃で攻撃したとき
	eTO_LONG_MAGIC,				// 遠隔系の魔法で攻撃したとき
	eTO_LONG_ALL,				// 遠隔攻撃で攻撃したとき
	eTO_KNIGHT_SLASH,			// 騎士系の斬撃で攻撃したとき
	eTO_KNIGHT_STRIKE,			// 格闘系の打撃で攻撃したとき
	eTO_KNIGHT_THRUST,			// 格闘系の刺突で格闘したとき
	eTO_KNIGHT_ALL,				// 近接攻撃で攻撃したとき
	/// <summary>
	/// The NEAR variants carry the same descriptions as the KNIGHT ones just above, yet have
	/// distinct values.
	/// </summary>
	eTO_NEAR_SLASH,				// 騎士系の斬撃で攻撃したとき
	eTO_NEAR_STRIKE,			// 格闘系の打撃で攻撃したとき
	eTO_NEAR_THRUST,			// 格闘系の刺突で格闘したとき
	eTO_NEAR_ALL,				// 近接攻撃で攻撃したとき
	eTO_SHIELD,					// 盾による攻撃
	eFROM_LONG_SHOOTING,		// 遠隔系の射撃・銃での攻撃を受けたとき
	eFROM_LONG_MAGIC,			// 遠隔系の魔法での攻撃を受けたとき
	eFROM_LONG_ALL,				// 遠隔攻撃での攻撃を受けたとき
	eFROM_KNIGHT_SLASH,			// 騎士系の斬撃で攻撃を受けたとき
	eFROM_KNIGHT_STRIKE,		// 格闘系の打撃で攻撃を受けたとき
	eFROM_KNIGHT_THRUST,		// 格闘系の刺突で格闘を受けたとき
	eFROM_KNIGHT_ALL,			// 近接攻撃で近接攻撃を受けたとき
	eFROM_NEAR_SLASH,			// 騎士系の斬撃で攻撃を受けたとき
	eFROM_NEAR_STRIKE,			// 格闘系の打撃で攻撃を受けたとき
	eFROM_NEAR_THRUST,			// 格闘系の刺突で格闘を受けたとき
	eFROM_NEAR_ALL,				// 近接攻撃で近接攻撃を受けたとき
	eFROM_SHIELD,				// 盾による攻撃を受けるとき
	/// <summary>
	/// Every eOWN_ and eALLY_ member through eALLY_SHIELD is described as matching on the base
	/// resource.
	/// </summary>
	eOWN_LONG_SHOOTING,			// 自分の遠隔射撃・銃での攻撃) baseリソースで
	eOWN_LONG_MAGIC,			// 自分の遠隔魔法での攻撃 baseリソースで
	eOWN_LONG_ALL,				// 自分の遠隔攻撃での攻撃 baseリソースで
	eOWN_KNIGHT_SLASH,			// 自分の騎士系の斬撃での攻撃 baseリソースで
	eOWN_KNIGHT_STRIKE,			// 自分の格闘系の打撃での攻撃 baseリソースで
	eOWN_KNIGHT_THRUST,			// 自分の格闘系の刺突での格闘での攻撃 baseリソースで
	eOWN_KNIGHT_ALL,			// 自分の近接攻撃での近接攻撃での攻撃 baseリソースで
	eOWN_NEAR_SLASH,			// 自分の騎士系の斬撃での攻撃 baseリソースで
	eOWN_NEAR_STRIKE,			// 自分の格闘系の打撃での攻撃 baseリソースで
	eOWN_NEAR_THRUST,			// 自分の格闘系の刺突での格闘での攻撃 baseリソースで
	eOWN_NEAR_ALL,				// 自分の近接攻撃での近接攻撃での攻撃 baseリソースで
	eOWN_SHIELD,				// 自分の盾の攻撃時 baseリソースで
	eOWN_SHIELD_BREAK,			// 自分の盾の被弾時 baseリソースで
	eALLY_LONG_SHOOTING,		// 味方の遠隔射撃・銃での攻撃) baseリソースで
	eALLY_LONG_MAGIC,			// 味方の遠隔魔法での攻撃 baseリソースで
	eALLY_LONG_ALL,				// 味方の遠隔攻撃での攻撃 baseリソースで
	eALLY_KNIGHT_SLASH,			// 味方の騎士系の斬撃での攻撃 baseリソースで
	eALLY_KNIGHT_STRIKE,		// 味方の格闘系の打撃での攻撃 baseリソースで
	eALLY_KNIGHT_THRUST,		// 味方の格闘系の刺突での格闘での攻撃 baseリソースで
	eALLY_KNIGHT_ALL,			// 味方の近接攻撃での近接攻撃での攻撃 baseリソースで
	eALLY_NEAR_SLASH,			// 味方の騎士系の斬撃での攻撃 baseリソースで
	eALLY_NEAR_STRIKE,			// 味方の格闘系の打撃での攻撃 baseリソースで
	eALLY_NEAR_THRUST,			// 味方の格闘系の刺突での格闘での攻撃 baseリソースで
	eALLY_NEAR_ALL,				// 味方の近接攻撃での近接攻撃での攻撃 baseリソースで
	eALLY_SHIELD,				// 味方の盾の攻撃時 baseリソースで
	eATK_SLASH,					// 斬撃攻撃で攻撃した
	eATK_STRIKE,				// 打撃攻撃で攻撃した
	eATK_THRUST,				// 刺突攻撃で攻撃した
	eATK_SHOOTING,				// 射撃攻撃で攻撃した
	eATK_MAGIC,					// 魔法攻撃で攻撃した
}
