
/// <summary>
/// Fetches the parties; UpdateInfo replaces the party list.
/// </summary>
public class APICharaPartyList : APIBase
{
    public APICharaPartyList() : base() { }

    public override string GetURL() {
        return "chara/PartyList";
    }
}
