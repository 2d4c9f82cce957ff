/*
 * Fills the party-select blessing panel from the current benediction's master entry and its price
 * icon, or hides the panel when there is no benediction or no uses remain.
 */
using UnityEngine;

/// <summary>
/// パーティ編成画面 : 神の祝福.
/// </summary>
public class PartySelectBenediction : MonoBehaviour
{

	#region メンバ変数
	public UISprite			m_sPriceIcon;		//!< アイコン.
	public UILabel			m_sName;			//!< アイテム名.
	public UILabel			m_sDetail;			//!< 説明.
	public UILabel			m_sCount;			//!< 残り配布回数.
	#endregion // メンバ変数
	#region メソッド
	//! 起動時処理.
	void Start()
	{
		if (GameStateManager.Benediction != null && 0 < GameStateManager.Benediction.count)
		{
			Master.BenedictionInfo info = MasterData.Benediction.Find(GameStateManager.Benediction.cn);
			Master.PriceInfo price = MasterData.Price.Find(info.price_cn);
			// The icon is taken from the first item of the benediction's price entry only.
			m_sPriceIcon.spriteName = GameStateManager.GetItemIconSpriteName(price.item[0].cn);

			m_sName.text = info.name;
			m_sDetail.text = info.detail;
			m_sCount.text = "あと" + GameStateManager.Benediction.count + "回";
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	#endregion // メソッド
}
