/*
 * One modifier row in the trade shop list. Init shows only the first modifier entry, along with
 * its ability text and price, and names the object after its priority so the table can sort it. A
 * purchase goes through the present-limit check and the confirm popup before the server request,
 * and on success it plays a sound and the card effect.
 */
using UnityEngine;

public class TradeModifierShopListItem : MonoBehaviour
{
	[System.Serializable]
	public struct stBuyButton
	{
		public UILabel sPrice;
		public UISprite sMoneyIcon;
		public UIButton sButton;
		public int iPriceKind;
	}

	public GameObject m_goModifierPrefab;
	public Transform m_trIconRoot;

	public WhaleCardEffetcManager m_sCardEffect;
	public stBuyButton[] m_asButton;
	public UILabel m_sName;
	public UILabel m_sAbility;
	public UILabel m_sAbilityDetail;
	public UILabel m_sEventTitle;

	private Master.ShopInfo m_sInfo;
	private Master.PriceInfo m_sPrice;
	private int m_iSelectPrice;

	private int m_iModifierID;

	public void Init(Master.ShopInfo info,string eventTitle="")
	{
		m_sInfo = info;

		// Zero-padded priority, for example 7 becomes "00007", so the table's alphabetic sort
		// orders rows by priority.
		gameObject.name = info.priority.ToString("D5");

		m_sEventTitle.text = eventTitle;
		foreach (CatalogNo catalog in m_sInfo.modifier) {
			GameObject obj = Util.InstantiateInChildren(m_goModifierPrefab, m_trIconRoot);
			PlanIcon icon = obj.GetComponent<PlanIcon>();
			Master.ModifierInfo modifier = MasterData.Modifier.Find(catalog.cn);

			m_iModifierID = modifier.cn;
			icon.SetParam(modifier.cn, false, 0);
			m_sName.text = modifier.name;

			Master.AbilityInfo ability_info = MasterData.Ability.Find(modifier.ability_cn);
			// If the modifier has no ability, the label shows "なし" and the detail text is cleared.
			if (ability_info != null) {
				GameStateManager.SetAbillityText(m_sAbility, ability_info.name, ability_info.type);
				m_sAbilityDetail.text= ability_info.detail;
			} else {
				m_sAbility.text = "なし";
				m_sAbilityDetail.text = string.Empty;
			}

			// Stops after the first modifier, so only one icon and one name are shown.
			break;
		}

		// 価格とか持ち豪の取得
		m_sPrice = MasterData.Price.Find(m_sInfo.price_cn);
		Reset();
	}

	public void OnDispDetail()
	{
		DetailModifier.CreateInit(m_iModifierID);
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
		m_iSelectPrice = index;
        // Choosing cancel on the present-limit popup ends the purchase. Only ePROGRESS from the
        // confirm popup sends the buy request.
        GameStateManager.CheckCreatePresentLimitPopup((limitAct) => {
            if (limitAct == EAction.eCANCEL){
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
			// A button past the number of price items is hidden. For example, with two price
			// items, buttons 0 and 1 are filled in.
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
