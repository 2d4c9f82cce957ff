// Stand-in for the Partytrack SDK (install, event and payment tracking). Written from the scripts'
// calls. There is no tracking service here: it sends nothing and logs what it was asked to send.
public static class Partytrack
{
	public static void start(int appId, string appKey) { UnityEngine.Debug.Log("Partytrack: not sent (no tracking service): start " + appId); }
	public static void sendEvent(int eventId) { UnityEngine.Debug.Log("Partytrack: not sent (no tracking service): event " + eventId); }
	public static void sendPayment(string itemName, int itemNum, string currency, double price)
	{
		UnityEngine.Debug.Log("Partytrack: not sent (no tracking service): payment " + itemName + " x" + itemNum + " " + price + " " + currency);
	}
	public static void openDebugInfo() { }
}
