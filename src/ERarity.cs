/// <summary>
/// Rarities go up in steps of 100, from eNORMAL at 100 to eSS_RARE at 500; eNONE is zero.
/// </summary>
public enum ERarity
{
	eNONE,
	eNORMAL = 100,
	eH_NORMAL = 200,
	eRARE = 300,
	eS_RARE = 400,
	eSS_RARE = 500
}
