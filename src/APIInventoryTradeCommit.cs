/*
 * Init sets how many materials to give up, and GetResJson sends only use_count: the request
 * carries no rate, so the amount is all the request holds.
 */
using LitJson;

/// <summary>
/// Trades materials at the current rate.
/// </summary>
public class APIInventoryTradeCommit : APIBase
{
    class Info
    {
        public int use_count { get; set; }
    }
    Info m_sInfo = new Info();

    public APIInventoryTradeCommit() : base() { }

    public void Init(int count)
    {
        m_sInfo.use_count = count;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "inventory/TradeCommit";
    }
}
