/// <summary>
/// Members 0 to 15 run in declared order, 16 to 20 have no names, and 21 to 30 are assigned out of
/// order, such as eSHIELD at 27.
/// </summary>
public enum EModEquipType
{
	eNONE,
	eSWORD,
	eBLADE,
	eDUALSWORD,
	eKNUKCLE,
	eMACE,
	eHAMMER,
	eRAPIER,
	eSPEAR,
	eLANCE,
	eBOW,
	eGUN,
	eRIFLE,
	eROD,
	eSTAFF,
	eHARP,
	eSHIELD = 27,
	eHELM = 21,
	eHELM_M,
	eHELM_F,
	eBODY = 24,
	eBODY_M,
	eBODY_F,
	eACCESSORY = 28,
	eBODY_A = 30,
	eHELM_A = 29
}
