/*
 * Init sets the item catalog number and the count; GetResJson writes both under their property
 * names as the request body.
 */
using LitJson;

/// <summary>
/// Uses count of an item.
/// </summary>
public class APIInventoryUseItem : APIBase
{
    class Info
    {
        public int item_cn { get; set; }
        public int count { get; set; }
    }
    Info m_sInfo = new Info();

    public APIInventoryUseItem() : base() { }

    public void Init(int cn, int count)
    {
        m_sInfo.item_cn = cn;
        m_sInfo.count = count;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "inventory/UseItem";
    }
}
