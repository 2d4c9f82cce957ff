/*
 * Shows a gacha paid with one item type, using only the first price entry as a single-play button.
 * Reset refreshes the detail text, the button, the remaining-play label and the badge from
 * inventory counts. InitPrice wires the button to the parameterless OnBuyButton, which opens the
 * confirmation dialog for that first entry unless the limit popup is cancelled. GetRemain computes
 * the same count from master data alone, so the manager can total free plays without an
 * initialised item.
 */
using UnityEngine;

/// <summary>
/// AvailableGachaManagerのアイテム表示クラス.
/// </summary>
public class GachaItemNormal : GachaItemBase {
	/// <summary>
	/// まとめて引く回数表示用UILabel.
	/// </summary>
	public UILabel m_sCollectiveCount;
	/// <summary>
	/// グリッド.
	/// </summary>
	public UIGrid m_sGrid;

	/// <summary>
	/// 詳細説明.
	/// </summary>
	public UILabel m_sDetail;

	/// <summary>
	/// 一回プレイするのに必要なアイテム情報.
	/// </summary>
	public PriceList m_sOnePrice=new PriceList();

	/// <summary>
	/// 残りプレイ可能回数を取得する.
	/// </summary>
	/// <returns>残りプレイ可能回数.</returns>
	/// <param name="info">ガチャ情報.</param>
	public static int GetRemain(Master.GachaInfo info) {
		Master.PriceInfo price = MasterData.Price.Find (info.price_cn);
		int res = 0;
		{
			// Integer division counts whole plays only: 5 owned at 2 per play gives 2.
			int n = GameStateManager.Inventory.GetItemCount (price.item [0].cn) / price.item [0].count;
			res += n;
		}
		return res;
	}

	/// <summary>
	/// リセット.
	/// </summary>
	public override void Reset() {
		// Reset can be reached through GachaManager.Reset before Init has stored m_sInfo;
		// returning here skips all display work in that case.
		if (null == m_sInfo) {
			return;
		}
		if (null != m_sDetail) {
			m_sDetail.text = m_sInfo.detail;
		}
		int res = 0;
		{
			int n = GameStateManager.Inventory.GetItemCount (m_sPrice.item [0].cn) / m_sPrice.item [0].count;
			// Passing 1 makes the label show a single play's cost and leaves the button enabled;
			// the next line then sets the real state from n.
			InitPrice (m_sOnePrice, m_sPrice.item [0], 1);
			m_sOnePrice.sButton.isEnabled = 0 < n;
			UIPlayTween tween = m_sOnePrice.sButton.GetComponent<UIPlayTween>();
			if(tween) {
				tween.enabled = false;
			}
			res += n;
		}
		// GachaManager reads this through Remain to build its free-play badge.
		m_iRemain = res;
		m_sRemain.text = "あと" + res + "回引けます";
		m_sGrid.repositionNow = true;
		if (null != m_sBadge) {
			m_sBadge.text = res.ToString();
			m_sBadge.transform.parent.gameObject.SetActive (0 < res);
		}

	}

	/// <summary>
	/// プレイに必須なアイテム情報.
	/// </summary>
	/// <param name="info">プレイに必須なアイテム.</param>
	/// <param name="price">プレイに必要なアイテムの情報.</param>
	/// <param name="count">必要なアイテムの表示用数.</param>
	private void InitPrice(PriceList info, Master.PriceItem price, int count) {
		// count multiplies the per-play cost for display, so a cost of 3 with count 10 shows ×30.
		info.sPriceCount.text = "×" + (price.count * count);
		AttachAssetBundleTexture.Set (info.sPriceIcon, GameStateManager.GetItemIconTexturePath(price.cn, false));
		info.sButton.gameObject.SetActive(true);
		info.sButton.isEnabled = 0 < count;
		info.sButton.onClick.Clear ();
		EventDelegate ev = new EventDelegate (this, "OnBuyButton");
		// The delegate carries no parameter, so it binds to the parameterless OnBuyButton.
		info.sButton.onClick.Add (ev);
	}

	/// <summary>
	/// 購入ボタン.
	/// </summary>
	public void OnBuyButton() {
		GameStateManager.CheckCreatePresentLimitPopup((EAction limitAct) => {
			if (limitAct == EAction.eCANCEL) {
				return;
			}
			GachaConfirm c = FindObjectOfType<GachaConfirm>();
			c.Init (m_sInfo, m_sPrice.item [0]);
		});
	}
}
