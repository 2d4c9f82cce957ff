/*
 * One equipment row in the trade shop list. Init creates a card for each catalog entry, names the
 * object after its priority so the table sorts rows by it, and looks up the price so Reset can
 * fill in the buy buttons. A purchase goes through the present-limit check and the confirm popup,
 * then the server request; on success it plays a sound and the card effect.
 */
using UnityEngine;

public class TradeEquipShopListItem : MonoBehaviour
{
	[System.Serializable]
	public struct stBuyButton
	{
		public UILabel sPrice;
		public UISprite sMoneyIcon;
		public UIButton sButton;
		public int iPriceKind;
	}
	public stBuyButton[] m_asButton;

	public UITexture m_sItemIcon;
	public WhaleCardEffetcManager m_sCardEffect;
	public UILabel m_sEvol;
	public UILabel m_sValidity;	// 有効期限
	public UILabel m_sEventTitle;
	public GachaCardInfo m_sCardInfo;

	private Master.ShopInfo m_sInfo;
	private Master.PriceInfo m_sPrice;
	private int m_iSelectPrice;

	private int m_iEquipID;

	public void Init(Master.ShopInfo info,string eventTitle="")
	{
		m_sInfo = info;
		m_sValidity.text = string.Empty;// (企画より削除してと指示あった為)

		// The priority is zero-padded, for example 42 becomes "00042", so alphabetic sorting
		// matches numeric order for priorities up to 99999.
		gameObject.name = info.priority.ToString("D5");

		// A card is created for every catalog entry, so m_iEquipID and the labels end up showing
		// the last entry.
		foreach (CatalogNo catalog in m_sInfo.equip) {
			m_sItemIcon.enabled = false;
			GameObject card = Util.InstantiateInChildren(Resources.Load("Graphics/00_card/card_prefabs/card_S"), m_sItemIcon.transform);
			CardParam param = card.GetComponent<CardParam>();
			Master.EquipInfo equip = MasterData.Equip.Find(catalog.cn);
			int rarity_plus_num = GameStateManager.GetRarityPlusNum(equip.rarity_cn);

			m_iEquipID = equip.cn;
			param.Init(equip, 1);
			m_sCardInfo.Init(equip);

			// The evolution badge is shown only when the rarity plus count is above zero.
			if (rarity_plus_num > 0) {
				m_sEvol.text = rarity_plus_num.ToString();
				m_sEvol.transform.parent.gameObject.SetActive(true);
			} else {
				m_sEvol.transform.parent.gameObject.SetActive(false);
			}
		}

		m_sEventTitle.text = eventTitle;

		Master.PriceInfo price = MasterData.Price.Find(m_sInfo.price_cn);
		m_sPrice = price;

		// 価格とか持ち豪の取得
		Reset();
	}

	public void OnDispDetail()
	{
		GameObject inst = Instantiate(Resources.Load("UI/Info/InfoArmor")) as GameObject;
		DetailEquip script = inst.GetComponent<DetailEquip>();
		script.InitDefault(m_iEquipID, 1);
	}

	public void BuyPrio1()
	{
		Buy(0);
	}

	public void BuyPrio2()
	{
		Buy(1);
	}

	public void Buy(int index)
	{
		if (m_sCardEffect.IsExec) {
			Debug.Log("エフェクト発行中なので無効");	// 多重購入対策
			return;
		}


		// The price index is stored in a field so the nested callbacks can read it. It indexes
		// m_sPrice.item.
		m_iSelectPrice = index;
        GameStateManager.CheckCreatePresentLimitPopup((limitAct) =>
        {
            if (limitAct == EAction.eCANCEL)
            {
                return;
            }

            PopupManager.CreateBuyConfirm(m_sInfo, m_iSelectPrice, (act) =>
            {
                if (act == EAction.ePROGRESS)
                {
                    NetworkManager.ShopBuyItem(m_sInfo.cn, m_sPrice.item[m_iSelectPrice].cn, BuySuccess);
                }
            });
        });
	}

	private void BuySuccess(EAction act)
	{
		if (act == EAction.ePROGRESS) {
			// 購入音
			Sound_Manager.SE.PlaySE(ESEMenuKind.eSHOP_PURCHASE, false);
			m_sCardEffect.Init();
		}
	}

	public void Reset()
	{
		for (int i = 0; i < m_asButton.Length; i++) {
			// A button whose index is past the number of price items is hidden. For example, with
			// one price item, button 1 is hidden.
			if (i + 1 > m_sPrice.item.Length) { 	// 購入金額が2つ未満の場合ボタンを非表示
				m_asButton[i].sButton.gameObject.SetActive(false);
			} else {
				int iMyCoin = GameStateManager.GetInventoryItemNum(m_sPrice.item[i].cn);
				m_asButton[i].sPrice.text = "×" + m_sPrice.item[i].count;
				m_asButton[i].sMoneyIcon.spriteName = GameStateManager.GetItemIconSpriteName(m_sPrice.item[i].cn);
				m_asButton[i].iPriceKind = m_sPrice.item[i].cn;
			}
		}
	}
}
