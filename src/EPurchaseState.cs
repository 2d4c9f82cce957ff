/// <summary>
/// Purchase states numbered 0 to 3, with eNONE as the zero default.
/// </summary>
public enum EPurchaseState
{
	eNONE,
	eENABLE,
	eNEED_AUTH,
	eDISABLE
}
