using System.Collections.Generic;
using LitJson;

/// <summary>
/// Refuses the friend requests of (or removes) the given users. UpdateInfo takes the new friend list in.
/// </summary>
public class APIFriendRefuse : APIBase
{
    class Info
    {
        public List<int> target { get; set; } = new List<int>();
    }
    Info m_sInfo = new Info();

    public APIFriendRefuse() : base() { }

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
        return "friend/Refuse";
    }
}
