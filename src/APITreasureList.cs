/*
 * Requests treasure/List and stores the returned treasure data in GameStateManager.Treasure.
 */
using System.Collections;

public class APITreasureList : APIBase
{
    public APITreasureList() : base() { }

    public override string GetURL() {
        return "treasure/List";
    }

    public override IEnumerator Receive(ResponseData data)
    {
        GameStateManager.Treasure = data.treasure;
        yield break;
    }
}
