/// <summary>
/// Battle achievements with explicit values 0 to 6; eNONE is zero.
/// </summary>
public enum EBattleAchieve
{
	eNONE = 0,
	eTIME_BONUS = 1,
	eNO_DEAD = 2,
	eSKILL_FINISH = 3,
	eSHIELD_BREAK = 4,
	eMAX_CHAIN = 5,
	eNO_DAMAGE = 6
}
