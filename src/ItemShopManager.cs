/*
 * Builds a scrolling shop list of NGUI items from the master shop data, filtered for the shop
 * category in m_eKind. Init must run first: it fetches the enabled and disabled event shop ID
 * lists for the current server time, and both CreateList and IsDispItem read those lists.
 * IsDispItem decides whether an entry is shown, based on event status, purchase limits and the
 * category table sExtract. CreateList builds the rows once, Open calls CreateList, and Reset tells
 * every row to refresh itself.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class ItemShopManager : MonoBehaviour
{
    /// <summary>
    /// Each value is used as an index into sExtract, so the enum order must match the order of that
    /// array's entries.
    /// </summary>
    public enum EKind
    {
        eEXTENSION = 0,
        eAI,
        eOTHER,
        eEQUIPMIX
    }

    public enum EExtractType
    {
        eINCLUDE,
        eEXCLUSION
    }

    /// <summary>
    /// Pairs a set of shop types with a mode: include only those types, or include everything
    /// except them.
    /// </summary>
    class ExtractInfo
    {
        public EExtractType extract;
        public EShopKind[] list;
        public ExtractInfo(EExtractType _extract, EShopKind[] _list)
        {
            this.extract = _extract;
            this.list = _list;
        }
    }

    public GameObject m_goEventFlag;
    public UIGrid m_sGrid;
    public UIScrollView m_sScrollView;
    public GameObject m_goListItemPrefab;
    public EKind m_eKind = EKind.eOTHER;

    public List<ItemShopListItem> m_vListItemList = new List<ItemShopListItem>();

    /// <summary>
    /// Indexed by (int)m_eKind. For example, eAI is 1, so it selects the second entry, which shows
    /// only ePURCHASE_AI and eEVENT_PURCHASE_AI rows. All four entries currently use eINCLUDE.
    /// </summary>
    ExtractInfo[] sExtract = new ExtractInfo[]
    {
        new ExtractInfo( EExtractType.eINCLUDE, new EShopKind[]
        { EShopKind.ePURCHASE_EXTENSION, EShopKind.eEVENT_PURCHASE_EXTENSION } ),
        new ExtractInfo( EExtractType.eINCLUDE, new EShopKind[]
        { EShopKind.ePURCHASE_AI, EShopKind.eEVENT_PURCHASE_AI } ),
        new ExtractInfo( EExtractType.eINCLUDE, new EShopKind[]
        { EShopKind.eEVENT_PURCHACE, EShopKind.ePURCHACE } ),
        new ExtractInfo( EExtractType.eINCLUDE, new EShopKind[]
        { EShopKind.ePURCHASE_EQUIPMIX, EShopKind.eEVENT_PURCHASE_EQUIPMIX } )
    };

    /// <summary>
    /// Set after the first successful CreateList, so later calls do nothing.
    /// </summary>
    bool m_bInit = false;
    List<int> m_viEventShopID;
    List<int> m_viDisableEventShopID;

    // Use this for initialization
    public void Init()
    {
        // Both lists are taken at the same server time. IsDispItem reads the disabled list and
        // CreateList reads the enabled list, so Init must be called first.
        this.m_viEventShopID = GameStateManager.EventData.GetEnableEventShop( GameStateManager.GetServerNow() );
        this.m_viDisableEventShopID = GameStateManager.EventData.GetDisableEventShop( GameStateManager.GetServerNow() );
        this.m_goEventFlag.SetActive( false );

        // Shows the event flag as soon as one displayable entry belongs to an enabled event shop.
        // Entries that IsDispItem filters out never turn it on.
        for ( int i = 0; i < MasterData.Shop.list.Length; ++i )
        {
            Master.ShopInfo info = MasterData.Shop.list[i];
            if ( this.IsDispItem( info ) == false )
            {
                continue;
            }

            if ( m_viEventShopID.Contains( info.cn ) == true )
            {
                m_goEventFlag.SetActive( true );
                break;
            }
        }
    }

    public void CreateList()
    {
        if ( this.m_bInit == true )
        {
            return;
        }

        if ( null == this.m_goListItemPrefab )
        {
            return;
        }

        // Maps enabled event shop cn to a status string, which is passed to the row as its event
        // text.
        Dictionary<int, string> eventStatus = GameStateManager.EventData.GetEnableEventShopStatus( GameStateManager.GetServerNow() );

        for ( int i = 0; i < this.m_vListItemList.Count; ++i )
        {
            // Unity destroys objects only at the end of the frame, so the row is detached first to
            // keep the grid's Reposition from laying it out.
            this.m_vListItemList[i].transform.parent = null;
            Object.Destroy( this.m_vListItemList[i].gameObject );
        }

        this.m_vListItemList.Clear();

        m_goEventFlag.SetActive( false );

        for ( int i = 0; i < MasterData.Shop.list.Length; ++i )
        {
            string status = string.Empty;
            Master.ShopInfo info = MasterData.Shop.list[i];
            if ( this.IsDispItem( info ) == false )
            {
                continue;
            }

            // Rows that are not in the enabled event list keep an empty status.
            if ( m_viEventShopID.Contains( info.cn ) == true )
            {
                m_goEventFlag.SetActive( true );
                status = eventStatus[info.cn];
            }

            GameObject child = Object.Instantiate( this.m_goListItemPrefab ) as GameObject;
            child.transform.parent = this.m_sGrid.transform;
            child.transform.localScale = Vector3.one;
            child.transform.localPosition = Vector3.zero;
            child.SetActive( true );
            ItemShopListItem item = child.GetComponent<ItemShopListItem>();
            item.Init( info, status );
            this.m_vListItemList.Add( item );
        }

        // Alphabetic sorting orders the grid children by their GameObject names.
        this.m_sGrid.sorting = UIGrid.Sorting.Alphabetic;
        this.m_sGrid.Reposition();
        UIScrollView sc = this.m_sGrid.GetComponentInParent<UIScrollView>();
        this.m_sScrollView.ResetPosition();
        this.m_bInit = true;
    }

    /// <summary>
    /// 表示対象かどうか
    /// </summary>
    bool IsDispItem( Master.ShopInfo info )
    {
        // An entry is hidden if its event shop is disabled, if its purchase limit is used up, or
        // if its type fails the category filter.
        if ( this.m_viDisableEventShopID.Contains( info.cn ) == true )
        {
            return false;
        }

        // A max_count of zero or less means no limit. With max_count 3 and a history com_count of
        // 3, the entry is hidden. With no history record, it stays visible.
        if ( 0 < info.max_count )
        {
            ShopHistoryInfo sh_info = GameStateManager.ShopHistory.Find( info.cn );
            if ( null != sh_info && info.max_count <= sh_info.com_count )
            {
                return false;
            }
        }


        // flag becomes true when info.type equals any listed shop type.
        ExtractInfo eInfo = sExtract[(int)this.m_eKind];
        bool flag = false;
        foreach ( EShopKind item in eInfo.list )
        {
            if ( info.type == (int)item )
            {
                flag = true;
                break;
            }
        }

        // eINCLUDE keeps matching types, and eEXCLUSION keeps every type except them.
        if ( eInfo.extract == EExtractType.eINCLUDE )
        {
            return flag;
        }
        else
        {
            return !flag;
        }
    }

    /// <summary>
    /// The list is built only on the first open and is kept on later opens.
    /// </summary>
    public void Open()
    {
        this.CreateList();
    }

    /// <summary>
    /// Refreshes each existing row in place without rebuilding the list.
    /// </summary>
    public void Reset()
    {
        for ( int i = 0; i < this.m_vListItemList.Count; ++i )
        {
            this.m_vListItemList[i].Reset();
        }
    }
}
