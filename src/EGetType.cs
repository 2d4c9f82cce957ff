/// <summary>
/// Get types numbered 0 to 6, with eNONE as the zero default.
/// </summary>
public enum EGetType
{
	eNONE,
	eITEM,
	eEQUIP,
	eCHARA,
	eMATERIAL,
	eQUEST,
	eMODIFIER
}
