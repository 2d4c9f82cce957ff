//---------------------------------------------
/// <summary>
/// 状態異常
/// </summary>
public enum EStatusAilment
{
	/// <summary>
	/// eNONE is 0; eNUM (10) counts it along with the nine ailments.
	/// </summary>
	eNONE = 0,
	ePOISON,	// 毒
	eBURN,		// 火傷
	ePARALYSIS,	// 麻痺
	eFROZEN,	// 凍結
	eCURSE,		// 呪い
	eSLOW,		// 減速
	eDARKNESS,	// 暗闇
	eSEALED,	// 封印
	eSTONE,		// 石化
	eNUM
}
