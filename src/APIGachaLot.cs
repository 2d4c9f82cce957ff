using System.Collections;
using LitJson;

/// <summary>
/// Draws a gacha count times, paying with the price entry use; the caller reads get.
/// </summary>
public class APIGachaLot : APIBase
{
    class Info
    {
        public int gacha_cn { get; set; }
        public int use_cn { get; set; }
        public int count { get; set; }
    }
    Info m_sInfo = new Info();

    public APIGachaLot() : base() { }

    public void Init(int cn, int use, int count)
    {
        m_sInfo.gacha_cn = cn;
        m_sInfo.use_cn = use;
        m_sInfo.count = count;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "gacha/Lot";
    }

    public override IEnumerator Receive(ResponseData data)
    {
        // The reply may bring the gacha progress along.
        if (data.gacha != null) {
            GameStateManager.GachaStatus = data.gacha;
        }
        yield break;
    }
}
