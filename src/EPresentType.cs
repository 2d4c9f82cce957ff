/// <summary>
/// Present types numbered 1 to 4; no member is zero.
/// </summary>
public enum EPresentType
{
	eITEM = 1,
	eEQUIP,
	eCHARA,
	eMATERIAL
}
