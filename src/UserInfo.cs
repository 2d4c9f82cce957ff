/// <summary>
/// Describes the user in ResponseData.user. ResponseData.AccountError casts account_lock.type to
/// EAccountLock and returns false when user or account_lock is null.
/// </summary>
public class UserAssistInfo {
	public string count_start { get; set; }
	public int count { get; set; }
}
public class UserLockInfo {
	public int type { get; set; }
	public string expire { get; set; }
}
public class UserInfo {
    public int id { get; set; }
    public string name { get; set; }
    public string inv_code { get; set; }
	public string trs_code { get; set; }
    public UserStatusInfo status { get; set; }
    public UserAssistInfo assist { get; set; }
	public UserLockInfo account_lock { get; set; }	// アカウントロック情報
}
