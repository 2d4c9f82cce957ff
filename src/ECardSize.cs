/// <summary>
/// Card sizes numbered 0 to 2; eSMALL is zero and so is the default.
/// </summary>
public enum ECardSize
{
	eSMALL,
	eMIDDLE,
	eLARGE
}
