/*
 * Sends one mission_cn value to mission/Accomplish. Init stores it, and GetResJson serializes it
 * as JSON.
 */
using LitJson;

public class APIMissionAccomplish : APIBase
{
    class Info
    {
        public int mission_cn { get; set; }
    }
    Info m_sInfo = new Info();

    public APIMissionAccomplish() : base() { }

    public void Init(int cn)
    {
        m_sInfo.mission_cn = cn;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "mission/Accomplish";
    }
}
