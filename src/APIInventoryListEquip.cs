
/// <summary>
/// Fetches the held equipment; UpdateInfo replaces the equipment list.
/// </summary>
public class APIInventoryListEquip : APIBase
{
    public APIInventoryListEquip() : base() { }

    public override string GetURL() {
        return "inventory/ListEquip";
    }
}
