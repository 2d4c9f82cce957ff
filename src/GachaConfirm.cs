/*
 * Two NGUI popups for spending items. GachaConfirm.Init fills a draw confirmation from a gacha
 * entry and its price item, works out how many draws a set holds from the player's stock, and
 * enables the single and set buttons by what the player can afford. Lottery and LotterySet then
 * send the draw request and pass an ePROGRESS result on to the GachaManager. ItemShopListItem
 * shows one shop entry: Init fills the labels and calls Reset, which picks the price item to pay
 * with and shows stock and the remaining purchase limit. Buy confirms the purchase, sends it, and
 * refreshes the ShopManager.
 */
using UnityEngine;
using System;

public class GachaConfirm : MonoBehaviour 
{
	public GachaManager m_sManager;
	public UITweenReset m_sAnim;

	/// <summary>
	/// タイトル.
	/// </summary>
	public UILabel m_sTitle;

	/// <summary>
	/// 所持数.
	/// </summary>
	public UILabel m_sNum;

	/// <summary>
	/// ボタン
	/// </summary>
	public UIButton m_sLotteryBtn;

	/// <summary>
	/// 値段.
	/// </summary>
	public UILabel	m_sPrice;

	/// <summary>
	/// ボタン
	/// </summary>
	public UIButton m_sSetLotteryBtn;
	
	/// <summary>
	/// 値段.
	/// </summary>
	public UILabel	m_sSetPrice;

	/// <summary>
	/// 回数.
	/// </summary>
	public UILabel	m_sSetCount;

	/// <summary>
	/// 消費アイテム
	/// </summary>
	public UITexture[] m_asPriceIcon;

	public UIGrid	m_sGrid;

	public GameObject	m_goSetButton;

	/// <summary>
	/// 情報.
	/// </summary>
	private Master.GachaInfo m_sInfo;

	/// <summary>
	/// 消費アイテム.
	/// </summary>
	private Master.PriceItem m_sUsePrice;

	/// <summary>
	/// Draw count for the set button. Init fixes it and LotterySet reads it, so Init must run
	/// first.
	/// </summary>
	private int		m_iSetCount;

	public void Init( Master.GachaInfo info, Master.PriceItem price )
	{
		m_sAnim.gameObject.SetActive( true );

		m_sInfo		= info;
		m_sUsePrice	= price;

		Master.ItemInfo	priceItem = MasterData.Item.Find( price.cn );

		int	count = GameStateManager.GetInventoryItemNum( price.cn );
		
		// Draws the player can afford, capped at 10. For example, 25 owned at 3 each gives 8, so
		// the set costs ×24 and its button shows. Price items 1, 10 and 11 override this with a
		// fixed count.
		int num = (count/price.count);
		num = Mathf.Clamp( num, 0, 10 );

		if( price.cn == 1 ) { 
			num = 10;
		}
		if( price.cn == 10 ) { 
			num = 1;
		}
		if( price.cn == 11 ) { 
			num = 1;
		}

		m_iSetCount = num;
		
		m_sTitle.text			= info.name +"を引きますか？";
		m_sNum.text				= priceItem.name +"所持数 : "+ count;
		m_sPrice.text			= "×"+ price.count;
		m_sSetCount.text		= num.ToString();
		m_sSetPrice.text		= "×"+ (price.count*num);
		
		Master.ItemInfo	item = MasterData.Item.Find( price.cn );
		
		for( int i = 0; i < m_asPriceIcon.Length; i++ )
		{
			AttachAssetBundleTexture.Set( m_asPriceIcon[i], GameStateManager.GetItemIconTexturePath(item) );
		}
		
		// The set button is shown only when the set holds more than one draw.
		m_goSetButton.SetActive( 1 < num );
		
		m_sLotteryBtn.isEnabled			= ( price.count <= count );
		// A forced count can need more than the player owns, so the set button can be disabled
		// while a single draw is still affordable.
		m_sSetLotteryBtn.isEnabled		= ( price.count*num <= count );
		
		m_sGrid.Reposition();
		
		m_sAnim.ResetTweenForward();

		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_OPEN );
	}
	
	public void Lottery()
	{
		Sound_Manager.SE.PlaySE( ESEMenuKind.eDECIDE );
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_CLOSE );

		m_sAnim.ResetTweenReverse();
		// A single draw sends count 1. GachaManager.Lottery runs only when the result is
		// ePROGRESS.
		NetworkManager.GachaLottery( m_sInfo.cn, m_sUsePrice.cn, 1
				,new APIResult(
			delegate(EAction action)
			{
				if( action == EAction.ePROGRESS )
				{
					m_sManager.Lottery();
				}
			}
		));

	}

	public void LotterySet()
	{
		Sound_Manager.SE.PlaySE( ESEMenuKind.eDECIDE );
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_CLOSE );
		
		m_sAnim.ResetTweenReverse();
		// Same request as Lottery, but with the set count that Init computed.
		NetworkManager.GachaLottery( m_sInfo.cn, m_sUsePrice.cn, m_iSetCount
		                            ,new APIResult(
			delegate(EAction action)
			{
				if( action == EAction.ePROGRESS )
				{
					m_sManager.Lottery();
				}
			}
		                            	));
		
	}
}


public class ItemShopListItem : MonoBehaviour 
{
	/// <summary>
	/// 名前.
	/// </summary>
	public UILabel	m_sName;

	/// <summary>
	/// 値段.
	/// </summary>
	public UILabel	m_sNum;

	/// <summary>
	/// 所持数.
	/// </summary>
	public UILabel	m_sInventory;

	/// <summary>
	/// 残り期間、数量
	/// </summary>
	public UILabel	m_sRemainDate;

	/// <summary>
	/// 説明
	/// </summary>
	public UILabel	m_sDetail;

	/// <summary>
	/// 購入回数.
	/// </summary>
	public UILabel	m_sRemain;


	public UISprite	m_sMoneyIcon;
	
	/// <summary>
	/// アイコン.
	/// </summary>
	public UITexture	m_sIcon;
	
	/// <summary>
	/// ボタン
	/// </summary>
	public UIButton	m_sBuyButton;

	/// <summary>
	/// 情報.
	/// </summary>
	private Master.ShopInfo m_sInfo;

	/// <summary>
	/// 消費アイテム.
	/// </summary>
	private Master.PriceItem m_sPrice;

	public void Init( Master.ShopInfo info, string notes = "" )
	{
		m_sInfo			= info;
		Master.PriceInfo	priceInfo = MasterData.Price.Find( m_sInfo.price_cn );


		AttachAssetBundleTexture.Set( m_sIcon, GameStateManager.GetCommonIconTexturePath( info.icon, true ) );


		if( ! String.IsNullOrEmpty( notes ) )
		{
			m_sRemainDate.gameObject.SetActive( true );
			m_sRemainDate.text	= notes;
		}
		
		m_sName.text		= m_sInfo.name;
		m_sDetail.text		= m_sInfo.detail;
		m_sNum.text			= "×"+ priceInfo.item[0].count;
		
		// Names the object by zero-padded priority, so 42 becomes "00042" and name order matches
		// priority order.
		gameObject.name		= info.priority.ToString("D5");
		
		Reset();
	}
	
	/// <summary>
	/// Recomputes the price item, stock and purchase limit from the current inventory and shop
	/// history. Init calls it after storing the entry.
	/// </summary>
	public void Reset()
	{
		CheckMoneyType();

		if( m_sPrice != null ) {
			m_sMoneyIcon.spriteName = GameStateManager.GetItemIconSpriteName( m_sPrice.cn );
		}
		
		if( !IsMultipleItem() )
		{
			int num = 0;
			
			// IsMultipleItem is false here, so each array holds at most one entry. If both item
			// and material hold one, the material count is shown because it is assigned last.
			if( m_sInfo.item != null )
			foreach( Master.ShopItemInfo item in m_sInfo.item )
			{
				num	= GameStateManager.GetInventoryItemNum( item.cn );
			}
			
			if( m_sInfo.material != null )
			foreach( CatalogNo cat in m_sInfo.material )
			{
				num	= GameStateManager.Inventory.GetMaterialCount( cat.cn );
			}
			
			m_sInventory.text = num.ToString();
		}
		else
		{
			m_sInventory.text = "--";
		}


		m_sRemain.gameObject.SetActive( false );
		// A max_count of zero or less means no limit. The remaining label then stays hidden and
		// the button's enabled state is left as it is.
		if( 0 < m_sInfo.max_count ) {
			// Remaining purchases are the limit minus the recorded count; a limit of 3 with 1
			// bought shows 2. A result of 0 or less shows sold out and leaves the button disabled.
			int num = m_sInfo.max_count;
			
			ShopHistoryInfo	history = GameStateManager.ShopHistory.Find( m_sInfo.cn );
			if( history != null ) { 
				num -= history.com_count;
			}
			
			m_sBuyButton.isEnabled = false;
			
			if( 0 < num ) {
				m_sRemain.text		= num +"回まで購入可能";
				m_sBuyButton.isEnabled = true;
			} else {
				m_sRemain.text		= "売り切れ";
			}
			m_sRemain.gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// アイテム、装備、素材が複数かどうかチェック
	/// </summary>
	/// <returns><c>true</c> if this instance is multiple item; otherwise, <c>false</c>.</returns>
	private bool IsMultipleItem()
	{
		if( m_sInfo.item != null && 1 < m_sInfo.item.Length )
		{
			return true;
		}

		if( m_sInfo.material != null && 1 < m_sInfo.material.Length )
		{
			return true;
		}

		if( m_sInfo.modifier != null && 1 < m_sInfo.modifier.Length )
		{
			return true;
		}

		if( m_sInfo.equip != null && 1 < m_sInfo.equip.Length )
		{
			return true;
		}
		if( m_sInfo.chara != null && 1 < m_sInfo.chara.Length )
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// お金のタイプをチェックする
	/// </summary>
	private void CheckMoneyType()
	{
		Master.PriceInfo	priceInfo = MasterData.Price.Find( m_sInfo.price_cn );

		// Starts with the last price entry, then takes the first entry the player can afford.
		// Owning 50 of an entry that costs 100 and 10 of one that costs 5 selects the second. If
		// none is affordable, the last entry stays.
		m_sPrice = priceInfo.item[ priceInfo.item.Length-1 ];
		
		for( int i = 0; i < priceInfo.item.Length; i++ )
		{
			int price = GameStateManager.GetInventoryItemNum( priceInfo.item[i].cn );
			
			if( price >= priceInfo.item[i].count )
			{
				m_sPrice = priceInfo.item[i];
				break;
			}
		}
	}

	/// <summary>
	/// 購入.
	/// </summary>
	public void Buy()
	{
		// Uses the price chosen by the last Reset. The purchase is sent only when the confirm
		// popup returns ePROGRESS.
		PopupManager.CreateBuyConfirmSimple( m_sInfo, m_sPrice
		          ,new PopupManager.Result( delegate (EAction act)
		   { 
				if( act == EAction.ePROGRESS )
				{
					NetworkManager.ShopBuyItem( m_sInfo.cn, m_sPrice.cn, new APIResult( BuySuccess ) ); 
				}
			}
		));
	}

	private void BuySuccess( EAction act )
	{
		// Refreshes the scene's ShopManager for any result passed in, without looking at act.
		ShopManager	manager = FindObjectOfType<ShopManager>();
		manager.Reset();
	}
}
