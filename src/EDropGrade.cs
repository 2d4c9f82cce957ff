/// <summary>
/// Drop grades numbered 0 to 3, with eNONE as zero and eGOLD as three.
/// </summary>
public enum EDropGrade
{
	eNONE,
	eNORMAL,
	eSILVER,
	eGOLD
}
