/// <summary>
/// Supplies only the loginbonus/Status URL, leaving everything else to APIBase.
/// </summary>
public class APILoginBonusStatus : APIBase
{
    public APILoginBonusStatus() : base() { }

    public override string GetURL() {
        return "loginbonus/Status";
    }
}
