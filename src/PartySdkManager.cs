/*
 * Static wrappers that report app start, tutorial completion and purchases to the Partytrack SDK,
 * logging each call. SendStart passes the app ID and key, SendTutorial sends the fixed tutorial
 * event ID, and SendPayment reports a quantity of 1 priced in JPY. OpenDebugInfo opens the SDK's
 * debug dialog.
 */
using UnityEngine;

//////////////////////////////////////////////////
// PartySdkのマネージャ
//////////////////////////////////////////////////
public static class PartySdkManager
{
    private static readonly int scAppId = 0;  //< AppID
    private static readonly string scAppKey = "YOUR_APP_KEY"; //< AppKey
    private static readonly int scEventId = 33354;  //< チュートリアル完了のイベントID
    private static readonly string scPriceCurrency = "JPY";  //< アイテム価格の通貨

    //! 起動完了を送信
    public static void SendStart()
    {
        Partytrack.start(scAppId, scAppKey);
        Debug.Log("PartySdk : SendStart");
    }

    //! チュートリアル完了を送信
    public static void SendTutorial()
    {
        Partytrack.sendEvent(scEventId);
        Debug.Log("PartySdk : SendTutorial");
    }

    //! 課金を送信
    public static void SendPayment(string itemName, double itemPrice)
    {
        Partytrack.sendPayment(itemName, 1, scPriceCurrency, itemPrice);
        Debug.Log("PartySdk : SendPayment : " + itemName + " " + scPriceCurrency + " " + itemPrice);
    }

    //! デバッグ情報ダイアログを開く
    public static void OpenDebugInfo()
    {
        Partytrack.openDebugInfo();
    }
}
