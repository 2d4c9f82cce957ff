/// <summary>
/// Battle types numbered 0 to 10 without gaps; eNONE is zero, the enum default.
/// </summary>
public enum EBattleType
{
	eNONE = 0,
	eNORMAL = 1,
	eTIME_ATTACK = 2,
	eBOSS = 3,
	eGUARD = 4,
	eSURVIVAL = 5,
	eTUTORIAL_1 = 6,
	eTUTORIAL_2 = 7,
	eTUTORIAL_3 = 8,
	eTUTORIAL_4 = 9,
	eTUTORIAL_5 = 10
}
