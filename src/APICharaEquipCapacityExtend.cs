/*
 * Builds the request that pairs a character with the item spent on the extension. Init fills both
 * numbers, and GetResJson serializes them as JSON keyed by the property names.
 */
using LitJson;

/// <summary>
/// Extends a character's equipment capacity with an item.
/// </summary>
public class APICharaEquipCapacityExtend : APIBase
{
    class Info
    {
        public int chara_cn { get; set; }
        public int item_cn { get; set; }
    }
    Info m_sInfo = new Info();

    public APICharaEquipCapacityExtend() : base() { }

    public void Init(int cn, int item)
    {
        m_sInfo.chara_cn = cn;
        m_sInfo.item_cn = item;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "chara/EquipCapacityExtend";
    }
}
