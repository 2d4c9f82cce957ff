/*
 * Init copies each material record's catalog number and count into an IDList entry, and GetResJson
 * writes them as the material array of objects with cn and count.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Sells materials; each entry pairs a catalog number with the count to sell.
/// </summary>
public class APIInventoryVendMaterial : APIBase
{
    class Info
    {
        public class IDList
        {
            public int cn { get; set; }
            public int count { get; set; }
        }
        public List<IDList> material { get; set; } = new List<IDList>();
    }
    Info m_sInfo = new Info();

    public APIInventoryVendMaterial() : base() { }

    public void Init(InventoryMaterialInfo[] list)
    {
        // Entries are appended, so calling Init twice sends both lists; the count sent is the
        // record's own count, e.g. cn 7 with count 10 sells ten.
        foreach (var m in list) {
            m_sInfo.material.Add(new Info.IDList() { cn = m.cn, count = m.count });
        }
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "inventory/VendMaterial";
    }
}
