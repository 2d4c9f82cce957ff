/*
 * Keeps a Google Play billing receiver alive for the whole session. It initializes the billing
 * library, forwards whether billing is supported to PurchaseShopManager.Enable, and unbinds the
 * billing service when the app quits.
 */
using UnityEngine;

/// <summary>
/// 課金レシーバクラス.
/// </summary>
public class PurchaseListener : MonoBehaviour
{
    /// <summary>
    /// Use this for initialization
    /// </summary>
    private void Start ()
    {
        // Surviving scene loads keeps the event handlers subscribed and the quit-time unbind in
        // place until the app exits.
        DontDestroyOnLoad( gameObject );
    }

    /// <summary>
    /// アプリケーション開始時
    /// </summary>
    private void Awake()
    {
        string publicKey = "your public key from the Android developer portal here";
        publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        // Awake runs before Start, so the library is initialized as soon as the object exists, and
        // signature auto-verification is switched on right after.
        GoogleIAB.init( publicKey );
        GoogleIAB.setAutoVerifySignatures( true );
    }

    /// <summary>
    /// 有効化時の処理
    /// </summary>
    private void OnEnable() {
        GoogleIABManager.billingSupportedEvent += BillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += BillingNotSupportedEvent;
    }

    /// <summary>
    /// 無効化時の処理
    /// </summary>
    private void OnDisable() {
        // Handlers are removed on disable, so the static events never call into a disabled or
        // destroyed listener.
        GoogleIABManager.billingSupportedEvent -= BillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= BillingNotSupportedEvent;
    }

    /// <summary>
    /// 課金使用可能通知
    /// </summary>
    void BillingSupportedEvent() {
        Debug.Log( "billingSupportedEvent" );
        PurchaseShopManager.Enable = true;
    }

    /// <summary>
    /// 課金使用不能通知
    /// </summary>
    void BillingNotSupportedEvent( string error ) {
        Debug.Log( "billingNotSupportedEvent: " + error );
        PurchaseShopManager.Enable = false;
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    private void OnApplicationQuit()
    {
        // アプリケーション終了時に課金アクティビティサービスを終了する
        GoogleIAB.unbindService();
    }
}
