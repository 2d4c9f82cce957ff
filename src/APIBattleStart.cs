/*
 * Builds the request for quest/BattleStart. Init copies the quest, scenario, party and assist
 * values into a private Info, and GetResJson serializes it with LitJson.
 */
using LitJson;

public class APIBattleStart : APIBase
{
    class Info
    {
        public Info()
        {
            // assist is created here so Init can write user_id and npc_cn without a null check.
            assist = new AssistUser();
        }
        public class AssistUser
        {
            public int user_id { get; set; }
            public int npc_cn { get; set; }
        }

        public int quest_cn { get; set; }
        public int scenario_no { get; set; }
        public int party_no { get; set; }
        public AssistUser assist { get; set; }
    }
    Info m_sInfo = new Info();

    public APIBattleStart() : base() { }
    public void Init(int cn, int no, int party, int assist, int npc)
    {
        m_sInfo.quest_cn = cn;
        m_sInfo.scenario_no = no;
        m_sInfo.assist.user_id = assist;
        m_sInfo.assist.npc_cn = npc;
        m_sInfo.party_no = party;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "quest/BattleStart";
    }
}
