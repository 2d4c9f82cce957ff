using UnityEngine;

/// <summary>
/// ラインナップレート表示用管理.
/// </summary>
public class GachaPickupRateInfo : MonoBehaviour {
	/// <summary>
	/// グリッド.
	/// </summary>
	public UIGrid m_sGrid;
	/// <summary>
	/// SSR表示ラベル.
	/// </summary>
	public UILabel m_sSSR;
	/// <summary>
	/// SR表示ラベル.
	/// </summary>
	public UILabel m_sSR;
	/// <summary>
	/// R表示ラベル.
	/// </summary>
	public UILabel m_sR;
	/// <summary>
	/// サポーター表示ラベル.
	/// </summary>
	public UILabel m_sModifier;

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="info">ガチャ情報.</param>
	public void Init(Master.GachaInfo info) {
		gameObject.SetActive (true);
		SetText (info.lineup.rate.r, m_sR);
		SetText (info.lineup.rate.sr, m_sSR);
		SetText (info.lineup.rate.ssr, m_sSSR);
		SetText (info.lineup.rate.modifier, m_sModifier);
		m_sGrid.Reposition ();
	}

	/// <summary>
	/// 必要なラベルにデータを詰める.
	/// </summary>
	/// <param name="val">値.</param>
	/// <param name="label">情報を入れるラベル.</param>
	private void SetText(int val, UILabel label) {
		// Rates are in units of 1/10000; for example 125 shows as 1.25%, 130 as 1.3%, and 100 as
		// 1%.
		if (0 < val % 10) {
			label.text = (val / 10000f).ToString("P2");
		} else if (0 < val % 100) {
			label.text = (val / 10000f).ToString("P1");
		} else {
			label.text = (val / 10000f).ToString("P0");
		}
		// A zero or negative rate hides the row, though its text is still set.
		if (0 >= val) {
			label.transform.parent.gameObject.SetActive (false);
		} else {
			label.transform.parent.gameObject.SetActive (true);
		}
	}
}
