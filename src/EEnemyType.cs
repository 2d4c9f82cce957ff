/// <summary>
/// Enemy types; eTYPE_NORMAL is zero and so is the default, and eTYPE_BOSS is one.
/// </summary>
public enum EEnemyType
{
	eTYPE_NORMAL,
	eTYPE_BOSS
}
