/*
 * Init copies each item record's catalog number and count into an IDList entry, and GetResJson
 * writes them as the item array of objects with cn and count.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Sells items; each entry pairs a catalog number with the count to sell.
/// </summary>
public class APIInventoryVendItem : APIBase
{
    class Info
    {
        public class IDList
        {
            public int cn { get; set; }
            public int count { get; set; }
        }
        public List<IDList> item { get; set; } = new List<IDList>();
    }
    Info m_sInfo = new Info();

    public APIInventoryVendItem() : base() { }

    public void Init(InventoryItemInfo[] list)
    {
        // Entries are appended, so a second Init adds to the first; a record with cn 5 and count 3
        // becomes one entry selling three of cn 5.
        foreach (var i in list) {
            m_sInfo.item.Add(new Info.IDList() { cn = i.cn, count = i.count });
        }
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "inventory/VendItem";
    }
}
