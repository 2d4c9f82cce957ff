using System.Collections;

/// <summary>
/// Fetches the helper status (the map lent to friends); the candidates are kept.
/// </summary>
public class APIAssistStatus : APIBase
{
    public APIAssistStatus() : base() { }

    public override string GetURL() {
        return "assist/Status";
    }

    public override IEnumerator Receive(ResponseData data)
    {
        if (data.assist == null) {
            yield break;
        }
        if (GameStateManager.Assist == null) {
            GameStateManager.Assist = new AssistInfo();
        }
        GameStateManager.Assist.status = data.assist.status;
        yield break;
    }
}
