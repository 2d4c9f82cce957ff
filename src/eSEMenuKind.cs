//---------------------------------------------
/// <summary>
/// AUTO GENERATED 
/// </summary>
public enum ESEMenuKind
{
	/// <summary>
	/// Values are implicit and count up from 0, so inserting or reordering entries shifts every
	/// later value.
	/// </summary>
	eNONE,
	eTITLE_START,
	eDECIDE,
	eCANCEL,
	eSELECT,
	eALEAT,
	eWINDOW_OPEN,
	eWINDOW_CLOSE,
	eLOGINBONUS_STAMP,
	eMENU_OPEN,
	eMENU_CLOSE,
	eWORLD_CHANGE,
	eQUEST_START,
	eQUEST_TITLE,
	eQUEST_CLEAR,
	eCOMP_DECIDE,
	eCOMP_DIRECTION,
	eCOMP_RESULT_NORMAL,
	eCOMP_RESULT_SUCCESS,
	eCOMP_RESULT_BEST,
	eGAUGE_CHARGE,
	eGAUGE_MAX,
	eLEVEL_UP,
	eSELL,
	eSHOP_PURCHASE,
	eSLIDE,
	eWHALE_SELL,
	eCOUNT_NUMBER,
	ePINCH_IN,
	ePINCH_OUT,
	eLAUNCHER_IN,
	eLAUNCHER_OUT,
	eBOOK_NEXT_1,
	eBOOK_NEXT_2,
	eBOOK_CLEAR,
	eBOOK_MARKER,
	eBOOK_CLOSE,
	eTEXT_EMPHASIS,
	eROOT_UNLOCK,
	eGACHA_DECIDE,
	eGACHA_DIRECTION_1,
	eGACHA_DIRECTION_2,
	eGACHA_DIRECTION_3,
	eCARD_GET_N,
	eCARD_GET_R,
	eCARD_GET_SSR,
	eWHALE_BOOST,
	/// <summary>
	/// eNUM follows the last real entry, so its value, 47, equals the number of members above it,
	/// eNONE included.
	/// </summary>
	eNUM
}
