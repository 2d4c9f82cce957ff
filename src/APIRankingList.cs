/*
 * Requests ranking/List and stores the returned ranking in GameStateManager.Ranking.
 */
using System.Collections;
using LitJson;

public class APIRankingList : APIBase
{
    class Info
    {
        public int ranking_cn { get; set; }
        public int range { get; set; }
        public int top_range { get; set; }
    }
    Info m_sInfo = new Info();

    public APIRankingList() : base() { }

    /// <summary>
    /// The parameter order differs from the field order: Init(5, 10, 3) sends ranking_cn 5,
    /// top_range 10 and range 3.
    /// </summary>
    public void Init(int cn, int top_range, int my_range)
    {
        m_sInfo.ranking_cn = cn;
        m_sInfo.range = my_range;
        m_sInfo.top_range = top_range;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "ranking/List";
    }

    public override IEnumerator Receive(ResponseData data)
    {
        GameStateManager.Ranking = data.ranking;
        yield break;
    }
}
