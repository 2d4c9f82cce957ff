
/// <summary>
/// Fetches the whole inventory; UpdateInfo takes it in from the reply.
/// </summary>
public class APIInventoryListAll : APIBase
{
    public APIInventoryListAll() : base() { }

    public override string GetURL() {
        return "inventory/ListAll";
    }
}
