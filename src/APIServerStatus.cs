/*
 * Queries server/Status without a session. The session JSON carries the client version from
 * GameDefine, and the body carries the current platform as an int.
 */
using LitJson;

public class APIServerStatus : APIBase
{
    public class SessionJSONSimple
    {
        public SessionJSONSimple() { }
        public int client_ver { get; set; }
    }

    private class PlatformInfo {
        public int platform { get; set; }
    }

    public APIServerStatus() : base() { }
    public override bool IsIgnoreSession { get { return true; } }

    public override string GetSesJson()
    {
        SessionJSONSimple SessAdd = new SessionJSONSimple();
        SessAdd.client_ver = GameDefine.siClientVersion;
        return JsonMapper.ToJson(SessAdd);
    }

    public override string GetResJson() {
        PlatformInfo res = new PlatformInfo();
        res.platform = (int)(GameStateManager.PlatformType);
        return JsonMapper.ToJson(res);
    }

    public override string GetURL() {
        return "server/Status";
    }
}
