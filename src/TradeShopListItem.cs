/*
 * Shows one trade shop row: name, event title, icon, an inventory count, and up to one buy button
 * per price option. Init stores the shop entry and its price entry, then calls Reset to fill the
 * labels and buttons. Buy opens a confirmation popup. When the user confirms, it sends a purchase
 * request for the chosen price option, and a successful request resets the buy state of the
 * WhaleManager.
 */
using UnityEngine;

public class TradeShopListItem : MonoBehaviour
{
    public UILabel m_sName;
    public UILabel m_sInventory;
    public stBuyButton[] m_asButton;
    public UITexture m_sItemIcon;
    public UILabel m_sEventTitle;

    [System.Serializable]
    public struct stBuyButton
    {
        public UILabel sPrice;
        public UISprite sMoneyIcon;
        public UIButton sButton;
        public int iPriceKind;
    }

    Master.ShopInfo m_sInfo;
    Master.PriceInfo m_sPrice;
    int m_iSelectPrice = 0;

    public void Init( Master.ShopInfo info, string eventTitle = "" )
    {
        this.m_sInfo = info;
        this.m_sName.text = this.m_sInfo.name;
        this.m_sEventTitle.text = eventTitle;
        // The zero-padded priority makes name order match numeric order, for example priority 42
        // becomes "00042".
        this.gameObject.name = info.priority.ToString( "D5" );

        AttachAssetBundleTexture.Set( this.m_sItemIcon,
            GameStateManager.GetCommonIconTexturePath( info.icon, true ), null, true );

        // Reset and Buy both index m_sPrice.item by button position, so the price entry must be
        // found before Reset runs.
        Master.PriceInfo price = MasterData.Price.Find( this.m_sInfo.price_cn );
        this.m_sPrice = price;

        this.Reset();
    }

    public void BuyPrio1()
    {
        this.Buy( 0 );
    }

    public void BuyPrio2()
    {
        this.Buy( 1 );
    }

    /// <summary>
    /// m_iSelectPrice is read when the confirm callback runs, and it selects the price option sent
    /// with the shop cn.
    /// </summary>
    public void Buy( int index )
    {
        this.m_iSelectPrice = index;
        PopupManager.CreateBuyConfirm( m_sInfo, this.m_iSelectPrice, ( EAction act ) =>
        {
            if ( EAction.ePROGRESS == act )
            {
                NetworkManager.ShopBuyItem( this.m_sInfo.cn,
                    this.m_sPrice.item[this.m_iSelectPrice].cn, this.BuySuccess );
            }
        } );
    }

    /// <summary>
    /// Only a result of ePROGRESS resets the buy state. A WhaleManager must exist in the scene.
    /// </summary>
    void BuySuccess( EAction act )
    {
        if ( EAction.ePROGRESS == act )
        {
            WhaleManager wm = FindObjectOfType<WhaleManager>();
            wm.ResetBuyState();
        }
    }

    public void Reset()
    {
        int invenNum = 0;
        // Each iteration replaces invenNum, so the label shows the count of the last listed entry,
        // with material entries checked after item entries.
        if ( this.m_sInfo.item != null )
        foreach ( var item in this.m_sInfo.item )
        {
            invenNum = GameStateManager.Inventory.GetItemCount( item.cn );
        }

        if ( this.m_sInfo.material != null )
        foreach ( var item in this.m_sInfo.material )
        {
            invenNum = GameStateManager.Inventory.GetMaterialCount( item.cn );
        }

        this.m_sInventory.text = invenNum.ToString();


        for ( int i = 0; i < this.m_asButton.Length; ++i )
        {
            // Buttons beyond the number of price options are hidden. For example, two buttons and
            // one price option hide button index 1. This method never reactivates a hidden button.
            if ( i + 1 > this.m_sPrice.item.Length )
            {
                this.m_asButton[i].sButton.gameObject.SetActive( false );
            }
            else
            {
                int icon_cn = GameStateManager.GetInventoryItemNum( this.m_sPrice.item[i].cn );
                this.m_asButton[i].sPrice.text = "×" + this.m_sPrice.item[i].count.ToString();
                this.m_asButton[i].sMoneyIcon.spriteName = GameStateManager.GetItemIconSpriteName( this.m_sPrice.item[i].cn );
                this.m_asButton[i].iPriceKind = this.m_sPrice.item[i].cn;
            }
        }
    }
}
