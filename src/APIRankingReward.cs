/*
 * Sends one ranking_cn to ranking/Reward. Init stores it, and GetResJson serializes it.
 */
using LitJson;

public class APIRankingReward : APIBase
{
    class Info
    {
        public int ranking_cn { get; set; }
    }
    Info m_sInfo = new Info();

    public APIRankingReward() : base() { }

    public void Init(int cn)
    {
        m_sInfo.ranking_cn = cn;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "ranking/Reward";
    }
}
