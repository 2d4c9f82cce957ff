/// <summary>
/// Battle styles numbered 0 to 3, with eNONE as the zero default.
/// </summary>
public enum EBattleStyle
{
	eNONE,
	eKNIGHT,
	eNEAR,
	eLONG
}
