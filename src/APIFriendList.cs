
/// <summary>
/// Fetches friends and requests; UpdateInfo replaces the friend cache.
/// </summary>
public class APIFriendList : APIBase
{
    public APIFriendList() : base() { }

    public override string GetURL() {
        return "friend/List";
    }
}
