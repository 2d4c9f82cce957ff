//---------------------------------------------
/// <summary>
/// AUTO GENERATED 
/// </summary>
public enum ESEWpnKind
{
	/// <summary>
	/// eNONE is 0; the later members count up by one, so their order fixes each value.
	/// </summary>
	eNONE = 0,
	eSWORD_N,
	eSWORD_H,
	eSTRIKE_N,
	eSTRIKE_H,
	eTHRUST_N,
	eTHRUST_H,
	eARROW_SHOT,
	eARROW_N,
	eARROW_H,
	eGUN_SHOT,
	eRIFLE_SHOT,
	eGUN_N,
	eGUN_H,
	eMAGIC_SHOT,
	eMAGIC_FIRE_N,
	eMAGIC_FIRE_H,
	eMAGIC_WATER_N,
	eMAGIC_WATER_H,
	eMAGIC_EARTH_N,
	eMAGIC_EARTH_H,
	eMAGIC_LIGHT_N,
	eMAGIC_LIGHT_H,
	eMAGIC_DARK_N,
	eMAGIC_DARK_H,
	eMAGIC_HEAL_SHOT,
	eMAGIC_HEAL_N,
	eHARP_SHOT,
	eKNOCK_BACK,
	eSHIELD_GUARD,
	/// <summary>
	/// eNUM equals 30, the count of members above it, eNONE included.
	/// </summary>
	eNUM
}
