/// <summary>
/// Time of day, with eNONE at 0 and eUNKNOWN at 4.
/// </summary>
public enum ETimeZone
{
	eNONE,
	eDAYTIME,
	eEVENING,
	eNIGHT,
	eUNKNOWN
}
