/// <summary>
/// eNONE is 0, so default-initialised data plays no gacha-scene voice.
/// </summary>
public enum EVoiceMariaroseKind
{
	eNONE,
	 eGACHA_FIRST_IN,	//	初回聖殿へ入る
	 eGACHA_IN,		//	聖殿へ来る
	 eGACHA_OUT,		//	聖殿から出る
	 eWHALE_DECIDE	//  ポンポン宝箱決定
}
