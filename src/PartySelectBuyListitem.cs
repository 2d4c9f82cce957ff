/*
 * Shows one shop row: its name, icon, price and owned count. Init stores the shop entry and then
 * calls Modify for the price and SetAmount for the count.
 */
using UnityEngine;

public class PartySelectBuyListitem : MonoBehaviour
{
	public UITexture m_sIcon;
	public UISprite m_sMaterial;
	public UISprite m_sPriceIcon;
	public UILabel m_sPrice;
	public UILabel m_sItemName;
	public UILabel m_amount;

	private Master.PriceItem m_sPriceInfo;
	private Master.ShopInfo m_sInfo;

	public Master.PriceItem Price
	{
		get
		{
			return m_sPriceInfo;
		}
	}

	public Master.ShopInfo Info
	{
		get
		{
			return m_sInfo;
		}
	}

	/// <summary>
	/// リストアイテムを生成する
	/// </summary>
	public void Init(Master.ShopInfo info)
	{
		m_sInfo = info;
		m_sItemName.text = info.name;
		AttachAssetBundleTexture.Set(m_sIcon, GameStateManager.GetCommonIconTexturePath(info.icon, false), null);

		Modify();
		SetAmount();
	}

	/// <summary>
	/// 価格の表示を更新する
	/// </summary>
	public void Modify()
	{
		Master.PriceInfo kPrice = MasterData.Price.Find(m_sInfo.price_cn);
		// Only the first item of the price entry is shown and exposed through Price.
		m_sPriceInfo = kPrice.item[0];

		m_sPriceIcon.spriteName = GameStateManager.GetItemIconSpriteName(m_sPriceInfo.cn);
		m_sPrice.text = "×" + m_sPriceInfo.count;
	}

	public void SetAmount()
	{
		if (Info != null && null != m_amount)
		{
			int id = 0;
			// The owned count is shown only for entries with exactly one item. Otherwise the label
			// is hidden, and nothing in SetAmount shows it again.
			if(Info.item != null && 1 == Info.item.Length)
			{
				id = Info.item[0].cn;
				m_amount.text = GameStateManager.Inventory.GetItemCount(id).ToString();
			}
			else
			{
				m_amount.gameObject.SetActive(false);
			}
		}
	}
}
