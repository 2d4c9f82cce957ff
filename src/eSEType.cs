//---------------------------------------------
/// <summary>
/// AUTO GENERATED 
/// </summary>
public enum ESEType
{
	/// <summary>
	/// eMENU is 0 and there is no count member, so a default value means the menu group.
	/// </summary>
	eMENU,
	eADV,
	eBATTLE,
	eACTION,
	eWEAPON,
	eSKILL,
	eMENU_EX
}
