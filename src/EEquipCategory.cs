/// <summary>
/// Equipment categories numbered 1 to 6; no member is zero, so default(EEquipCategory) has no name.
/// </summary>
public enum EEquipCategory
{
	eWEAPON = 1,
	eSHIELD,
	eHEAD,
	eBODY,
	eACCESSORY,
	eVIEWABLE,	// モデルに反映しない区分
}
