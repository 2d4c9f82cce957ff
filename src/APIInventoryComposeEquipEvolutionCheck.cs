using LitJson;

/// <summary>
/// Asks what an evolution would need; the caller reads stone from the reply.
/// </summary>
public class APIInventoryComposeEquipEvolutionCheck : APIBase
{
    class Info
    {
        public long base_id { get; set; }
        public int result_cn { get; set; }
        public int recipe_cn { get; set; }
    }
    Info m_sInfo = new Info();

    public APIInventoryComposeEquipEvolutionCheck() : base() { }

    public void Init(long id, int result, int recipe)
    {
        m_sInfo.base_id = id;
        m_sInfo.result_cn = result;
        m_sInfo.recipe_cn = recipe;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "inventory/ComposeEquipEvolutionCheck";
    }
}
