/// <summary>
/// Icon of a popup that the client adds itself. NetworkRequest passes it as the popup's type,
/// and type 1 opens the AP recovery popup, so the icons start at 2.
/// </summary>
public enum EDispPopupIcon
{
	eCHECK = 2,		// 確認
	eWARNING = 3,	// 警告
}
