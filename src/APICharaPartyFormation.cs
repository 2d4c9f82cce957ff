using System.Collections.Generic;
using LitJson;

/// <summary>
/// Saves whole formations and the main party; each Init adds one party.
/// </summary>
public class APICharaPartyFormation : APIBase
{
    class Info
    {
        public int main_no { get; set; }
        public List<FormationInfo> party { get; set; } = new List<FormationInfo>();
    }
    Info m_sInfo = new Info();

    public APICharaPartyFormation() : base() { }

    public void Init(int main, FormationInfo info)
    {
        m_sInfo.main_no = main;
        m_sInfo.party.Add(info);
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "chara/PartyFormation";
    }
}
