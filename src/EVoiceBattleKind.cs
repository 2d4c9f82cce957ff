/// <summary>
/// eNUM equals the number of entries before it, 25 including eNONE, so new kinds go above it.
/// </summary>
public enum EVoiceBattleKind
{
	eNONE,
	eATTACK_S_A,	//アシスト　攻撃1
	eATTACK_S_B,	//アシスト　攻撃2
	eATTACK_B_A,	//メイン　攻撃1
	eATTACK_B_B,	//メイン　攻撃2
	eDAMAGE_A,		//アシスト　被弾１
	eDAMAGE_B,		//アシスト　被弾２
	eHP_YELLOW,		//HP黄色
	eHP_RED,		//HP赤
	eDEAD,			//死亡
	eSKILL_1,		//スキル使用１
	eSKILL_2,		//スキル使用２
	eSKILL_3,		//スキル使用３
	eSKILL_F_1,		//スキル使用１（女主人公）
	eSKILL_F_2,		//スキル使用２ (女主人公)
	eSKILL_F_3,		//スキル使用３ (女主人公)
	eSKILL_CHARGE_1,	//スキルチャージ1
	eSKILL_CHARGE_2,	//スキルチャージ2
	eSKILL_CHARGE_3,	//スキルチャージ3
	eBOSS_ENTRY,		//ボス登場
	eRECOVER,			//回復した
	eSLOT_DECIDE,
	eCLEAR,				//クリア
	eCLEAR_F,			//クリア(女主人公)
	eLV_UP,				//レベルアップ
	eNUM,
}
