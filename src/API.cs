/// <summary>
/// Codes of the client's own API errors.
/// </summary>
public static class API
{
	/// <summary>
	/// A code is the action of the popup button it comes with, so it is read as an EAction.
	/// </summary>
	public enum ERROR_CODE
	{
		P31_EXT_NETWORK_ERROR = (int)EAction.eRETRY,	// 通信エラー: 再試行
	}
}
