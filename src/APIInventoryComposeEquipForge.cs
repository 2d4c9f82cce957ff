using LitJson;

/// <summary>
/// Forges a piece of equipment with others as material; the caller reads api.compose_result.
/// </summary>
public class APIInventoryComposeEquipForge : APIBase
{
    class Info
    {
        public long base_id { get; set; }
        public long[] material { get; set; }
    }
    Info m_sInfo = new Info();

    public APIInventoryComposeEquipForge() : base() { }

    public void Init(long id, long[] comps)
    {
        m_sInfo.base_id = id;
        m_sInfo.material = comps;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "inventory/ComposeEquipForge";
    }
}
