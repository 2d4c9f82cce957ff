/*
 * Sends one purchase_cn to purchase/CheckLimit. Init stores it, and GetResJson serializes it with
 * LitJson.
 */
using LitJson;

public class APIPurchaseCheckLimitAction : APIBase
{
    class Info
    {
        public int purchase_cn { get; set; }
    }
    Info m_sInfo = new Info();

    public APIPurchaseCheckLimitAction() : base() { }

    public void Init(int cn)
    {
        m_sInfo.purchase_cn = cn;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "purchase/CheckLimit";
    }
}
