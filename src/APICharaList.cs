
/// <summary>
/// Fetches the owned characters; UpdateInfo replaces the character list.
/// </summary>
public class APICharaList : APIBase
{
    public APICharaList() : base() { }

    public override string GetURL() {
        return "chara/List";
    }
}
