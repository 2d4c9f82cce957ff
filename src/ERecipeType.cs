/// <summary>
/// Recipe types numbered 0 to 2, with eNONE as the zero default.
/// </summary>
public enum ERecipeType
{
	eNONE,
	eNORMAL,
	eAROUSAL
}
