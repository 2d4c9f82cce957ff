/// <summary>
/// Genders; eNONE is zero, eMAN is one and eWOMAN is two.
/// </summary>
public enum EGender
{
	eNONE,
	eMAN,
	eWOMAN
}
