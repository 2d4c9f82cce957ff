/*
 * Requests notice/List and, in Receive, stores the returned notice data in
 * GameStateManager.Notice.
 */
using System.Collections;

public class APINoticeList : APIBase
{
    public APINoticeList() : base() { }

    public override string GetURL() {
        return "notice/List";
    }

    public override IEnumerator Receive(ResponseData data)
    {
        GameStateManager.Notice = data.notice;
        yield break;
    }
}
