using LitJson;

/// <summary>
/// Protects a piece of equipment from selling and mixing, or releases it.
/// </summary>
public class APIInventoryCustodyEquip : APIBase
{
    class Info
    {
        public long equip_id { get; set; }
        public int custody { get; set; }
    }
    Info m_sInfo = new Info();

    public APIInventoryCustodyEquip() : base() { }

    public void Init(long id, bool protect)
    {
        m_sInfo.equip_id = id;
        m_sInfo.custody = protect ? 1 : 0;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "inventory/CustodyEquip";
    }
}
