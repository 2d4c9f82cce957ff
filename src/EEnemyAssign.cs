/// <summary>
/// Enemy assign values numbered 0 to 4, with eNONE as the zero default.
/// </summary>
public enum EEnemyAssign
{
	eNONE,
	eNORMAL,
	eBACKS,
	eMIDDLE,
	eFORWARD
}
