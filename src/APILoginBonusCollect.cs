/// <summary>
/// Supplies only the loginbonus/Collect URL, leaving everything else to APIBase.
/// </summary>
public class APILoginBonusCollect : APIBase
{
    public APILoginBonusCollect() : base() { }

    public override string GetURL() {
        return "loginbonus/Collect";
    }
}
