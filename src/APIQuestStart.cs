/*
 * Sends quest_cn and scenario_no to quest/ScenarioStart. Init sets both values, and GetResJson
 * serializes them with LitJson.
 */
using LitJson;

public class APIQuestStart : APIBase
{
    class Info
    {
        public int quest_cn { get; set; }
        public int scenario_no { get; set; }
    }
    Info m_sInfo = new Info();

    public APIQuestStart() : base() { }
    public void Init(int cn, int no)
    {
        m_sInfo.quest_cn = cn;
        m_sInfo.scenario_no = no;
    }
    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "quest/ScenarioStart";
    }
}
