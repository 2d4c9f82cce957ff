/*
 * Builds a UIGrid list of event and change-sale shops from master data, skipping shops that the
 * event data marks as disabled at the current server time. Each item is given its sale-end string.
 * Open builds the list only the first time, and later calls keep the existing items. Reset
 * forwards to every item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TradeShopManager : MonoBehaviour
{
	public UIGrid m_sGrid;
	public GameObject m_goListItemPrefab;
	public List<TradeShopListItem> m_vListItemList = new List<TradeShopListItem>();
	private bool m_bInit;
	private Dictionary<int, string> m_vsEventShopList;
	private List<int> m_viDisableEventShopID;

	public void Open()
	{
		if (!m_bInit)
		{
			CreateList();
		}
	}

	private void CreateList()
	{
		if (null == m_goListItemPrefab)
		{
			// Returns before m_bInit is set, so a later Open tries again.
			return;
		}

		m_vsEventShopList = GameStateManager.EventData.GetEnableEventShopStatus(GameStateManager.GetServerNow());
		m_viDisableEventShopID = GameStateManager.EventData.GetDisableEventShop(GameStateManager.GetServerNow());

		for (int i = 0; i < m_vListItemList.Count; i++)
		{
			// Destroy is deferred, so items are detached first to keep them out of this frame's
			// Reposition.
			m_vListItemList[i].transform.parent = null;
			GameObject.Destroy(m_vListItemList[i].gameObject);
		}
		m_vListItemList.Clear();

		for (int i = 0; i < MasterData.Shop.list.Length; i++)
		{
			Master.ShopInfo info = MasterData.Shop.list[i];
			if (info.type != GlobalDefine.E_SHOP_TYPE.SHOP_EVENT &&
				info.type != GlobalDefine.E_SHOP_TYPE.SHOP_CHANGE_SALE)
			{
				continue;
			}

			if (m_viDisableEventShopID.Contains(info.cn))
			{
				continue;
			}

			string strSaleEndDateTime = string.Empty;
			// For shops missing from the enabled map, TryGetValue sets the string to null.
			m_vsEventShopList.TryGetValue(info.cn, out strSaleEndDateTime);

			GameObject newObj = GameObject.Instantiate(m_goListItemPrefab) as GameObject;
			newObj.transform.parent = m_sGrid.transform;
			newObj.transform.localScale = Vector3.one;
			newObj.transform.localPosition = Vector3.zero;
			newObj.SetActive(true);

			TradeShopListItem item = newObj.GetComponent<TradeShopListItem>();
			item.Init(info, strSaleEndDateTime);
			m_vListItemList.Add(item);
		}

		// Sorts the children by object name, then lays them out.
		m_sGrid.sorting = UIGrid.Sorting.Alphabetic;
		m_sGrid.enabled = true;
		m_sGrid.Reposition();

		// 初期化フラグ
		m_bInit = true;
	}

	public void Reset()
	{
		for (int i = 0; i < m_vListItemList.Count; i++)
		{
			m_vListItemList[i].Reset();
		}
	}
}
