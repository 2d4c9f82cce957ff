/*
 * Requests url/List and stores the returned data in GameStateManager.URL.
 */
using System.Collections;

public class APIURLList : APIBase
{
    public APIURLList() : base() { }

    public override string GetURL() {
        return "url/List";
    }

    public override IEnumerator Receive(ResponseData data)
    {
        GameStateManager.URL = data.url;
        yield break;
    }
}
