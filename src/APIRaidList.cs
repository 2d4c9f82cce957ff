/*
 * Requests raid/List and stores the returned raid data in GameStateManager.Raid.
 */
using System.Collections;

public class APIRaidList : APIBase
{
    public APIRaidList() : base() { }

    public override string GetURL() {
        return "raid/List";
    }

    public override IEnumerator Receive(ResponseData data)
    {
        GameStateManager.Raid = data.raid;
        yield break;
    }
}
