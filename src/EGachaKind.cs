/// <summary>
/// Gacha kinds numbered 0 to 6, with eNONE as the zero default.
/// </summary>
public enum EGachaKind
{
	eNONE,
	ePREMIAM,
	eWHALE,
	eNORMAL,
	eCHALLENGE,
	eEVENT,
	ePREMIAM_EVENT
}
