/*
 * Sends the quest, scenario and friend data to quest/ScenarioFinish. Receive replaces
 * GameStateManager.Quest with the returned quest data.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class APIQuestFinish : APIBase
{
    class Info
    {
        public int quest_cn { get; set; }
        public int scenario_no { get; set; }
        public List<FavInfo> friendly { get; set; }
    }
    Info m_sInfo = new Info();

    public APIQuestFinish() : base() { }
    public void Init(int cn, int no, FavParamList list)
    {
        m_sInfo.quest_cn = cn;
        m_sInfo.scenario_no = no;
        // list is read without a null check, so callers must pass a FavParamList.
        m_sInfo.friendly = list.friendly;
    }
    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "quest/ScenarioFinish";
    }

    /// <summary>
    /// Replaces Quest wholesale, unlike the merge done after a battle finish.
    /// </summary>
    public override IEnumerator Receive(ResponseData data)
    {
        GameStateManager.Quest = data.quest;
        yield break;
    }

}
