/// <summary>
/// Parameter types; eATK is zero and so is the default, and eDEF is one.
/// </summary>
public enum EParamType
{
	eATK,
	eDEF
}
