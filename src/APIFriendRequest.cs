using System.Collections.Generic;
using LitJson;

/// <summary>
/// Sends friend requests to the given users. UpdateInfo takes the new friend list in.
/// </summary>
public class APIFriendRequest : APIBase
{
    class Info
    {
        public List<int> target { get; set; } = new List<int>();
    }
    Info m_sInfo = new Info();

    public APIFriendRequest() : base() { }

    public void Init(int target)
    {
        m_sInfo.target.Add(target);
    }

    public void Init(int[] target)
    {
        m_sInfo.target.AddRange(target);
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "friend/Request";
    }
}
