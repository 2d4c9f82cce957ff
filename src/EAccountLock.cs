/// <summary>
/// アカウントロック状態 (user.account_lock.type)
/// </summary>
public enum EAccountLock
{
	eNONE = 0,		// ロックなし
	eINFINITY = 1,	// 無期限
	eLIMIT = 2,		// 期限付き
}
