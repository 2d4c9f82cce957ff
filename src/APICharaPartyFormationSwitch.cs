/*
 * Groups member changes by party number into one request. Equip finds or creates the party's entry
 * and appends the member, and GetResJson serializes every entry.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Changes members in place (behaviour, equipment); each Equip adds one member to its party's entry.
/// </summary>
public class APICharaPartyFormationSwitch : APIBase
{
    class Info
    {
        public List<FormationInfo> party { get; set; } = new List<FormationInfo>();
    }
    Info m_sInfo = new Info();

    public APICharaPartyFormationSwitch() : base() { }

    public void Equip(int party, int no, int cn, int position, int behavior, CharaEquipInfo equip)
    {
        // Calls for the same party reuse one entry, so parties 1, 1, 2 give two entries, with two
        // members and one member.
        FormationInfo info = m_sInfo.party.Find(x => x.party_no == party);
        if (info == null) {
            info = new FormationInfo() { party_no = party, chara = new List<FormationInfo.CharaInfo>() };
            m_sInfo.party.Add(info);
        }
        // The constructor takes behavior before position, the reverse of Equip's parameter order.
        info.chara.Add(new FormationInfo.CharaInfo(no, cn, behavior, position, equip));
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "chara/PartyFormationSwitch";
    }
}
