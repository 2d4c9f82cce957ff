/// <summary>
/// Battle SE kinds numbered 0 to 35 in declared order; eNUM, which is 36, equals the count of every
/// member before it, eNONE included.
/// </summary>
public enum ESEBattleKind
{
	eNONE,
	eCURTAIN_FOREST,
	eSTART,
	eWAVE_CHANGE,
	eDROP_GOLG,
	eDROP_ALCHEMY,
	eDROP_BOX_N,
	eDROP_BOX_R,
	eDROP_BOX_SR,
	eSKIP_ON,
	ePAUSE_ON,
	eWOOD_WINDOW_OPEN,
	eWOOD_WINDOW_CLOSE,
	eSLOT_MOVE,
	eSLOT_STOP,
	eSLOT_SKILL_S,
	eSLOT_SKILL_L,
	eBOSS_ENTRY,
	eWIN_JINGLE,
	eLOSE_JINGLE,
	eLV_UP,
	eFRIENDLY_UP,
	eFRIENDLY_DOWN,
	eRANK_UP,
	eBATTLE_BONUS,
	eENEMY_JUMP_IN_N,
	eENEMY_JUMP_IN_H,
	eENEMY_JUMP_IN_F,
	eDOWN_N,
	eDOWN_H,
	eFLICK_CHARGE,
	eSTAN,
	eITEM_DROP,
	eRESULT_IN,
	eBOX_OPEN,
	eITEM_GET,
	eNUM
}
