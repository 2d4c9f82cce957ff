/// <summary>
/// Item kinds numbered 0 through 13 without gaps, plus eEXTANTION at 500; eNONE is zero, the
/// default.
/// </summary>
public enum EItem
{
	eNONE = 0,
	eMONEY = 1,
	eSTAMINA = 2,
	eKIAI = 3,
	eREVIVE = 4,
	eS_STAMINA = 5,
	eP_TICKET = 6,
	eALCHEMY_POINT = 7,
	eGOLG = 8,
	eMAJIN_COIN = 9,
	eWHALE_GOLD = 10,
	eWHALE_SILVER = 11,
	eHP_HEAL = 12,
	eSTATUS_HEAL = 13,
	eEXTANTION = 500
}
