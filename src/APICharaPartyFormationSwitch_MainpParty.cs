/*
 * Builds the request that names the new main party. Init stores the number, and GetResJson
 * serializes it under the single key main_no.
 */
using LitJson;

/// <summary>
/// Makes another party the main one.
/// </summary>
public class APICharaPartyFormationSwitch_MainpParty : APIBase
{
    class Info
    {
        public int main_no { get; set; }
    }
    Info m_sInfo = new Info();

    public APICharaPartyFormationSwitch_MainpParty() : base() { }

    public void Init(int party)
    {
        m_sInfo.main_no = party;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "chara/PartyFormationSwitchMainParty";
    }
}
