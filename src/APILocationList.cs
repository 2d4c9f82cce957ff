/*
 * Requests location/List and, in Receive, stores the returned location data in
 * GameStateManager.LocStamp.
 */
using System.Collections;

public class APILocationList : APIBase
{
    public APILocationList() : base() { }

    public override string GetURL() {
        return "location/List";
    }

    public override IEnumerator Receive(ResponseData data)
    {
        GameStateManager.LocStamp = data.location;
        yield break;
    }
}
