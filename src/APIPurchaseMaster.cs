/*
 * Sends the current platform to purchase/Master. GetResJson reads GameStateManager.PlatformType on
 * every call, so no Init is needed.
 */
using LitJson;

public class APIPurchaseMaster : APIBase
{
    class Info
    {
        public int purchase_platform { get; set; }  // 0:WaveBox, 1:iOS, 2:Android
    }
    Info m_sInfo = new Info();

    public APIPurchaseMaster() : base() { }

    public override string GetResJson() {
        m_sInfo.purchase_platform = (int)(GameStateManager.PlatformType);
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "purchase/Master";
    }
}
