using LitJson;

/// <summary>
/// Looks a player up by friend code; the caller reads friend from the reply.
/// </summary>
public class APIFriendSearch : APIBase
{
    class Info
    {
        public string code { get; set; }
    }
    Info m_sInfo = new Info();

    public APIFriendSearch() : base() { }

    public void Init(string code)
    {
        m_sInfo.code = code;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "friend/Search";
    }
}
