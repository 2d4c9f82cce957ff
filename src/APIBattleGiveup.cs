/*
 * Builds the request for quest/BattleGiveUp. Init fills a private Info object with the quest
 * position, party, wave, clear time, friend data and UseInfo. GetResJson serializes that object
 * with LitJson. Unlike the continue request, use is assigned directly, so a null argument is sent
 * as null.
 */
using System.Collections.Generic;
using LitJson;

public class APIBattleGiveup : APIBase
{
    class Info
    {
        public int quest_cn { get; set; }
        public int scenario_no { get; set; }
        public int party_no { get; set; }
        public int wave_no { get; set; }
        public int clear_time { get; set; }
        public List<FavInfo> friendly { get; set; }
        public UseInfo use { get; set; }
    }
    Info m_sInfo = new Info();

    public APIBattleGiveup() : base() { }

    /// <summary>
    /// Stores the progress, party, friend and consumed-item details to be sent.
    /// </summary>
    public void Init(int cn, int no, int party, FavParamList fav = null, UseInfo use = null, int clearTime = 0, int wave = 0)
    {
        m_sInfo.quest_cn = cn;
        m_sInfo.scenario_no = no;
        m_sInfo.party_no = party;
        m_sInfo.clear_time = clearTime;
        m_sInfo.wave_no = wave;
        m_sInfo.use = use;
        // friendly is left untouched on null fav, keeping any earlier value.
        if (fav != null)
        {
            m_sInfo.friendly = fav.friendly;
        }
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "quest/BattleGiveUp";
    }
}
