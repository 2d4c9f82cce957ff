using UnityEngine;

/// <summary>
/// 錬金ポイント不足: tells how many alchemy points are missing and offers the item shop for them.
/// Every purchase there runs the finish action, so that the screen behind re-reads its stock.
/// </summary>
public class PopupAddRenkin : MonoBehaviour
{
	public UILabel		m_sMessage;				// 本文
	public UILabel		m_sShortfall;			// 不足数
	public UILabel		m_sHave;				// 所持数
	public UITweenReset	m_sAnim;

	private const int	RENKIN_ITEM_ID = (int)EItem.eALCHEMY_POINT;

	private System.Action	m_dFinish;

	public static PopupAddRenkin Create()
	{
		GameObject obj = Object.Instantiate( Resources.Load( "UI/Common/PopupAddRenkin" ) ) as GameObject;
		Vector3 pos = Vector3.zero;
		pos.z = -10.0f;
		obj.transform.localPosition = pos;
		return obj.GetComponent<PopupAddRenkin>();
	}

	public void Init( int shortfall, System.Action finish )
	{
		m_dFinish = finish;
		Master.ItemInfo item = MasterData.Item.Find( RENKIN_ITEM_ID );
		string name = ( item != null ) ? item.name : string.Empty;
		shortfall = Mathf.Max( shortfall, 0 );
		m_sMessage.text = string.Format( "{0}が{1}足りません。\r\nショップで購入しますか？", name, shortfall );
		m_sShortfall.text = shortfall.ToString();
		m_sHave.text = GameStateManager.GetInventoryItemNum( RENKIN_ITEM_ID ).ToString();

		gameObject.SetActive( true );
		m_sAnim.ResetTweenForward();
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_OPEN );
	}

	/// <summary>
	/// 購入: opens the item shop on the items of the alchemy points' kind.
	/// </summary>
	public void OnBuy()
	{
		Master.ItemInfo item = MasterData.Item.Find( RENKIN_ITEM_ID );
		GameObject obj = Object.Instantiate( Resources.Load( "UI/Common/PopupShopItem" ) ) as GameObject;
		PartySelectBuyItem shop = obj.GetComponent<PartySelectBuyItem>();
		shop.Open( ( item != null ) ? (EItemType)item.type : EItemType.eALL, OnBought );
		OnClose();
	}

	private void OnBought()
	{
		if( m_dFinish != null )
		{
			m_dFinish();
		}
	}

	public void OnClose()
	{
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_CLOSE );
		gameObject.SetActive( false );
	}
}
