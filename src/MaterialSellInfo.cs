/*
 * Keeps the sale state for one selected material: unit point price, chosen count and maximum
 * sellable count, and mirrors them to labels. Init clears the state and shows the current alchemy
 * point total. SetMateiral loads the price and owned count and picks 1. The per-digit add and sub
 * handlers change the count by a power of ten. Every change goes through SetVendNum, which clamps
 * the count and refreshes the digit labels, point preview and sell button. The manager reads the
 * result through GetMaterialId, GetVendNum and GetAddPoint.
 */
using UnityEngine;

public class MaterialSellInfo : MonoBehaviour
{
		/// <summary>
		/// Upper limit for one sale, however many are owned.
		/// </summary>
		private const int BUY_MAX = 999;


    public UILabel m_addPoint;  // 付与ポイント
    public UILabel m_nowPoint;  // 現在所持ポイント
    public UILabel[] m_selectNum;// 素材売るぞ素材数
    public UILabel m_selectMax; // 最大値

    public UIButton m_btnReady; // 売却準備ボタン

	// パラメータ格納
	private int m_price;
	private int m_vendNum;
	private int m_vendMax;
	private int m_materialId;

    /// <summary>
    /// パラメータ設定
    /// </summary>
    void SetParams( int selectNum, int selectMax, int addPoint, int nowPoint, int vendNum )
    {
        // 付与ポイント
        SetAddPoint( addPoint );

        // 現在所持ポイント
        SetNowPoint( nowPoint );

        // 売却数
        SetSelectNum( selectNum );

        // 最大数
        SetSelectMax( selectMax );

		// 素材売却数
		SetVendNum(vendNum);
    }

    /// <summary>
    /// 素材売却数設定
    /// </summary>
    void SetSelectNum( int num )
    {
        foreach(var selectNum in m_selectNum )
        {
            // Writes digits from least significant up, e.g. 123 over three labels gives "3", "2",
            // "1"; higher digits beyond the label count are dropped.
            selectNum.text = (num%10).ToString();
            num = num /10;
        }
    }

    /// <summary>
    /// 素材最大数設定
    /// </summary>
    void SetSelectMax( int max )
    {
        // 最大数
        m_selectMax.text = max.ToString();
		m_vendMax = max;
    }

    /// <summary>
    /// 現在所持ポイント設定
    /// </summary>
    void SetNowPoint( int num )
    {
        // 現在所持ポイント
        m_nowPoint.text = num.ToString();
    }

    /// <summary>
    /// 付与ポイント設定
    /// </summary>
    void SetAddPoint( int num )
    {
        // 付与ポイント
        m_addPoint.text = num.ToString();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        m_price = 0;
        m_vendNum = 0;
        m_vendMax = 0;
        m_materialId = 0;

        int nowPoint = GameStateManager.Inventory.GetItemCount( (int)EItem.eALCHEMY_POINT );
        // Count and max are both 0 here, so SetVendNum clamps to 0 and disables the sell button.
        SetParams( 0, 0, 0, nowPoint,0);
    }

    /// <summary>
    /// 素材売却情報設定
    /// </summary>
    public void SetMateiral( int cn )
    {
        var materialData = MasterData.Material.Find( cn );
        // On any missing master record the method returns early and leaves the previous state
        // unchanged.
        if( materialData == null ) { return; }

        var vendData = MasterData.Vend.Find( materialData.vend_cn );
        if( vendData == null || vendData.item == null ) { return; }

        var vendPoint = vendData.FindItem( (int)EItem.eALCHEMY_POINT );
        if( vendPoint == null ) { return; }
        m_price = vendPoint.count;

        var inventoryMaterail = GameStateManager.Inventory.GetMaterial( cn );
        // If nothing is owned the max is 0, so the count clamps to 0 below.
        m_vendMax = 0;
        if( inventoryMaterail != null )
        {
            m_vendMax = inventoryMaterail.count;
        }

        m_materialId = cn;

        SetSelectMax( m_vendMax );
        SetVendNum(1);
    }
    
    /// <summary>
    /// 売却素材ID取得
    /// </summary>
    public int GetMaterialId()
    {
        return m_materialId;
    }

    /// <summary>
    /// 売却数取得
    /// </summary>
    public int GetVendNum()
    {
        return m_vendNum;
    }

    /// <summary>
    /// ポイント取得
    /// </summary>
    public int GetAddPoint()
    {
        // Point preview, e.g. 4 units at a price of 25 give 100.
        return (m_vendNum * m_price);
    }

    /// <summary>
    /// 売却数指定
    /// </summary>
    void SetVendNum( int num )
    {
        // Clamps to 0..min(owned, 999), e.g. with 50 owned a request of 60 gives 50 and a request
        // of -3 gives 0.
        m_vendNum = Mathf.Min( Mathf.Max( num, 0 ), Mathf.Min( m_vendMax, BUY_MAX) );

        SetSelectNum(m_vendNum);
        SetAddPoint(GetAddPoint());
        
        // 売却ボタン活性化
        if( m_btnReady != null )
        {
            // Selling is possible only with a count above zero.
            m_btnReady.isEnabled = (m_vendNum > 0);
        }
    }

    /// <summary>
    /// 売却数
    /// </summary>
    void AddVendNum( int num )
    {
        SetVendNum( m_vendNum + num );
    }

    /// <summary>
    /// 数値加減
    /// </summary>
    void CalcVnedNumByObject( UILabel obj, bool isAdd )
    {
        int index =0;
        for(index=0; index < m_selectNum.Length; index++)
        {
            if( m_selectNum[index] == obj )
            {
                break;
            }
        }
        // Labels that are not in m_selectNum are ignored.
        if( index >= m_selectNum.Length ) { return; }
        
        // 売却数を加減算する
        AddVendNum( (int)Mathf.Pow( 10, index)*(isAdd?1:-1) );
    }

    /// <summary>
    /// 売却数カウント
    /// </summary>
    public void AddVendNumByObject( UILabel obj )
    {
        CalcVnedNumByObject(obj, true);
    }

    /// <summary>
    /// 売却数カウント
    /// </summary>
    public void SubVendNumByObject( UILabel obj )
    {
        CalcVnedNumByObject(obj, false);
    }
}
