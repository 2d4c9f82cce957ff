/*
 * Asks server/GetPath for the API and asset base paths before any session exists. The session JSON
 * carries the client version and the body carries the platform. Receive stores both returned paths
 * in GameDefine.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class APIServerPath : APIBase
{
    public APIServerPath() : base() { }

    public class SessionJSONSimple
    {
        public SessionJSONSimple() { }
        public int client_ver { get; set; }
    }

    private class PlatformInfo {
        public int platform { get; set; }
    }

    /// <summary>
    /// Returning true marks this request as one that needs no session.
    /// </summary>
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
        return "server/GetPath";
    }

    /// <summary>
    /// data.path is read without a check, so the response must include it.
    /// </summary>
    public override IEnumerator Receive(ResponseData data)
    {
        GameDefine.APIPath = data.path.api;
        GameDefine.AssetPath = data.path.asset;
        yield break;
    }
}
