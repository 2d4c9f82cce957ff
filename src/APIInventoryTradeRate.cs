
/// <summary>
/// Asks the material trade rate; the caller reads it from the reply.
/// </summary>
public class APIInventoryTradeRate : APIBase
{
    public APIInventoryTradeRate() : base() { }

    public override string GetURL() {
        return "inventory/TradeRate";
    }
}
