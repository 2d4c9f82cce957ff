using LitJson;

/// <summary>
/// Runs a named item action (e.g. one of a field item) with an item.
/// </summary>
public class APIUseItemAction : APIBase
{
    class Info
    {
        public string action { get; set; }
        public int item_cn { get; set; }
    }
    Info m_sInfo = new Info();

    public APIUseItemAction() : base() { }

    public void Init(string action, int cn)
    {
        m_sInfo.action = action;
        m_sInfo.item_cn = cn;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "inventory/UseItemAction";
    }
}
