/// <summary>
/// Enemy detail types numbered 0 to 20 in declared order; eNONE is zero and eROCK is twenty.
/// </summary>
public enum EEnemyDetailType
{
	eNONE,
	eHUMAN,
	eGOBLIN,
	eGOBLIN_MET,
	eSKELETON,
	eSKELETON_FLY,
	eLIZARD,
	eLIZARD_CHAOS,
	eLIZARD_POISON,
	ePENGIN,
	eCRAB,
	eCRAB_CHAOS,
	eWOLF,
	eWOLF_CHAOS,
	eRAFFLESIA,
	eHOB_GOBLIN,
	eCHIMERA,
	eUNDEAD,
	eREDDRAGON,
	eSLIME,
	eROCK
}
