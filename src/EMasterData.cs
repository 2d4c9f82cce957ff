/// <summary>
/// Master data kinds numbered 0 to 27 in declared order; eITEM is zero, eMODIFIER is 27, and no
/// count member exists.
/// </summary>
public enum EMasterData
{
	eITEM,
	eCHARA,
	eEQUIP,
	eENEMY,
	eQUEST,
	eWORLD,
	eSHOP,
	eUSER,
	eMATERIAL,
	eWEATHER,
	eLANDFORM,
	eUNLOCK,
	eABILITY,
	eSKILL,
	eBENEDICTION,
	eVEND,
	eRARITY,
	eRECIPE,
	eFLICK,
	eRAID,
	eSERIALCODE,
	eWORDS,
	eBOOST,
	eMISSION,
	eRANKING,
	eGACHA,
	ePRICE,
	eMODIFIER
}
