/*
 * Init turns equipment records into their ids, and GetResJson writes them as the equip array of
 * numbers.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Sells pieces of equipment by their ids.
/// </summary>
public class APIInventoryVendEquip : APIBase
{
    class Info
    {
        public List<long> equip { get; set; } = new List<long>();
    }
    Info m_sInfo = new Info();

    public APIInventoryVendEquip() : base() { }

    /// <summary>
    /// Init appends without clearing, so a second call adds to the ids of the first; an empty array
    /// sends an empty list.
    /// </summary>
    public void Init(InventoryEquipInfo[] list)
    {
        foreach (var e in list) {
            m_sInfo.equip.Add(e.id);
        }
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "inventory/VendEquip";
    }
}
