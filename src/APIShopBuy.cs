/*
 * Sends com_cn and use_item_cn to shop/Buy. Init sets both, and GetResJson serializes them.
 */
using LitJson;

public class APIShopBuy : APIBase
{
    class Info
    {
        public int com_cn { get; set; }
        public int use_item_cn { get; set; }
    }
    Info m_sInfo = new Info();

    public APIShopBuy() : base() { }

    public void Init(int cn, int use)
    {
        m_sInfo.com_cn = cn;
        m_sInfo.use_item_cn = use;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "shop/Buy";
    }
}
