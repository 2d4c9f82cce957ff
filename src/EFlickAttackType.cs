/// <summary>
/// Flick attack types numbered 0 to 6, with eNONE as the zero default.
/// </summary>
public enum EFlickAttackType
{
	eNONE,
	eNORMAL,
	eTWICE,
	eTRIPLE,
	eHEAL_RANGE,
	eREVIVAL,
	eBUF
}
