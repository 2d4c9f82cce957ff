/*
 * Builds the play buttons for a gacha that can be paid with several kinds of item and works out
 * how many plays the inventory covers. Reset runs from the base Init and again whenever
 * GachaManager resets its child items. It hides every slot, fills one slot per price entry, and
 * wires each button to OnBuyButton with that slot's index. OnBuyButton then passes the matching
 * price entry to the confirmation dialog unless the limit popup is cancelled. PriceList holds the
 * icon, count label and button of one slot.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AvailableGachaManagerのアイテム共通クラス.
/// </summary>
public class GachaItemCommon : GachaItemBase {
	/// <summary>
	/// プレイに利用するアイテム情報.
	/// </summary>
	public List<PriceList> m_vPriceList = new List<PriceList>();

	/// <summary>
	/// グリッド.
	/// </summary>
	public UIGrid m_sGrid;
	/// <summary>
	/// 選択しているアイテム.
	/// </summary>
	protected int m_iSelectIndex;


	/// <summary>
	/// リセット処理.
	/// </summary>
	public override void Reset() {
		// Only the first min(price entries, slots) pairs are filled; with 3 price entries and 2
		// slots, len is 2 and the third entry gets no button.
		int len = Mathf.Clamp (m_sPrice.item.Length, 0, m_vPriceList.Count);
		for (int i = 0; i < m_vPriceList.Count; i++) {
			// Hiding every slot first keeps slots beyond len hidden even if an earlier Reset
			// showed them.
			m_vPriceList [i].sButton.gameObject.SetActive (false);
		}
		int res = 0;
		for (int j = 0; j < len; j++) {
			// n is the number of whole plays this item pays for; integer division drops the
			// remainder, so 7 owned at 3 per play gives 2.
			int n = GameStateManager.Inventory.GetItemCount (m_sPrice.item[j].cn) / m_sPrice.item [j].count;
			m_vPriceList [j].sPriceCount.text = "×" + m_sPrice.item [j].count;
			AttachAssetBundleTexture.Set (m_vPriceList [j].sPriceIcon, GameStateManager.GetItemIconTexturePath(m_sPrice.item [j].cn, false));
			m_vPriceList [j].sButton.gameObject.SetActive(true);
			m_vPriceList [j].sButton.isEnabled = 0 < n;
			// Clearing first stops repeated Resets from stacking handlers; the delegate finds
			// OnBuyButton by name, and its first parameter is set to j so a click reports the slot
			// index.
			m_vPriceList [j].sButton.onClick.Clear ();
			EventDelegate ev = new EventDelegate (this, "OnBuyButton");
			EventDelegate.Parameter p = ev.parameters [0];
			p.value = j;
			m_vPriceList [j].sButton.onClick.Add (ev);
			// res totals plays across every item, so 2 from one item and 1 from another shows 3;
			// m_iRemain exposes it through Remain for the manager's free badge.
			res += n;
		}
		m_iRemain = res;
		m_sRemain.text = "あと" + res + "回引けます";
		m_sGrid.repositionNow = true;
		if (null != m_sBadge) {
			m_sBadge.text = res.ToString();
			// The badge group is shown only when at least one play is affordable.
			m_sBadge.transform.parent.gameObject.SetActive (0 < res);
		}
	}

	/// <summary>
	/// 購入ボタン.
	/// </summary>
	/// <param name="index">引数.</param>
	private void OnBuyButton(int index) {
		GameStateManager.CheckCreatePresentLimitPopup((EAction limitAct) => {
			if (limitAct == EAction.eCANCEL) {
				return;
			}
			m_iSelectIndex = index;
			GachaConfirm c = FindObjectOfType<GachaConfirm>();
			c.Init (m_sInfo, m_sPrice.item [m_iSelectIndex]);
		});
	}

	/// <summary>
	/// ラインナップ.
	/// </summary>
	public void OnLinenup() {
		GameStateManager.OpenURL (m_sInfo.url);
	}
}

/// <summary>
/// 引ける回数表示用クラス.
/// </summary>
[System.Serializable]
public class PriceList {
	/// <summary>
	/// プレイに利用するアイテムのテクスチャ.
	/// </summary>
	public UITexture sPriceIcon;
	/// <summary>
	/// プレイに利用するアイテムの数表示用UILabel.
	/// </summary>
	public UILabel sPriceCount;
	/// <summary>
	/// プレイボタン.
	/// </summary>
	public UIButton sButton;
}
