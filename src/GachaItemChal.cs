using UnityEngine;

/// <summary>
/// AvailableガチャのItemChal.
/// </summary>
public class GachaItemChal : GachaItemCommon {
	/// <summary>
	/// 詳細説明.
	/// </summary>
	public UILabel m_sDetail;

	/// <summary>
	/// リセット.
	/// </summary>
	public override void Reset () {
		base.Reset ();
		// The detail text is set after the base Reset has filled in the price buttons and
		// remaining count.
		m_sDetail.text = m_sInfo.detail;
	}

	/// <summary>
	/// 購入ボタン.
	/// </summary>
	/// <param name="index">引数.</param>
	private void OnBuyButton(int index) {
		// The index selects which price item the confirm dialog uses; no present-limit check is
		// made on this path.
		m_iSelectIndex = index;
		GachaConfirm c = FindObjectOfType<GachaConfirm> ();
		c.Init (m_sInfo, m_sPrice.item [m_iSelectIndex]);
	}
}
