/// <summary>
/// Values are positional; appending after eLOGIN_4 keeps the existing numbers unchanged.
/// </summary>
public enum EVoiceIzumiKind
{
	eNONE,
	eRECEIVED_INFO,	//	受信(おしらせ 親愛度)
	eRECEIVED_PRESENT, //受信(プレゼント 親愛度)
	eWEATHER_RAIN,	//	天気雨(親愛度)
	eWEATHER_WIND,	//	天気風(親愛度)
	eWEATHER_SNOW,	//	天気雪(親愛度)
	eWEATHER_FINE,	//	天気晴(親愛度)
	eWEATHER_HOT,	//	天気暑(親愛度)
	eUNIQUE_1,		//	特殊1(親愛度)
	eUNIQUE_2,		//	特殊2(親愛度)
	eUNIQUE_3,		//	特殊3(親愛度)
	eUNIQUE_4,		//	特殊4(親愛度)
	eUNIQUE_5,		//	特殊5(親愛度)
	eUNIQUE_6,		//	特殊6(親愛度)
	eLOGIN_1,		//	ログイン1
	eLOGIN_2,		//	ログイン2
	eLOGIN_3,		//	ログイン3
	eLOGIN_4,		//	ログイン4

}
