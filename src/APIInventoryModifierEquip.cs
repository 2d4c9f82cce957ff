/*
 * Init stores the equipment id and modifier catalog number, GetResJson writes them with LitJson,
 * and GetURL gives the endpoint path.
 */
using LitJson;

/// <summary>
/// Changes a piece of equipment with a modifier stone.
/// </summary>
public class APIInventoryModifierEquip : APIBase
{
    class Info
    {
        /// <summary>
        /// The property names are the JSON keys, so renaming one changes the request.
        /// </summary>
        public long equip_id { get; set; }
        public int modifier_cn { get; set; }
    }
    Info m_sInfo = new Info();

    public APIInventoryModifierEquip() : base() { }

    public void Init(long id, int modifier)
    {
        m_sInfo.equip_id = id;
        m_sInfo.modifier_cn = modifier;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "inventory/ModifierEquip";
    }
}
