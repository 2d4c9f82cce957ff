/*
 * Fills one material icon from a MaterialIcon.Info: texture, count label, rarity stars, NEW badge
 * and selection frame. For sellable entries it also shows a badge with the point reward taken from
 * the material's vend master data. Both SetParam overloads end in SetParam(Info), which stores the
 * Info so that GetMaterial, GetIconInfo and PopupDetail can read it later. The nested Rarity and
 * Sell classes are inspector-assigned widget groups that SetParam drives.
 */
using System;
using UnityEngine;


public class MaterialIcon : PageIconBase
{
    /// <summary>
    /// Slot names for m_sellInfoList; ePOINT is index 0.
    /// </summary>
    private enum EVendGroup
    {
		ePOINT,

        eMAX,
    }

	// コンポーネント参照
    public UITexture m_texIcon;
    public UIButton m_btnIcon;
    public GameObject m_newIcon;
    public Rarity m_rarity;
    public UILabel m_num;
    public UITweener m_selectLight;
    public Sell m_sell;

	// 所持しておくべきデータ
    private Info m_info;

	// 以下参照格納
    private UIWidget m_widget;
    /// <summary>
    /// A single slot, indexed by EVendGroup.ePOINT.
    /// </summary>
    private Master.VendItem[] m_sellInfoList = new Master.VendItem[1];


    /// <summary>
    /// 素材売却アイコンを表示する
    /// </summary>
    public void SetVendIcon(int icon, int num)
    {
        m_sell.item.spriteName = GameStateManager.GetItemIconSpriteName(icon);
        m_sell.num.text = num.ToString();
    }

	/// <summary>
	/// 素材情報を得る
	/// </summary>
	public Master.MaterialInfo GetMaterial()
	{
        return m_info.m_master;
	}
	public Info GetIconInfo()
	{
        return m_info;
	}

	/// <summary>
	/// ロングタップイベント
	/// </summary>
	public void OnLongTap()
	{
		//タップ時の詳細説明
		PopupDetail();
	}
	public void PopupDetail()
	{
		if(m_info == null || m_info.m_master == null) { return; }
        // The popup text is the name, a blank line, then the detail.
        PopupManager.Create(string.Format("{0}\r\n\r\n{1}", m_info.m_master.name, m_info.m_master.detail), null, ESEMenuKind.eWINDOW_OPEN);
	}
    /// <summary>
    /// ページ内オブジェクトの初期化
    /// </summary>
    public void SetParam(Info info)
    {
		// 常設セット
		m_info = info;

        // シートからアイコンを読み込んでセット
        string path = GameStateManager.GetMaterialIconTexturePath(info.m_master.cn);
        if (m_texIcon != null)
        {
            AttachAssetBundleTexture.Set(m_texIcon, path, null, true);
        }


        // 個数
        if( m_num != null )
        {
            // Negative counts hide the label; e.g. 5 shows "×5" and -1 shows nothing.
            m_num.gameObject.SetActive( info.m_num >= 0 );
            if( info.m_num >= 0 )
            {
                m_num.text = "×"+info.m_num.ToString();
            }
        }

        // レアリティ
        if (m_rarity != null)
        {
            m_rarity.SetRarity(info.m_master.rarity);
        }

        // NEWアイコン
        if (m_newIcon != null)
        {
            m_newIcon.gameObject.SetActive(info.m_isNew);
        }

        if (m_sell.obj != null)
        {
            // The badge starts hidden and is shown only when a point entry is found below.
            m_sell.obj.gameObject.SetActive(false);

            if (info.m_isVend)
            {
                Master.VendInfo vendINfo = MasterData.Vend.Find(info.m_master.vend_cn);
                if (vendINfo != null && vendINfo.item != null && vendINfo.item.Length > 0)
                {
                    // ポイントだけ
                    foreach (var item in vendINfo.item)
                    {
                        // Only vend entries whose cn is 7 fill the point slot; if several match,
                        // the last one is kept.
                        if (item.cn == 7)
                        {
                            m_sellInfoList[(int)EVendGroup.ePOINT] = item;
                        }
                    }
 
					// 配列にアイテムが存在していたら
					if(m_sellInfoList != null && m_sellInfoList[(int)EVendGroup.ePOINT] != null)
					{
						// Shows the entry's cn as the icon and its count as the amount.
						SetVendIcon(m_sellInfoList[(int)EVendGroup.ePOINT].cn, m_sellInfoList[(int)EVendGroup.ePOINT].count);
						m_sell.obj.gameObject.SetActive(true);

						// アニメーションを一回とめる
						m_sell.obj.enabled = false;
					}
                }
            }
        }

        // 選択枠
        SetSelected(info.m_isSelect);

        // The icon is activated only after every field has been set.
        gameObject.SetActive(true);
    }

	/// <summary>
	/// 選択状態アイコン用設定
	/// </summary>
	public virtual void SetSelected(bool enable)
	{
		if( m_selectLight != null )
		{
			m_selectLight.gameObject.SetActive(enable);
		}
	}

	public virtual void SetParam(Master.MaterialInfo item, bool isNew=false, int num=-1, bool isGlay=false, bool isSelect=false )
	{
		// Builds the Info with isVend left false, so this overload never shows the sell badge; num
		// defaults to -1, which hides the count.
		SetParam(new Info(item, num, isNew, isGray: isGlay, isSelect: isSelect));
	}

    /// <summary>
    /// アイコン素材情報
    /// </summary>
    public class Info 
    {
        public Master.MaterialInfo m_master;
        public bool m_isNew;
        public bool m_isGray;
        public bool m_isSelect;

        /// <summary>
        /// The constructor always overwrites this, and its own default for num is 0, which shows
        /// "×0".
        /// </summary>
        public int m_num = -1;
        public bool m_isVend;
        public Info(Master.MaterialInfo master, int num = 0, bool isNew=false, bool isVend=false, bool isGray = false, bool isSelect = false)
        {
            m_master = master;
            m_num = num;
            m_isNew = isNew;
            m_isVend = isVend;
            m_isGray = isGray;
            m_isSelect = isSelect;

        }


    }

    /// <summary>
    /// レアリティ制御
    /// </summary>
    [Serializable]
    public class Rarity
    {
        public UIGrid obj;
        public UISprite[] stars;   // レアリティ星

        /// <summary>
        /// レアリティ設定
        /// </summary>
        public void SetRarity(int num)
        {
            for (int i = 0; i < stars.Length; i++)
            {
                if (stars[i] == null)
                {
                    continue;
                }

                // Star i is shown while i+1 does not exceed the star count for this rarity; e.g. 3
                // stars with five sprites shows indices 0 to 2.
                stars[i].gameObject.SetActive(i + 1 <= GameStateManager.GetRarityStarNum(num));
            }

            // リポジション
            if (obj != null)
            {
                // The grid is enabled before Reposition so it lays out the changed set of stars.
                obj.enabled = true;

                obj.Reposition();
            }
        }
    }

    /// <summary>
    /// 売却アイテム情報
    /// </summary>
    [Serializable]
    public class Sell
    {
        //========================================
        // 各売却品に共通で必要なプロパティ
        //========================================

        public UITweener obj;   // 売却可能印レイアウト
        public UISprite item;   // 売却アイテム画像
        public UILabel num;     // 売却数
    }

}
