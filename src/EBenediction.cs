/// <summary>
/// Benediction kinds numbered 0 to 8; the members ending in 1 and 2 are distinct values.
/// </summary>
public enum EBenediction
{
	eNONE,
	eHP_UP1,
	eHP_UP2,
	eATK_UP1,
	eATK_UP2,
	eEXP_UP,
	eMIX_UP,
	eHP_ATK_UP1,
	eHP_ATK_UP2
}
