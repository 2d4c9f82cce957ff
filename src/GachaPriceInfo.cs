/*
 * Shows how many of each currency item a gacha price uses the player holds. Regist collects item
 * cn values from the gacha's price data, Init shows one plate per collected value, and UpdateInfo
 * refreshes only the numbers. Regist must run before Init. The collected list is never cleared
 * here, so it accumulates across gachas.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaPriceInfo : MonoBehaviour
{
	[System.Serializable]
	public class PriceInfo
	{
		public PriceInfo()
		{
		}

		public int iPriceCn = 0;
		public UILabel sNum = null;
		public UITexture sIcon = null;
	}
	public UITable m_sTable = null;
	public PriceInfo[] m_asPricePlate = null;
	
	List<int> m_viRegistList = new List<int>();
	public void Regist(Master.GachaInfo info)
	{
		Master.PriceInfo PriceCn = MasterData.Price.Find(info.price_cn);
		if (PriceCn != null) {
			foreach (Master.PriceItem item in PriceCn.item) {
				Regist(item.cn);
			}
		}
	}

	void Regist(int price_cn)
	{
		// The list is capped at the plate count and has no duplicates. With three plates, a fourth
		// distinct cn is ignored.
		if (m_viRegistList.Count < m_asPricePlate.Length)
		{
			if (!m_viRegistList.Contains(price_cn))
			{
				m_viRegistList.Add(price_cn);
			}
		}
	}

	public void Init()
	{
		for (int i = 0; i < m_asPricePlate.Length; i++)
		{
			// Hides each plate through its label's parent, so plates beyond the registered count
			// stay hidden.
			m_asPricePlate[i].sNum.transform.parent.gameObject.SetActive(false);
		}
		for (int i = 0; i < m_viRegistList.Count; i++)
		{
			int cn = m_viRegistList[i];
			int num = GameStateManager.GetInventoryItemNum(cn);
			m_asPricePlate[i].sNum.text = num.ToString();
			m_asPricePlate[i].sNum.transform.parent.gameObject.SetActive(true);
			AttachAssetBundleTexture.Set(m_asPricePlate[i].sIcon, GameStateManager.GetItemIconTexturePath(cn));
		}
		m_sTable.Reposition();

	}

	public void UpdateInfo()
	{
		for (int i = 0; i < m_viRegistList.Count; i++)
		{
			int cn = m_viRegistList[i];
			int num = GameStateManager.GetInventoryItemNum(cn);
			m_asPricePlate[i].sNum.text = num.ToString();
		}
		
	}

}
