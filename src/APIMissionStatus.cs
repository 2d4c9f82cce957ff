/// <summary>
/// Supplies only the mission/Status URL, leaving everything else to APIBase.
/// </summary>
public class APIMissionStatus : APIBase
{
    public APIMissionStatus() : base() { }

    public override string GetURL() {
        return "mission/Status";
    }
}
