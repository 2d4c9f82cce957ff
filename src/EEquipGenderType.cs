/// <summary>
/// Equipment gender types numbered 0 to 4, with eNONE as zero.
/// </summary>
public enum EEquipGenderType
{
	eNONE,
	eMALE,
	eFEMALE,
	eBOTH,
	eMALE_FAMALE
}
