/// <summary>
/// Character types numbered 0 to 5, with eNONE as the zero default.
/// </summary>
public enum ECharaType
{
	eNONE,
	eMAIN,
	eSUB,
	eSUB_PERSON,
	ePERSONAGE,
	eOTHER
}
