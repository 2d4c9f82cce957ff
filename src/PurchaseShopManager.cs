#if !UNITY_EDITOR && (UNITY_ANDROID || UNITY_IPHONE)
using Prime31;
#endif

using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class PurchaseShopManager : MonoBehaviour
{
	/// <summary>
	/// 購入可能かどうかを指定
	/// SIMアカウントOFFの多重課金防止のため
	/// </summary>
	private static bool m_bEnable = true;
	public static bool Enable
	{
		get
		{
			return m_bEnable;
		}
		set
		{
			m_bEnable = value;
		}
	}

	public GameObject m_goMain;
	public UIPlayTween[] m_sOpenAuthDiag;

	/// <summary>
	/// 動的生成用リストアイテム
	/// </summary>
	public GameObject m_goListItemPrefab;

	/// <summary>
	/// リストを表示するグリッド
	/// </summary>
	public UIGrid m_sGrid;
	public UIScrollView m_sScrollView;
	public UIButton m_sNoahButton;

	private List<PurchaseInfo> m_sPurchaceInfo = new List<PurchaseInfo>();

	private List<GameObject> m_vgoPurchaceItemList = new List<GameObject>();
	private PurchaseInfoList m_sPurchaseMaster;
	private PurchaseListItem m_sBuyItem;
	private PurchaseInfo m_sBuyInfo;

	private EState m_eState;

	/// <summary>
	/// 課金処理中に識別するトランザクションID
	/// </summary>
	private string m_sTransactionID = string.Empty;

	/// <summary>
	/// バックグラウンドで処理された課金リスト一覧
	/// トランザクションを完了できなかった場合に復元する
	/// </summary>
	private List<GooglePurchase> m_vReserveList = new List<GooglePurchase>();

	/// <summary>
	/// 課金完了したもののトランザクションを完了できなかったものをブラックリストで保存
	/// </summary>
	private List<GooglePurchase> m_vSuccessList = new List<GooglePurchase>();

	private bool m_bBackgroundMode;

	private enum EState
	{
		eNONE,
		/// <summary>
		/// リストデータ取得
		/// </summary>
		eGETLIST,
		/// <summary>
		/// 購入確認
		/// </summary>
		eCONFIRM,
		/// <summary>
		/// 購入確認待ち
		/// </summary>
		eWAIT,
		/// <summary>
		/// 課金待ち
		/// </summary>
		eBUY,
	};

	public void OnClose()
	{
		this.m_goMain.SetActive(false);
	}

	public static string GetDeveloperPayloar()
	{
		var unixTimestamp = ( DateTime.Now.ToUniversalTime().Subtract(
    		new DateTime(1970, 1, 1,9,0,0, DateTimeKind.Utc))).TotalSeconds;
		var uGuid = GameStateManager.UserID.ToString() + ((long)unixTimestamp).ToString();
		return Util.ToMD5HashString(uGuid);
	}

    private void Update()
    {
		if (m_eState != EState.eWAIT && m_eState != EState.eCONFIRM)
		{
			ConnectingIcon.DispRequest();
		}
        if (m_eState == EState.eWAIT && 0 < m_vReserveList.Count)
		{
			m_sTransactionID = m_vReserveList[0].signature;
			m_sBuyInfo = FindPurchaseInfo(m_vReserveList[0].productId);
			if (m_sBuyInfo != null)
			{
				BuyRestoration(m_sBuyInfo.cn, m_vReserveList[0]);
			}
			else
			{
				m_vReserveList.RemoveAt(0);
			}
		}
    }

	private PurchaseInfo FindPurchaseInfo(string productID)
	{
		foreach(var p in m_sPurchaceInfo)
		{
			if (0 == p.product_id.CompareTo(productID))
			{
				return p;
			}
		}
		return null;
	}

    private void BuyRestoration(int cn, string receipt)
    {
		NetworkManager.PurchaseCommit(cn, receipt, new APIResult(BuyRestorationSuccess));
        m_eState = EState.eBUY;
    }

	private void BuyRestoration(int cn, GooglePurchase purchase)
	{
        NetworkManager.PurchaseCommit(cn, purchase.originalJson, purchase.signature, new APIResult(BuyRestorationSuccess));
        m_eState = EState.eBUY;
	}

	void Start()
    {
		var canOffer = GameStateManager.IsEnableNoahOffer();
		m_sNoahButton.transform.parent.gameObject.SetActive(canOffer);
		if (canOffer)
		{
			m_sNoahButton.onClick.Add(new EventDelegate(this, "OpenNoah"));
		}
    }

    private void OpenNoah()
    {
        if (GameStateManager.IsEnableNoahOffer())
        {
            NoahUnity.Noah.Instance.Offer(GameStateManager.UserID.ToString(), NoahUnity.Noah.Orientation.Portrait);
        }
    }

    public void OpenTransactionURL()
    {
        GameStateManager.OpenURL(GameStateManager.URL.Find("transaction"));
    }

    public void OnFinished()
    {
        Debug.Log("Finish");
        GameObject.Destroy(this.gameObject);
    }

    public void Blingin()
    {
		m_goMain.SetActive(true);
        UITweener[] tweener = this.gameObject.GetComponentsInChildren<UITweener>();
        for (int i = 0; i < tweener.Length; i++)
        {
			tweener[i].Play(true);
            Debug.Log(tweener[i].name);
        }

		for (int i = 0; i < m_vgoPurchaceItemList.Count; i++)
		{
			Destroy(m_vgoPurchaceItemList[i]);
		}
		m_vgoPurchaceItemList.Clear();

        m_eState = EState.eGETLIST;

        NetworkManager.GetPurchaseList(new APIResult(ReceiveList));

        Sound_Manager.SE.PlaySE(ESEMenuKind.eWINDOW_OPEN, false);
    }

    private void ReceiveList(EAction result)
    {
        if (result != EAction.ePROGRESS)
        {
            m_eState = EState.eWAIT;
            return;
        }

        m_sPurchaseMaster = GameStateManager.ResData.purchase;
		m_sPurchaceInfo.Clear();

        for (int i = 0; i < m_sPurchaseMaster.list.Length; i++) {
			m_sPurchaceInfo.Add(m_sPurchaseMaster.list[i]);
		}
        
        if (m_bEnable)
        {
            GoogleIAB.queryInventory(m_sPurchaseMaster.GetProductIDList());
        }
        else
        {
            m_eState = EState.eWAIT;
            Debug.Log("購入できない");
        }
    }

    /// <summary>
    /// リストを生成
    /// </summary>
    private void CreateList()
    {
        for (int i = 0; i < m_vgoPurchaceItemList.Count; i++)
        {
            m_vgoPurchaceItemList[i].transform.parent = null;
            Destroy(m_vgoPurchaceItemList[i]);
        }
        m_vgoPurchaceItemList.Clear();

        for (int i = 0; i < m_sPurchaceInfo.Count; i++)
        {
			if (0 >= m_sPurchaceInfo[i].disp_flg)
			{
				continue;
			}

            GameObject go = Instantiate(m_goListItemPrefab) as GameObject;
            go.transform.parent = m_sGrid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
			go.SetActive(true);

            PurchaseListItem item = go.GetComponent<PurchaseListItem>();
            item.Init(m_sPurchaceInfo[i]);
            m_vgoPurchaceItemList.Add(go);
        }
        m_sGrid.Reposition();
        m_sScrollView.ResetPosition();

        m_eState = EState.eWAIT;
    }

    /// <summary>
    /// 購入
    /// </summary>
    /// <param name="item"></param>
    public void Buy(PurchaseListItem item)
    {
        if (m_eState != EState.eWAIT)
        {
            return;
        }
		m_eState = EState.eCONFIRM;
		m_sBuyItem = item;
        m_sBuyInfo = item.Info;

        NetworkManager.PurchaseCheck(m_sBuyInfo.cn, new APIResult(ReceivePurchaseStatus));
    }

    private void ReceivePurchaseStatus(EAction act)
    {
        if (act != EAction.ePROGRESS)
        {
            m_eState = EState.eWAIT;
            return;
        }
		switch((EPurchaseState)GameStateManager.ResData.api.purchase_result.status)
		{
		case EPurchaseState.eENABLE:
			AuthComplete();
			break;
		case EPurchaseState.eNEED_AUTH:
            OpenAuthWindow();
            break;
		case EPurchaseState.eDISABLE:
			m_eState = EState.eWAIT;
			PopupManager.Create("今月はこれ以上購入できません", null, ESEMenuKind.eWINDOW_OPEN);
			break;
		}
	}

    private void OpenAuthWindow()
    {
        UIPlayTween[] tweens = m_sBuyItem.GetComponentsInChildren<UIPlayTween>();
        for (int n = 0; n < tweens.Length; n++)
        {
            tweens[n].Play(true);
        }
    }

    /// <summary>
    /// 支払い認証完了から発行
    /// </summary>
    public void AuthComplete()
    {
        m_eState = EState.eBUY;

		var developerPayloar = GetDeveloperPayloar();
        GoogleIAB.purchaseProduct(m_sBuyInfo.product_id, developerPayloar);
		PlayerPrefs.SetInt("purchase_trying", 1);
		PlayerPrefs.Save();
    }

    private void BuyRestorationSuccess(EAction act)
    {
        Debug.Log("Buy restoration success : " + GameStateManager.ResData.api.status);
        switch (GameStateManager.ResData.api.status)
        {
            case 1:
            case 2:
                Debug.Log("Close transaction " + m_vReserveList[0].productId);
                GoogleIAB.consumeProduct(m_vReserveList[0].productId);
                if (0 < m_vReserveList.Count)
                {
                    m_vSuccessList.Add(m_vReserveList[0]);
                    m_vReserveList.RemoveAt(0);
                }
                PlayerPrefs.DeleteKey("purchase_trying");
				PlayerPrefs.Save();
                break;
            case 3:         //処理中
                break;
        }

		if (act != EAction.ePROGRESS)
		{
			m_eState = EState.eWAIT;
			return;
		}
		PartySdkManager.SendPayment(m_sBuyInfo.name, m_sBuyInfo.yen);
		m_sBuyInfo = null;

		PopupManager.Create("前回異常終了した課金処理を正常に完了しました", new PopupManager.Result(FinishPopup), ESEMenuKind.eWINDOW_OPEN);
	}

    private void BuySuccess(EAction act)
    {
        switch (GameStateManager.ResData.api.status)
        {
            case 1:
            case 2:
                Debug.Log("Close transaction " + m_sTransactionID);
                GoogleIAB.consumeProduct(m_sBuyInfo.product_id);
                PlayerPrefs.DeleteKey("purchase_trying");
				PlayerPrefs.Save();
                break;
            case 3:         //処理中
                break;
        }

		if (act != EAction.ePROGRESS)
		{
			m_eState = EState.eWAIT;
			return;
		}
		PartySdkManager.SendPayment(m_sBuyInfo.name, m_sBuyInfo.yen);
		m_sBuyInfo = null;
		m_sTransactionID = string.Empty;

		PopupManager.Create("購入が完了しました", new PopupManager.Result(FinishPopup), ESEMenuKind.eWINDOW_OPEN);
	}

	private void FinishPopup(EAction act)
	{
		m_eState = EState.eGETLIST;
		NetworkManager.GetPurchaseList(new APIResult(ReceiveList));
	}



#region google events

	void OnEnable()
	{
		GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += QueryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += PurchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += PurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += PurchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += ConsumePurchaseFailedEvent;

		Blingin();

        Debug.Log("OnEnable");
	}
	
	
	void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.queryInventorySucceededEvent -= QueryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= QueryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= PurchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= PurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= PurchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= ConsumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= ConsumePurchaseFailedEvent;

		Debug.Log("OnDisable");
	}


	// Listen to the queryInventory finished event and spit out some relevent info
	void QueryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		Debug.Log(string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );
		
        List<PurchaseInfo> rejectList = new List<PurchaseInfo>();
        for (var i = 0; i < m_sPurchaceInfo.Count; i++)
        {
			var enable = false;
			foreach (GoogleSkuInfo sku in skus)
			{
				if (0 == sku.productId.CompareTo(m_sPurchaceInfo[i].product_id))
				{
                    m_sPurchaceInfo[i].priceText = sku.price;
                    m_sPurchaceInfo[i].price = (int)(sku.priceAmountMicros / 1000000L);
                    m_sPurchaceInfo[i].yen = (int)(sku.priceAmountMicros / 1000000L);
					var cp = sku.price;
					cp = cp.Replace(@"\", string.Empty);
					cp = cp.Replace("￥", string.Empty);
					cp = cp.Replace(",", string.Empty);
					var iprice = 0;
					if (System.Int32.TryParse(cp, out iprice))
					{
	                    m_sPurchaceInfo[i].price = iprice;
	                    m_sPurchaceInfo[i].yen = iprice;
					}
					enable = true;
					break;
				}
			}
			if (enable == false)
			{
                rejectList.Add(m_sPurchaceInfo[i]);
			}
        }

        for (var i = 0; i < rejectList.Count; i++)
        {
            m_sPurchaceInfo.Remove(rejectList[i]);
        }

        CreateList();

		foreach(var i in purchases)
		{
			//処理済みトランザクションならブラックリストからは外れる
			var disable = false;
			for (var _trID = 0; _trID < m_vSuccessList.Count; ++_trID)
			{
				if (m_vSuccessList[_trID].orderId == i.orderId)
				{
					disable = true;
					break;
				}
			}
			if (disable)
			{
				return;
			}

			//決済処理が未完了分の情報の登録はしない
			disable = false;
			for (var _trID = 0; _trID < m_vReserveList.Count; ++_trID)
			{
				if (m_vReserveList[_trID].orderId == i.orderId)
				{
					disable = true;
					break;
				}
			}
			if (disable)
			{
				return;
			}

			//記録したら後はサーバに処理を移行するので一時的に記録するだけでいい
			m_vReserveList.Add(i);
		}
    }
	
	
	void QueryInventoryFailedEvent(string error)
	{
        m_eState = EState.eWAIT;
        PopupManager.Create("商品リストの取得に失敗しました\r\n" + error, null, ESEMenuKind.eWINDOW_OPEN);
		Debug.Log("queryInventoryFailedEvent: " + error);
    }

	void PurchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
	{
		Debug.Log("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);

        //トランザクションIDが同じなのが正常に来たのでここで無視する
        if (0 == m_sTransactionID.CompareTo(signature))
        {
            Debug.Log("現在処理中のものと同じだったので無視する");
            return;
        }

		if (m_eState == EState.eWAIT)
		{
			Debug.Log("処理ステータスがおかしい " + Debug.GetObjectPath(this.gameObject));
			return;
		}
		m_sTransactionID = signature;
        NetworkManager.PurchaseCommit(m_sBuyInfo.cn, purchaseData, signature, new APIResult(BuySuccess));
	}

	void PurchaseSucceededEvent(GooglePurchase purchase)
	{
		Debug.Log("purchaseSucceededEvent: " + purchase);
	}
	
	
	void PurchaseFailedEvent(string error, int response)
	{
		if (response == -1005)
		{
			PlayerPrefs.DeleteKey("purchase_trying");
			PlayerPrefs.Save();
            PopupManager.Create("キャンセルしました", null, ESEMenuKind.eWINDOW_OPEN);
        }
		else
		{
	        PopupManager.Create("購入に失敗しました", null, ESEMenuKind.eWINDOW_OPEN);
		}
		m_eState = EState.eWAIT;
		Debug.Log("purchaseFailedEvent: " + error + ", response: " + response);
	}
	
	void ConsumePurchaseSucceededEvent(GooglePurchase purchase)
	{
		Debug.Log("consumePurchaseSucceededEvent: " + purchase);
	}
	
	
	void ConsumePurchaseFailedEvent(string error)
	{
        m_eState = EState.eWAIT;
        PopupManager.Create("購入に失敗しました", null, ESEMenuKind.eWINDOW_OPEN);
		Debug.Log("consumePurchaseFailedEvent: " + error);
    }

#endregion

	/// <summary>
	/// ショップのプレハブをインスタンス化して返す
	/// </summary>
	public static GameObject Create()
	{
		GameObject prefab = Resources.Load("UI/Common/PopupShopCash") as GameObject;
		GameObject go = Instantiate(prefab) as GameObject;
		go.SetActive(true);

		return go;
	}
}
