using UnityEngine;

/// <summary>
/// UI.
/// </summary>
public class PurchaseListItem : MonoBehaviour
{
	/// <summary><see cref="m_sIcon"/> を参照.</summary>
	public UISprite m_sIcon;
	/// <summary><see cref="m_sPrice"/> を参照.</summary>
	public UILabel m_sPrice;
	/// <summary><see cref="m_sName"/> を参照.</summary>
	public UILabel m_sName;
	/// <summary><see cref="m_sDetail"/> を参照.</summary>
	public UILabel m_sDetail;

	/// <summary>
	/// API情報.
	/// </summary>
	private PurchaseInfo m_sInfo;

	/// <summary>API情報 getter..</summary>
	public PurchaseInfo Info {get {return m_sInfo;}}

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="info">API情報.</param>
	public void Init ( PurchaseInfo info )
	{
		// Kept so the shop manager can read the product through Info on Buy.
		m_sInfo = info;

		m_sIcon.spriteName = GameStateManager.GetItemIconSpriteName( info.icon );
		m_sName.text = info.name;
		m_sDetail.text = info.detail;
		// Shows the yen value as a plain integer, with no currency sign or separators.
		m_sPrice.text = info.yen.ToString();
	}

	/// <summary>
	/// 購入ボタン.
	/// </summary>
	public void Buy()
	{
		// Assumes a PurchaseShopManager is present in the scene.
		PurchaseShopManager manager = UnityEngine.Object.FindObjectOfType<PurchaseShopManager>();
		manager.Buy( this );
	}
}
