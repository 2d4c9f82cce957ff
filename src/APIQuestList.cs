/*
 * Requests quest/List and stores the returned quest data in GameStateManager.Quest.
 */
using System.Collections;

public class APIQuestList : APIBase
{
    public APIQuestList() : base() { }

    public override string GetURL() {
        return "quest/List";
    }

    public override IEnumerator Receive(ResponseData data)
    {
        GameStateManager.Quest = data.quest;
        yield break;
    }
}
