/*
 * Sends a purchase commit to purchase/Commit with the purchase number, platform, receipt and
 * signature. Init fills Info, and GetResJson serializes it.
 */
using LitJson;

public class APIPurchaseCommit : APIBase
{
    class Info
    {
        public int purchase_cn { get; set; }
        public int purchase_platform { get; set; }  // 0:WaveBox, 1:iOS, 2:Android
        public string purchase_receipt { get; set; }
        public string encode_signature { get; set; }
    }
    Info m_sInfo = new Info();

    public APIPurchaseCommit() : base() { }

    /// <summary>
    /// signature defaults to an empty string, so it is sent as an empty value instead of null.
    /// </summary>
    public void Init(int cn, string receipt, string signature = "")
    {
        m_sInfo.purchase_cn = cn;
        // The platform is read when Init runs, not when the request is serialized.
        m_sInfo.purchase_platform = (int)(GameStateManager.PlatformType);
        m_sInfo.purchase_receipt = receipt;
        m_sInfo.encode_signature = signature;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "purchase/Commit";
    }
}
