/*
 * Collects equipment sets for one character into a list that GetResJson sends as JSON. The
 * single-template Set wraps its argument in an array and goes through the array overload.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Saves a character's equipment sets; each Set adds sets.
/// </summary>
public class APICharaEquip : APIBase
{
    class Info
    {
        public int chara_cn { get; set; }
        public List<CharaEquipTemplate> myset { get; set; } = new List<CharaEquipTemplate>();
    }
    Info m_sInfo = new Info();

    public APICharaEquip() : base() { }

    public void Set(int cn, CharaEquipTemplate tmp)
    {
        Set(cn, new CharaEquipTemplate[] { tmp });
    }

    public void Set(int cn, CharaEquipTemplate[] tmp)
    {
        // Each call overwrites the character but appends to the list, so sets from earlier calls
        // stay in the request.
        m_sInfo.chara_cn = cn;
        m_sInfo.myset.AddRange(tmp);
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "chara/Equip";
    }
}
