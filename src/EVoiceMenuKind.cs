/// <summary>
/// eNUM counts the preceding entries, 9 including eNONE, so it must stay last.
/// </summary>
public enum EVoiceMenuKind
{
	eNONE,
	ePARTY_LEADER,	//	編成リーダー
	ePARTY_JOIN,	//	編成入る
	eGACHA_SSR,		//	セインの祠へ来る(SSR)
	eGACHA_SR,		//	セインの祠へ来る(SR)
	eGACHA_R,		//	セインの祠へ来る(R)
	eTHANKS_S,		//	ありがとう(小登録)
	eTHANKS_L,		//	ありがとう(大登録)
	eLEVEL_UP,		//	スキル習得時のレベルアップ
	eNUM,

}
