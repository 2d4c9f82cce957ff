/*
 * Builds the birth year and month pickers for the age input screen. When a selection changes, it
 * copies the centered entry of each picker into its display label. The labels carry the 年 and 月
 * suffixes, which PurchaseInputAgeConfirm strips before sending.
 */
using UnityEngine;

/// <summary>
/// 年齢入力画面.
/// </summary>
public class PurchaseInputAge : MonoBehaviour {
    /// <summary>
    /// 選択年.
    /// </summary>
    public UILabel m_sYear;
    /// <summary>
    /// 選択月.
    /// </summary>
    public UILabel m_sMonth;
    /// <summary>
    /// 年リスト.
    /// </summary>
    public UIGrid m_sYearGrid;
    /// <summary>
    /// 年のプレハブ.
    /// </summary>
    public GameObject m_goYearPrefab;
    /// <summary>
    /// 月リスト.
    /// </summary>
    public UIGrid m_sMonthGrid;
    /// <summary>
    /// 月のプレハブ
    /// </summary>
    public GameObject m_goMonthPrefab;

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start () {
        System.DateTime nowDate = System.DateTime.Now;

        // 100年分の年リスト作成
        int year = nowDate.Year;
        // Years count downward from the current year across 100 entries, newest first. Month
        // entries run from 1 to 12.
        for( int i = 0; i < 100; ++i ){
            string disp = ( year - i ) + "年";
            GameObject obj = Util.InstantiateInChildren( m_goYearPrefab, m_sYearGrid.transform );
            UILabel label = obj.GetComponent<UILabel>();
            label.text = disp;
        }
        m_sYearGrid.Reposition();

        // 月リスト作成
        for( int i = 0; i < 12; ++i ) {
            string disp = ( i + 1 ) + "月";
            GameObject obj = Util.InstantiateInChildren( m_goMonthPrefab, m_sMonthGrid.transform );
            UILabel label = obj.GetComponent<UILabel>();
            label.text = disp;
        }
        m_sMonthGrid.Reposition();
    }

    /// <summary>
    /// 年が変えられたらm_sYearを更新する
    /// </summary>
    public void OnSelectYear() {
        // Reads whichever row UICenterOnChild has centered, so the label shows the exact picker
        // text, including its suffix.
        UICenterOnChild center = m_sYearGrid.GetComponent<UICenterOnChild>();
        m_sYear.text = center.centeredObject.GetComponent<UILabel>().text;
    }

    /// <summary>
    /// 月が変えられたらm_sMonthを更新する
    /// </summary>
    public void OnSelectMonth() {
        UICenterOnChild center = m_sMonthGrid.GetComponent<UICenterOnChild>();
        m_sMonth.text = center.centeredObject.GetComponent<UILabel>().text;
    }
}
