/// <summary>
/// Hand types numbered 0 to 3, with eNONE as the zero default.
/// </summary>
public enum EHandType
{
	eNONE,
	eONE,
	eBOTH,
	eSUB
}
