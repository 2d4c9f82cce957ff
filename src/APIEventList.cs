using System.Collections;

/// <summary>
/// Fetches the running events and replaces the event cache, null included.
/// </summary>
public class APIEventList : APIBase
{
    public APIEventList() : base() { }

    public override string GetURL() {
        return "event/List";
    }

    public override IEnumerator Receive(ResponseData data)
    {
        GameStateManager.EventData = data.actv;
        yield break;
    }
}
