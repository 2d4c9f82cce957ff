/// <summary>
/// Equipment parts numbered 0 to 5; eNUM, which is six, is the part count.
/// </summary>
public enum EEquipmentPart
{
	eMAIN_WEAPON,
	eSUB_WEAPON,
	eHEAD,
	eBODY,
	eACCESSORY_1,
	eACCESSORY_2,
	eNUM
}
