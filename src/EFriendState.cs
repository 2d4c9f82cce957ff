/// <summary>
/// Friend states numbered 0 to 3; eBLOCK jumps to 5, so 4 has no name.
/// </summary>
public enum EFriendState
{
	eNONE,
	eFRIEND,
	eREQUEST,
	eREECIVE,
	eBLOCK = 5
}
