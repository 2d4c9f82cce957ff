/*
 * Shows a shop list window on the party select screen and handles buying from it. Start asks the
 * server for shop data. On success ReceiveList builds one row for each shop entry that matches
 * m_eType, ordered by priority. The filter uses whatever m_eType holds when the response arrives.
 * Buy shows a confirm popup and, on confirmation, sends the purchase. BuyApiEnd then refreshes
 * every row's owned count and calls the delegate passed to Open.
 */
using UnityEngine;

public class PartySelectBuyItem : MonoBehaviour
{
	public GameObject m_goListItemPrefab;
	public UIGrid m_sGrid;
	public UITweenReset m_sAnim;

	private Master.MasterShop m_sShopInfo;
	private EItemType m_eType;
	private PartySelectBuyListitem m_sBuyItem;

	private System.Action m_buyDelegate;        //! アイテムが買えたときに呼ばれるデリゲート

	void Start()
	{
		NetworkManager.GetShopData(ReceiveList);
	}

	/// <summary>
	/// Sets only the type. Any delegate given to an earlier Open is kept.
	/// </summary>
	public void OpenBattleItem()
	{
		m_eType = EItemType.eBATTLE;
		this.gameObject.SetActive(true);
		m_sAnim.ResetTween(true);
        Sound_Manager.SE.PlaySE(ESEMenuKind.eWINDOW_OPEN);
    }

	public void Open(EItemType itemType = EItemType.eALL, System.Action buyDelegate = null)
	{
		m_eType = itemType;
		this.gameObject.SetActive(true);
		m_sAnim.ResetTween(true);
        m_buyDelegate = buyDelegate;
        Sound_Manager.SE.PlaySE(ESEMenuKind.eWINDOW_OPEN);
    }

	/// <summary>
	/// サーバからの受信
	/// </summary>
	private void ReceiveList(EAction result)
	{
		// Only ePROGRESS counts as success. Any other result leaves the list unbuilt.
		if (result != EAction.ePROGRESS)
		{
			return;
		}

		m_sShopInfo = MasterData.Shop;
		CreateList();
	}

	/// <summary>
	/// ショップ情報からリストアイテムを作成する
	/// </summary>
	private void CreateList()
	{
		for (int i = 0; i < m_sShopInfo.list.Length; ++i)
		{
			Master.ShopInfo kInfo = m_sShopInfo.list[i];
			// With a specific type, an entry is kept only if it has at least one item and every
			// item exists in the item master with that type. An entry with one battle item and one
			// item of another type is dropped. eALL keeps every entry.
			if (EItemType.eALL != m_eType)
			{
				bool bFlag = (0 < kInfo.item.Length);
				for (int j = 0; j < kInfo.item.Length; ++j)
				{
					Master.ItemInfo kMaster = MasterData.Item.Find(kInfo.item[j].cn);
					if (kMaster == null)
					{
						bFlag = false;
						break;
					}

					if (m_eType != (EItemType)kMaster.type)
					{
						bFlag = false;
						break;
					}
				}

				if (!bFlag)
				{
					continue;
				}
			}

			GameObject obj = Instantiate(m_goListItemPrefab) as GameObject;
			obj.transform.parent = this.m_sGrid.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
			obj.SetActive(true);
			// Names are priority padded to five digits, so the alphabetic sort below orders rows
			// by priority: 7 becomes "00007" and comes before "00012".
			obj.name = kInfo.priority.ToString("D5");
			PartySelectBuyListitem act = (PartySelectBuyListitem)obj.GetComponent<PartySelectBuyListitem>();
			act.Init(m_sShopInfo.list[i]);
		}

		this.m_sGrid.sorting = UIGrid.Sorting.Alphabetic;
		this.m_sGrid.Reposition();
	}

	public void Buy(PartySelectBuyListitem item)
	{
		// Stored because the confirm callback runs later and reads the item from this field.
		m_sBuyItem = item;
		PopupManager.CreateBuyConfirm(item.Info, 0, (EAction act) =>        // これを行うと購入確認ポップアップが出ます。
		{
			if (EAction.ePROGRESS == act)
			{
				Master.PriceInfo price = MasterData.Price.Find(m_sBuyItem.Info.price_cn);
				// Pays with the first item of the entry's price.
				NetworkManager.ShopBuyItem(m_sBuyItem.Info.cn, price.item[0].cn, BuyApiEnd);
			}
		});
	}

	public void BuyApiEnd(EAction result)
	{
		// Refreshes every row's count and calls the delegate whatever the result was.
		foreach (Transform child in this.m_sGrid.transform)
		{
			var item = child.GetComponent<PartySelectBuyListitem>();
			if (item != null)
			{
				item.SetAmount();
			}
		}

        if (m_buyDelegate != null)
        {
            m_buyDelegate();
        }
	}

	public void OpenCashShop()
	{
		PurchaseShopManager.Create();
	}

	public void Close()
	{
		// Plays the child tweens for closing. OnClose is what deactivates the window.
		foreach (var play in base.GetComponentsInChildren<UIPlayTween>())
		{
			play.Play(true);
		}
        Sound_Manager.SE.PlaySE(ESEMenuKind.eWINDOW_CLOSE);
    }

	public void OnClose()
	{
		this.gameObject.SetActive(false);
	}
}
