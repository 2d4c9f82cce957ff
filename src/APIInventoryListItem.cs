
/// <summary>
/// Fetches the held items; UpdateInfo replaces the item list.
/// </summary>
public class APIInventoryListItem : APIBase
{
    public APIInventoryListItem() : base() { }

    public override string GetURL() {
        return "inventory/ListItem";
    }
}
