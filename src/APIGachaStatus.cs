using System.Collections;

/// <summary>
/// Fetches the gacha progress and replaces its cache, null included.
/// </summary>
public class APIGachaStatus : APIBase
{
    public APIGachaStatus() : base() { }

    public override string GetURL() {
        return "gacha/Status";
    }

    public override IEnumerator Receive(ResponseData data)
    {
        GameStateManager.GachaStatus = data.gacha;
        yield break;
    }
}
