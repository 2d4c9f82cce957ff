/// <summary>
/// Same layout as EVoiceModelingKind; the default value 0 is eIN.
/// </summary>
public enum EVoiceSmithKind
{
	eIN,
	eOUT,
	eACT_1,
	eACT_2,
	eSUCCESS_1,	// .065% or ドロップ
	eSUCCESS_2, // 1.25% ・武器錬成
	eSUCCESS_3, // 2.5% 錬金
	eSUCCESS_4, // 7.5% 錬金
	eSUCCESS_5, // 15% or 究極
	eSUCCESS_6, // 全職業　50%
}
