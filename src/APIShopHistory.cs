/// <summary>
/// Supplies only the shop/History URL, leaving everything else to APIBase.
/// </summary>
public class APIShopHistory : APIBase
{
    public APIShopHistory() : base() { }

    public override string GetURL() {
        return "shop/History";
    }
}
