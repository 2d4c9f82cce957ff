using System.Collections;

/// <summary>
/// Fetches what the helpers lent by this player have brought in.
/// </summary>
public class APIAssistCollect : APIBase
{
    public APIAssistCollect() : base() { }

    public override string GetURL() {
        return "assist/Collect";
    }

    public override IEnumerator Receive(ResponseData data)
    {
        if (data.assist == null) {
            yield break;
        }
        if (GameStateManager.Assist == null) {
            GameStateManager.Assist = new AssistInfo();
        }
        GameStateManager.Assist.history = data.assist.history;
        yield break;
    }
}
