/// <summary>
/// Weapon codes sit in blocks of one hundred, and each block's hundreds digit equals the EEquipKind
/// value (eSPEAR is 302, and eTHRUST is 3); armor bases step by 100 from 1001, and each is followed
/// by _M, _F and _MF at +1 to +3; eMAX is 9102, not a count.
/// </summary>
public enum EEquipType
{
	eNONE,
	eSWORD = 101,
	eBLADE = 102,
	eDUALSWORD = 103,
	eKNUKCLE = 201,
	eMACE = 202,
	eHAMMER = 203,
	eRAPIER = 301,
	eSPEAR = 302,
	eLANCE = 303,
	eBOW = 401,
	eGUN = 402,
	eRIFLE = 403,
	eROD = 501,
	eSTAFF = 502,
	eHARP = 503,
	eSHIELD = 1001,
	eSHIELD_M,
	eSHIELD_F,
	eSHIELD_MF,
	eHELM = 1101,
	eHELM_M,
	eHELM_F,
	eHELM_MF,
	eBODY = 1201,
	eBODY_M,
	eBODY_F,
	eBODY_MF,
	eACCESSORY = 1301,
	eACCESSORY_M,
	eACCESSORY_F,
	eACCESSORY_MF,
	eEXP_SLASH = 100,
	eEXP_STRIKE = 200,
	eEXP_THRUST = 300,
	eEXP_SHOOTING = 400,
	eEXP_MAGIC = 500,
	eEXP_SHIELD = 1000,
	eEXP_HELM = 1100,
	eEXP_BODY = 1200,
	eEXP_ACCESSORY = 1300,
	eEXP_ALL = 9001,
	eEXP_WEAPON,
	eEXP_ARMOR,
	eLEVEL_BREAK = 9101,
	eMAX
}
