/*
 * One entry in the blessing shop list. Init shows the master blessing's name, detail, effect
 * count, and the icon and amount of the first price item. It also records whether the inventory
 * holds enough of that item, and Check recomputes that flag. Buy opens a yes/no popup whose yes
 * button is enabled from the flag. On yes it plays a sound and asks the WhaleManager to apply the
 * blessing.
 */
using UnityEngine;
using Master;

public class WhaleListItem : MonoBehaviour
{

	/**
	 * メンバ変数.
	 */
	public UILabel					m_sName;
	public UILabel					m_sDetail;
	public UILabel					m_sValidCount;	// 効果時間.
	public UISprite					m_sIcon;		// 交換なのでアイテムを表示.
	public UILabel					m_sPrice;
	public UIButton					m_sButton;
	private bool						m_bBuy		= false;
	private Master.BenedictionInfo			m_sInfo;

	/**
	 * 初期設定.
	 */
	public void Init(Master.BenedictionInfo info)
	{
		m_sInfo			= info;
		m_sName.text	= m_sInfo.name;
		PriceInfo		sPriInfo	= MasterData.Price.Find( m_sInfo.price_cn );
		PriceItem		sItem	= sPriInfo.item[ 0 ];
		m_sPrice.text	= "×" + sItem.count;
		m_sIcon.spriteName
						= GameStateManager.GetItemIconSpriteName( sItem.cn );
		m_sValidCount.text	= "効果回数 " + m_sInfo.expire.count.ToString() + "回";
		m_sDetail.text	= m_sInfo.detail;

		// 買えるか確認.
		int				nMy	= GameStateManager.Inventory.GetItemCount( sItem.cn );
		// Affordable when the held count is at least the price; a price of 3 with 3 held gives
		// true.
		m_bBuy			= sItem.count <= nMy;
	}

	/**
	 * 再チェック.
	 */
	public void Check()
	{
		if( null != m_sInfo )
		{
			PriceInfo		sPriInfo	= MasterData.Price.Find( m_sInfo.price_cn );
			PriceItem		sItem	= sPriInfo.item[ 0 ];
			// 買えるか確認.
			int				nMy	= GameStateManager.GetInventoryItemNum( sItem.cn );
			m_bBuy			= sItem.count <= nMy;
		}
		else
		{
			m_bBuy = false;
		}
	}

	/**
	 * 購入.
	 */
	public void Buy()
	{
		// 演出中は購入不可.
		WhaleBlessingEffect	sEffect	= FindObjectOfType<WhaleBlessingEffect>();
		// While a WhaleBlessingEffect object is active the purchase is refused, so no new blessing
		// starts during the previous effect.
		if (null != sEffect)
		{
			Debug.Log("エフェクト発行中なので無効");
			return;
		}

		PriceInfo	sPriInfo	= MasterData.Price.Find( m_sInfo.price_cn );
		string		sTmp	= MasterData.Item.Find( sPriInfo.item[0].cn ).name;
		string		sMessage = string.Format(
												TextManager.Get(
														ETextType.common,
														5),
												m_sInfo.name,
												m_sInfo.detail,
												sTmp + "×" + sPriInfo.item[0].count);
		GameObject		sObj	= PopupManager.CreateYesNo( sMessage, delegate( EAction act )
				{
					if( act == EAction.ePROGRESS )
					{
						Sound_Manager.SE.PlaySE( ESEMenuKind.eSHOP_PURCHASE );
						WhaleManager	sWhale	= FindObjectOfType<WhaleManager>();
						if( null != sWhale )
						{
							sWhale.Blessing( m_sInfo );
						}
					}
				}, ESEMenuKind.eWINDOW_OPEN );
		PopupManager	sPopup	= sObj.GetComponent<PopupManager>();
		sPopup.SetButtonEnable(0, m_bBuy);
	}
}
