//---------------------------------------------
/// <summary>
/// 種族
/// </summary>
public enum ESpeciesType
{
	/// <summary>
	/// eNONE is 0, the default; the seven species take 1 through 7.
	/// </summary>
	eNONE = 0,
	eHUMAN,
	eANIMAL,
	eARMOR,
	eFLY,
	eMAGIC,
	eUNDEAD,
	ePLANT,
}
