/*
 * Requests tips/List without a session and stores the returned tips in GameStateManager.Tips.
 */
using System.Collections;

public class APITipsList : APIBase
{
    public APITipsList() : base() { }

    public override bool IsIgnoreSession { get { return true; } }

    /// <summary>
    /// Returns an empty string as the session part of the request.
    /// </summary>
    public override string GetSesJson() {
        return "";
    }

    public override string GetURL() {
        return "tips/List";
    }


    public override IEnumerator Receive( ResponseData data )
    {
        GameStateManager.Tips = data.tips;
        yield break;
    }
}
