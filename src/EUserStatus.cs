/// <summary>
/// アカウントの状態（user.status.account）
/// </summary>
public enum EUserStatus
{
	eLINKED = 1,	// アカウントがある：ログインできる
}
