using LitJson;

/// <summary>
/// Gives a piece of equipment an ability with a stone.
/// </summary>
public class APIInventoryComposeEquipAbility : APIBase
{
    class Info
    {
        public int cn { get; set; }
        public int stone { get; set; }
    }
    Info m_sInfo = new Info();

    public APIInventoryComposeEquipAbility() : base() { }

    public void Init(int cn, int stone)
    {
        m_sInfo.cn = cn;
        m_sInfo.stone = stone;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "inventory/ComposeEquipAbility";
    }
}
