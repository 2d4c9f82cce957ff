/*
 * Resumes Google Play purchases left unfinished by an earlier run. Create starts it only while the
 * purchase_trying key is stored. Init asks the server for the purchase master, ReceiveList then
 * queries the Google inventory, and QueryInventorySucceededEvent refreshes prices and queues owned
 * purchases that are not already handled. Update advances the queue only in eWAIT: it commits the
 * head to the server and switches to eBUY until the commit result and its popup return it to
 * eWAIT. When the queue is empty the object destroys itself, and OnDestroy clears the key and runs
 * the caller's delegate.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 課金復帰クラス.
/// </summary>
public class PurchaseRestoration : MonoBehaviour {

    /// <summary>
    /// 状態.
    /// </summary>
    private enum EState {
        /// <summary>
        /// eWAIT is the only state in which Update advances the queue; eGETLIST and eBUY are set
        /// while a request is pending.
        /// </summary>
        eNONE,

        eGETLIST,
        eCONFIRM,
        eWAIT,

        eBUY,
    };

    /// <summary>
    /// 送られてきた課金リスト.
    /// </summary>
    private PurchaseInfoList m_sPurchaseMaster;
    /// <summary>
    /// Working copy of the master list. QueryInventorySucceededEvent rewrites its prices and
    /// removes products the store does not return, which leaves the master array as received.
    /// </summary>
    private List<PurchaseInfo> m_sPurchaceInfo = new List<PurchaseInfo>(); 

    /// <summary>
    /// 購入処理中のも.
    /// </summary>
    private PurchaseListItem m_sBuyItem;
    /// <summary>
    /// Master entry for the purchase at the head of the queue. Its cn is sent with the commit, and
    /// its name and price are used for the payment report after success.
    /// </summary>
    private PurchaseInfo     m_sBuyInfo;

    /// <summary>
    /// トランザクションID.
    /// </summary>
    private string m_sTransactionID = string.Empty;

    /// <summary>
    /// 再決済リスト.
    /// </summary>
    private List<GooglePurchase> m_vReserveList = new List<GooglePurchase>();
    /// <summary>
    /// 買えた商品リスト.
    /// </summary>
    private List<GooglePurchase> m_vSuccessList = new List<GooglePurchase>();

    /// <summary>
    /// Has google billing
    /// </summary>
    private static bool m_bEnable    = true;

    /// <summary>
    /// Has google billing
    /// </summary>
    public static bool Enable {
        // Static, so the flag outlives any single restoration object. It starts true, and
        // ReceiveList skips the inventory query while it is false.
        get {
            return m_bEnable;
        }
        set {
            m_bEnable = value; 
        }
    }


    /// <summary>
    /// 状態.
    /// </summary>
    private EState m_eState;

    /// <summary>
    /// 走る関数.
    /// </summary>
    private System.Action m_sDelegate;

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update () {
        #region コネクティングアイコン
        // The connecting icon is requested every frame while the state is eNONE, eGETLIST or eBUY.
        if( m_eState != EState.eWAIT &&
            m_eState != EState.eCONFIRM ){
            ConnectingIcon.DispRequest();
        }
        #endregion

        // 待機中
        if( m_eState == EState.eWAIT ) {

            // 再決済対象が残っている
            if( 0 < m_vReserveList.Count ) {

                // Remembering the head's signature lets the awaiting-verification handler ignore a
                // callback for the same transaction.
                m_sTransactionID = m_vReserveList[0].signature;
                // A product missing from the filtered info list is dropped from the queue, and the
                // next one is tried on the following frame.
                m_sBuyInfo = FindPurchaseInfo( m_vReserveList[0].productId );
                if( m_sBuyInfo != null ){
                    // eBUY stops Update from sending the same receipt again on the next frame.
                    // Only the commit callback or a popup returns the state to eWAIT.
                    BuyRestoration( m_sBuyInfo.cn, m_vReserveList[0] );

                }else{
                    // 違ったら飛ばす
                    m_vReserveList.RemoveAt(0);

                }
                
            }else{
                // 全て終了
                Destroy( this.gameObject );

            }
        }
    }
    
    /// <summary>
    /// 終了.
    /// </summary>
    private void OnDestroy(){

        // 処理試行中チェックを切る
        PlayerPrefs.DeleteKey( "purchase_trying" );
        // Deleting the key means Create will not start restoration again until the key is stored
        // anew, whether or not every queued purchase was committed.
        PlayerPrefs.Save();

        // デリゲート呼ぶ
        if( m_sDelegate != null ){
            m_sDelegate();
            // Clearing the delegate after calling it makes it run once.
            m_sDelegate = null;
        }

        Debug.Log( "復帰処理完了" );
    }

    /// <summary>
    /// 課金情報を見つける.
    /// </summary>
    /// <returns>The purchase info.</returns>
    /// <param name="productID">Product I.</param>
    private PurchaseInfo FindPurchaseInfo( string productID ){
        // Linear search that returns the first entry whose product_id compares equal to the given
        // ID, or null when none does.
        foreach( PurchaseInfo info in m_sPurchaceInfo ){
            if( info.product_id.CompareTo( productID ) == 0 ){
                return info;
            }
        }

        return null;
    }

    /// <summary>
    /// 復帰の購入.
    /// </summary>
    private void BuyRestoration( int cn, string receipt ){
        // Both overloads set eBUY right after sending, so Update pauses until
        // BuyRestorationSuccess handles the result.
        NetworkManager.PurchaseCommit( cn, receipt, BuyRestorationSuccess );
        m_eState = EState.eBUY;
    }
    
    /// <summary>
    /// 復帰の購入.
    /// </summary>
    private void BuyRestoration( int cn, GooglePurchase purchase ){
        NetworkManager.PurchaseCommit( cn, purchase.originalJson, purchase.signature, BuyRestorationSuccess );
        m_eState = EState.eBUY;
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    private void Init( System.Action del ){
        // Called by Create right after the component is added, so the event handlers from OnEnable
        // are already subscribed when the requests start.
        m_sDelegate = del;
        
        // 決済リスト一覧呼ぶ
        m_eState = EState.eGETLIST;
        NetworkManager.GetPurchaseList( ReceiveList );
    }

    /// <summary>
    /// リスト受取.
    /// </summary>
    /// <param name="result">Result.</param>
    private void ReceiveList( EAction result ){
        if( result != EAction.ePROGRESS ) {
            // After a failed list request the queue is still empty, so the next Update destroys
            // the object, which clears the key and runs the delegate.
            m_eState = EState.eWAIT;
            return ;
        }

        // 購入リストビルド
        m_sPurchaseMaster = GameStateManager.ResData.purchase;

        // Copies the server array into a list so that products unavailable in the store can be
        // removed later.
        m_sPurchaceInfo.Clear();
        for( int count = 0; count < m_sPurchaseMaster.list.Length; count++ ){
            m_sPurchaceInfo.Add( m_sPurchaseMaster.list[count] );
        }

        // 使用不能おぷじぇくとは作成しない
        if( m_bEnable ){
            // The answer comes through QueryInventorySucceededEvent or QueryInventoryFailedEvent,
            // and the state stays eGETLIST until one of them runs.
            GoogleIAB.queryInventory( m_sPurchaseMaster.GetProductIDList() );
        }else{
            // When billing is unavailable nothing is queued, so eWAIT leads straight to
            // self-destruction on the next frame.
            m_eState = EState.eWAIT;
            Debug.Log( "購入できない" );
        }
    }

    /// <summary>
    /// 再実行購入処理成功.
    /// </summary>
    private void BuyRestorationSuccess( EAction act ){
        Debug.Log( "Buy restoration success : " + GameStateManager.ResData.api.status );

        // Status 1 or 2 means the server holds the purchase. The Google purchase is then consumed,
        // the head moves from the queue to the success list so a later inventory result will not
        // queue it again, and the key is cleared.
        switch( GameStateManager.ResData.api.status ){
            // サーバで確認できたら消す (検証済み / アイテム付与済み)
            case 1:
            case 2:

                Debug.Log( "Close transaction " + m_vReserveList[0].productId );
                GoogleIAB.consumeProduct( m_vReserveList[0].productId );

                // 削除
                if( 0 < m_vReserveList.Count ) {
                    m_vSuccessList.Add( m_vReserveList[0] );
                    m_vReserveList.RemoveAt( 0 );
                }
                
                // 処理試行中チェックを切る
                PlayerPrefs.DeleteKey( "purchase_trying" );
                PlayerPrefs.Save();

                break;

            default :
                break;
        }

        // ポップアップ出して終了
        if( act != EAction.ePROGRESS ){
            // A failed commit returns to eWAIT without showing a popup or reporting a payment.
            m_eState = EState.eWAIT ;
            return ;
        }

        // パーティSDK決済
        PartySdkManager.SendPayment( m_sBuyInfo.name, m_sBuyInfo.yen );
        
        // m_sBuyInfo is cleared after the payment is reported with its name and price. The popup's
        // close callback, PopupFinish, returns the state to eWAIT so that Update moves on.
        m_sBuyInfo = null;
        
        PopupManager.Create( "前回異常終了した課金処理を正常に完了しました", new PopupManager.Result( PopupFinish) );
    }
    
    /// <summary>
    /// 処理終了.
    /// </summary>
    private void PopupFinish( EAction act ){
        m_eState = EState.eWAIT;
    }
    
    // GooglePlay系処理 ////////////////////////////////////////////////////

    /// <summary>
    /// OnEnable.
    /// </summary>
    private void OnEnable()
    {
        // Unity calls OnEnable inside AddComponent, so these subscriptions are in place before
        // Init starts its requests. OnDisable removes each one, so the static events never reach a
        // destroyed checker.
        GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += QueryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += PurchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += PurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += PurchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += ConsumePurchaseFailedEvent;

        Debug.Log( "OnEnable" );
    }

    /// <summary>
    /// OnDisable.
    /// </summary>
    private void OnDisable()
    {
        GoogleIABManager.queryInventorySucceededEvent -= QueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= QueryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= PurchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= PurchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= ConsumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= ConsumePurchaseFailedEvent;

        Debug.Log( "OnDisable" );
    }


    /// <summary>
    /// Queries the inventory succeeded event.
    /// </summary>
    /// <param name="purchases">Purchases.</param>
    /// <param name="skus">Skus.</param>
    private void QueryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus ){
        Debug.Log( string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
        Prime31.Utils.logObject( purchases );
        Prime31.Utils.logObject( skus );

        // 消去対象
        List<PurchaseInfo> deleteInfo = new List<PurchaseInfo>();

        // 更新
        for(int count = 0; count < m_sPurchaceInfo.Count; count ++ ){
            bool enable = false;

            // skuの中に該当の課金情報があるか精査
            foreach( GoogleSkuInfo sku in skus ){
                if( sku.productId.CompareTo( m_sPurchaceInfo[count].product_id ) == 0 ){
                    
                    m_sPurchaceInfo[count].priceText = sku.price;
                    // priceAmountMicros holds the price in millionths, so 120000000 becomes 120;
                    // integer division drops any fraction.
                    m_sPurchaceInfo[count].price = (int)( sku.priceAmountMicros / 1000000 );
                    m_sPurchaceInfo[count].yen   = (int)( sku.priceAmountMicros / 1000000 );
                    
                    // 価値情報から数字を取り出して決める
                    string priceText = sku.price;
                    // The formatted price is stripped of backslashes, yen signs and commas, and if
                    // the result parses as an integer it replaces the micros value: ￥1,200 becomes
                    // 1200. Text that still fails to parse keeps the micros result.
                    priceText = priceText.Replace( "\\", string.Empty );
                    priceText = priceText.Replace( "￥", string.Empty );
                    priceText = priceText.Replace( ",", string.Empty );
                    int value = 0;
                    if( int.TryParse( priceText, out value ) ){
                        m_sPurchaceInfo[count].price = value;
                        m_sPurchaceInfo[count].yen   = value;
                    }

                    enable = true;
                    break;
                }
            }

            // ないものは削除
            if( !enable ){
                // Products absent from the store result are collected here and removed after the
                // loop. FindPurchaseInfo then returns null for them, and Update drops their
                // purchases from the queue.
                deleteInfo.Add( m_sPurchaceInfo[count] );
            }
        }

        // 削除
        for( int count = 0; count < deleteInfo.Count; count++ ){
            m_sPurchaceInfo.Remove( deleteInfo[count] );
        }

        // The state moves to eWAIT before queuing, and Update picks up the queue on a later frame.
        m_eState = EState.eWAIT;

        //---------------------------------
        // 全承認処理
        // どのトランザクションも所未かどうかは次の処理で判断する
        foreach( GooglePurchase purchase in purchases ){

            // 成功リストから来ていたらスルー
            for( int index = 0; index < m_vSuccessList.Count; index ++ ){
                // A purchase whose orderId is already in the success list or the queue is not
                // added again.
                if( m_vSuccessList[index].orderId == purchase.orderId ){
                    return;
                }
            }
            
            // 再実行対象に登録されているか
            for( int index = 0; index < m_vReserveList.Count; index ++ ){
                if( m_vReserveList[index].orderId == purchase.orderId ){
                    return;
                }
            }

            m_vReserveList.Add( purchase );
        }
    }

    /// <summary>
    /// Queries the inventory failed event.
    /// </summary>
    /// <param name="error">Error.</param>
    private void QueryInventoryFailedEvent( string error ){
        // After a failure the queue stays empty, so the checker shows the error and closes on the
        // next frame.
        m_eState = EState.eWAIT;
        PopupManager.Create( "商品リストの取得に失敗しました\r\n" + error );
        
        Debug.Log( "queryInventoryFailedEvent: " + error );
    }

    /// <summary>
    /// Purchases the complete awaiting verification event.
    /// </summary>
    /// <param name="purchaseData">Purchase data.</param>
    /// <param name="signature">Signature.</param>
    private void PurchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature ){
        Debug.Log( "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
        
        // 同じトランザクションは無視する
        if( m_sTransactionID.CompareTo( signature ) == 0 ){
            Debug.Log( "現在処理中のものと同じだったので無視する" );
            return;
        }
        
        // この処理が走るタイミングはなんかおかしい
        if( m_eState == EState.eWAIT ){
            // A callback that arrives while the checker is idle in eWAIT is only logged and not
            // committed.
            Debug.Log( "処理ステータスがおかしい " + Debug.GetObjectPath(gameObject) );
            return ;
        }
        // The signature is stored before committing, so a repeated callback for it is ignored. The
        // commit uses the cn from the current head's master entry.
        m_sTransactionID = signature;
        NetworkManager.PurchaseCommit( m_sBuyInfo.cn, purchaseData, signature, BuyRestorationSuccess );
    }

    /// <summary>
    /// Purchases the succeeded event.
    /// </summary>
    /// <param name="purchase">Purchase.</param>
    private void PurchaseSucceededEvent( GooglePurchase purchase ){
        Debug.Log( "purchaseSucceededEvent: " + purchase );
    }

    /// <summary>
    /// Purchases the failed event.
    /// </summary>
    /// <param name="error">Error.</param>
    /// <param name="response">Response.</param>
    private void PurchaseFailedEvent( string error, int response ){
        
        // キャンセル
        if( response == -1005 ){
            // Response -1005 is shown as a cancellation and any other code as a failure. Both
            // return to eWAIT, where Update tries the queue head again.
            PopupManager.Create( "キャンセルしました" );
        }else{
            PopupManager.Create( "購入に失敗しました" );
        }
        
        m_eState = EState.eWAIT;
        Debug.Log( "purchaseFailedEvent: " + error + ", response: " + response );
    }

    /// <summary>
    /// Consumes the purchase succeeded event.
    /// </summary>
    /// <param name="purchase">Purchase.</param>
    private void ConsumePurchaseSucceededEvent( GooglePurchase purchase ){
        Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
    }

    /// <summary>
    /// Consumes the purchase failed event.
    /// </summary>
    /// <param name="error">Error.</param>
    private void ConsumePurchaseFailedEvent( string error ){
        // A failed consume returns to eWAIT and shows a failure popup.
        m_eState = EState.eWAIT;
        PopupManager.Create( "購入に失敗しました" );
        Debug.Log( "consumePurchaseFailedEvent: " + error );
    }

    /// <summary>
    /// 課金復帰チェック.
    /// </summary>
    /// <returns><c>true</c>, if purchase was done, <c>false</c> otherwise.</returns>
    /// <param name="del">Del.</param>
    public static bool Create( System.Action del ){

        // 進行中ならgameObject追加
        if( PlayerPrefs.HasKey( "purchase_trying" ) ){
            // Returns true only when a restoration object was started, in which case the caller's
            // delegate runs from OnDestroy when it finishes. Without the key nothing is created
            // and the delegate is never called.
            GameObject obj = new GameObject( "PurchaseChecker" );

            PurchaseRestoration checker = obj.AddComponent<PurchaseRestoration>();
            checker.Init( del );

            obj.SetActive(true);
            return true;
        }

        return false;
    }
}
