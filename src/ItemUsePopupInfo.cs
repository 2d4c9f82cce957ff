using UnityEngine;

/// <summary>
/// One item row of the item popups: icon, name, detail and the count held. A tap goes to the
/// owning ItemUsePopup, or (with no owner) as OnSelect(cn) to the popup above the row.
/// </summary>
public class ItemUsePopupInfo : MonoBehaviour
{
	public UITexture	m_texIcon;				// アイコン
	public UILabel		m_sName;				// 名前
	public UILabel		m_sDetail;				// 説明
	public UILabel		m_sNum;					// 所持数
	public UIButton		m_sButton;				// 選択ボタン

	private int				m_iCn;
	private ItemUsePopup	m_sOwner;

	public void Set( int cn, ItemUsePopup owner = null )
	{
		m_iCn = cn;
		m_sOwner = owner;
		Master.ItemInfo item = MasterData.Item.Find( cn );
		if( item != null )
		{
			AttachAssetBundleTexture.Set( m_texIcon, GameStateManager.GetItemIconTexturePath( item ) );
			m_sName.text = item.name;
			m_sDetail.text = item.detail;
		}
		m_sButton.onClick.Clear();
		m_sButton.onClick.Add( new EventDelegate( OnTap ) );
		Reload();
	}

	/// <summary>
	/// Re-reads the count held (after a purchase or a use).
	/// </summary>
	public void Reload()
	{
		m_sNum.text = "×" + GameStateManager.GetInventoryItemNum( m_iCn ).ToString();
	}

	private void OnTap()
	{
		if( m_sOwner != null )
		{
			m_sOwner.OnTapItem( m_iCn );
		}
		else
		{
			gameObject.SendMessageUpwards( "OnSelect", m_iCn, SendMessageOptions.DontRequireReceiver );
		}
	}
}
