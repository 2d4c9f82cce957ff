/// <summary>
/// Mission types numbered 0 to 4, then 11 and 13; the values between them have no names.
/// </summary>
public enum EMissionType
{
	eNONE,
	eONCE,
	eREPEAT,
	eEVENT,
	eDAILY,
	eCONDITION_ONCE = 11,
	eCONDITION_EVENT = 13
}
