/// <summary>
/// Battle ability categories numbered 0 to 4, with eNONE as the zero default.
/// </summary>
public enum EBattleAbilityType
{
	eNONE,
	eLEADER,
	eATK,
	eDEF,
	eETC
}
