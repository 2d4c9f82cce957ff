/*
 * Builds the request for quest/BattleContinue. Init copies quest, scenario, party, wave, clear
 * time, continue item, decrease count and friend data into one private Info object. GetResJson
 * serializes that object with LitJson, so Init must run first or every number is sent as zero.
 */
using System.Collections.Generic;
using LitJson;

public class APIBattleContinue : APIBase
{
    class Info
    {
        public Info()
        {

        }
        public int quest_cn { get; set; }
        public int scenario_no { get; set; }
        public int party_no { get; set; }
        public int wave_no { get; set; }
        public int clear_time { get; set; }
        public int continue_item_cn { get; set; }
        public List<FavInfo> friendly { get; set; }
        public int benediction_decrease { get; set; }
    }
    Info m_sInfo = new Info();

    public APIBattleContinue() : base() { }

    public void Init(int cn, int no, int party, int item_cn, FavParamList fav = null, int clearTime = 0, int wave = 0, int use_benediction = 0)
    {
        m_sInfo.quest_cn = cn;
        m_sInfo.scenario_no = no;
        m_sInfo.party_no = party;
        m_sInfo.continue_item_cn = item_cn;
        m_sInfo.clear_time = clearTime;
        m_sInfo.wave_no = wave;
        m_sInfo.benediction_decrease = use_benediction;


        // friendly is set only when fav is given, so a second Init call with null fav keeps the
        // list from the earlier call.
        if (fav != null) {
            m_sInfo.friendly = fav.friendly;
        }
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "quest/BattleContinue";
    }
}
