using UnityEngine;

/// <summary>
/// 年齢確認画面.
/// </summary>
public class PurchaseInputAgeConfirm : MonoBehaviour {

    /// <summary>
    /// 選択年.
    /// </summary>
    public UILabel m_sYear;
    /// <summary>
    /// 選択月.
    /// </summary>
    public UILabel m_sMonth;

    /// <summary>
    /// 選択された年.
    /// </summary>
    private int m_iYear;
    /// <summary>
    /// 選択された月.
    /// </summary>
    private int m_iMonth;

	/// <summary>
    /// 初期化.
    /// </summary>
    /// <param name="year">Year.</param>
    /// <param name="month">Month.</param>
	public void Init ( UILabel year, UILabel month ) {
        // Copies only the label texts, so the displayed text is what Decide sends.
        m_sYear.text = year.text;
        m_sMonth.text = month.text;
	}

    /// <summary>
    /// この年齢にて決定
    /// </summary>
    public void Decide() {
        // Sends the year and month as the digits left after removing the suffix characters, e.g.
        // "2001年" becomes "2001".
        NetworkManager.SetBirth( m_sYear.text.Replace( "年", string.Empty ), m_sMonth.text.Replace( "月", string.Empty ), AuthComplete );
    }

    /// <summary>
    /// 認証完了
    /// </summary>
    /// <param name="act">通信結果.</param>
    public void AuthComplete( EAction act ) {

        // Only a successful reply returns to the shop list; on failure the confirm screen stays
        // open.
        if( act == EAction.ePROGRESS ) {

            // 認証通過したので決済リストへ戻る
            PurchaseShopManager manager = FindObjectOfType<PurchaseShopManager>();
            manager.AuthComplete();
        }
    }
}
