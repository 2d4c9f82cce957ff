/// <summary>
/// Benediction effects numbered 0 to 5; the order differs from EBenediction, where eMIX_UP is six.
/// </summary>
public enum EBenedictionEffect
{
	eNONE,
	eMIX_UP,
	eEXP_UP,
	eHP_UP,
	eATK_UP,
	eHP_ATK_UP
}
