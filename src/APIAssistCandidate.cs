using System.Collections;

/// <summary>
/// Fetches the helper candidates with their rewards and history.
/// </summary>
public class APIAssistCandidate : APIBase
{
    public APIAssistCandidate() : base() { }

    public override string GetURL() {
        return "assist/Candidate";
    }

    public override IEnumerator Receive(ResponseData data)
    {
        if (data.assist == null) {
            yield break;
        }
        if (GameStateManager.Assist == null) {
            GameStateManager.Assist = new AssistInfo();
        }
        // The status part comes from assist/Status and is kept.
        GameStateManager.Assist.candidate = data.assist.candidate;
        GameStateManager.Assist.reward = data.assist.reward;
        GameStateManager.Assist.history = data.assist.history;
        yield break;
    }
}
