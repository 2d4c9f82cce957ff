/// <summary>
/// Notice types numbered 0 to 4, with eNONE as the zero default.
/// </summary>
public enum ENoticeType
{
	eNONE,
	eNOAH,
	eOPENURL,
	eWEBVIEW,
	eSCENE
}
