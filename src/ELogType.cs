/// <summary>
/// Log types numbered 0 to 5; eCOMMON is zero and so is the default.
/// </summary>
public enum ELogType
{
	eCOMMON,
	eGAME,
	eADV,
	eSYSTEM,
	eASSET,
	eNETWORK
}
