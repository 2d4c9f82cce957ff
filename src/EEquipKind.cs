/// <summary>
/// Equip kinds take values 1 to 5, then 21 to 24, then eEXP at 1000; eNONE is zero.
/// </summary>
public enum EEquipKind
{
	eNONE,
	eSLASH = 1,
	eSTRIKE = 2,
	eTHRUST = 3,
	eSHOOTING = 4,
	eMAGIC = 5,
	eHEAD = 21,
	eBODY = 22,
	eSHIELD = 23,
	eACCESSORY = 24,
	eEXP = 1000
}
