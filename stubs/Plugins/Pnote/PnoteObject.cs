// Stand-in for the Pnote push-notification plug-in (PnoteObject). Written from the scripts'
// calls. There is no push service here: it keeps the user and server type it was started with.
public static class PnoteObject
{
	static int s_userId;
	static string s_serverType;

	public static void Init(int userId, string serverType)
	{
		s_userId = userId;
		s_serverType = serverType;
	}
}
