using LitJson;

/// <summary>
/// Evolves a piece of equipment by a recipe; the caller reads the new piece from get.
/// </summary>
public class APIInventoryComposeEquipEvolution : APIBase
{
    class Info
    {
        public long base_id { get; set; }
        public int result_cn { get; set; }
        public int recipe_cn { get; set; }
        public int lv_reset { get; set; }
    }
    Info m_sInfo = new Info();

    public APIInventoryComposeEquipEvolution() : base() { }

    public void Init(long id, int result, int recipe, bool lv_reset)
    {
        m_sInfo.base_id = id;
        m_sInfo.result_cn = result;
        m_sInfo.recipe_cn = recipe;
        m_sInfo.lv_reset = lv_reset ? 1 : 0;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "inventory/ComposeEquipEvolution";
    }
}
