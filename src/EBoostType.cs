/// <summary>
/// Boost kinds numbered 0 to 2, with eNONE as the zero default.
/// </summary>
public enum EBoostType
{
	eNONE,
	eDROP_ITEM,
	eBATTLE_EXP
}
