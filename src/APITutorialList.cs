/*
 * Requests tutorial/List and stores the returned tutorial data in GameStateManager.Tutorial.
 */
using System.Collections;

public class APITutorialList : APIBase
{
    public APITutorialList() : base() { }

    public override string GetURL() {
        return "tutorial/List";
    }

    public override IEnumerator Receive(ResponseData data)
    {
        GameStateManager.Tutorial = data.tutorial;
        yield break;
    }
}
