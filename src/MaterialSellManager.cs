/*
 * Coordinates the material-selling screen. Reset rebuilds the sellable list and clears the
 * selection, and OnSelectItem moves the selection frame and loads that material into
 * MaterialSellInfo. OnSellReady fills the confirmation panel. OnSellExecute runs ExecuteSell,
 * which sends the sale, waits for the network, closes the panel and calls Reset again.
 * m_selectIcon is the state these steps share, and OnSellReady and ExecuteSell do nothing without
 * a selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Master;

public class MaterialSellManager : MonoBehaviour
{
	/// <summary>
	/// コンポーネント
	/// </summary>
	public MaterialSellWindow m_materialWindow;
    public MaterialSellInfo m_materialInfo;
    public MaterialSellReady m_materialReady;
    public UIButton m_btnReady;

	/// <summary>
	/// メンバクラス
	/// </summary>
	private MaterialIcon m_selectIcon;
    public int m_selectMax = 30;

	#region MonoBehaviour functions
	void Awake()
	{

	}

	void Start()
	{
		// リセット
		Reset();
	}
	#endregion
	#region function
	/// <summary>
	/// アイテム一覧リセット
	/// </summary>
	public void Reset()
	{
		if( m_selectIcon != null )
		{
            m_selectIcon.SetSelected(false);
            m_selectIcon = null;
		}

		// With both flags on, NEW badges are checked (which clears them) and every entry is built
		// as sellable.
		m_materialWindow.CreateItemList( MaterialListWindow.GetMaterialList(true, true) );
        m_materialInfo.Init();

	}
	
	/// <summary>
	/// アイテム選択
	/// </summary>
	public void OnSelectItem( MaterialIcon selectIcon )
	{
		if( selectIcon == null ) { return; }

		var info = selectIcon.GetIconInfo();
        if (info == null) { return; }

        var material = info.m_master;

        // 同じかチェック
        if (m_selectIcon == selectIcon) { return; }
		
		// 選択表示変更
		if( m_selectIcon != null ){ m_selectIcon.SetSelected(false); m_selectIcon = null; }
		
		// 参照中のアイコンを格納
		m_selectIcon = selectIcon;
		
		// 選択中
		m_selectIcon.SetSelected(true);

        // Init runs first, so if SetMateiral's lookups fail the panel shows zero rather than the
        // previous material's values.
        m_materialInfo.Init();
        m_materialInfo.SetMateiral(material.cn);
	}

    /// <summary>
    /// 決定
    /// </summary>
    public void OnSellReady()
    {
        if( m_selectIcon == null ) { return; }

        var material = m_selectIcon.GetMaterial();
        var rank = MasterData.Rarity.Find(material.rarity);

        if (material == null) { return; }

        int addPoint = m_materialInfo.GetAddPoint();
        // Gold and silver are passed as 0, and the rarity warning is driven by the rarity's star
        // count.
        m_materialReady.SetParam(rank.star, addPoint, 0,0);

        LauncherManager launcher = FindObjectOfType<LauncherManager>();
        if (launcher != null)
        {
            // The lamp is disabled while the confirmation is open; OnSellCancel sets it back to
            // home.
            launcher.SetLampType(LauncherManager.ELampType.eDISABLE);
        }
    }

    /// <summary>
    /// 売却キャンセル
    /// </summary>
    public void OnSellCancel()
    {
        LauncherManager launcher = FindObjectOfType<LauncherManager>();
        if (launcher != null)
        {
            launcher.SetLampType(LauncherManager.ELampType.eHOME);
        }
    }

    /// <summary>
    /// 売却実行
    /// </summary>
    public void OnSellExecute()
    {
        StartCoroutine(ExecuteSell());
    }

    /// <summary>
    /// 売却実行
    /// </summary>
    public IEnumerator ExecuteSell()
    {
        if( m_selectIcon == null ) { yield break; }

        // 売却素材情報を生成
        var material = m_selectIcon.GetMaterial();
        var inventoryMaterial = GameStateManager.Inventory.GetMaterial( material.cn );
        int vendNum = m_materialInfo.GetVendNum();
        if( material == null || inventoryMaterial == null || vendNum <= 0 ) { yield break; }

        // 売却通信
        NetworkManager.InventorySellMaterial(
            new InventoryMaterialInfo()
            {
                cn = material.cn,
                count = vendNum,
                id = inventoryMaterial.id
            }, null);

        // Yields one frame at a time until the network call finishes; only then are the sound
        // played, the panel closed and the list rebuilt.
        while( NetworkManager.IsExec() ) { yield return true; }

        // 売却SE
        Sound_Manager.SE.PlaySE(ESEMenuKind.eSELL);

        // 売却ポップ閉じとく
        m_materialReady.Close();

        //一覧再生成、売却情報クリア
        Reset();
    }
    

    #endregion

}
