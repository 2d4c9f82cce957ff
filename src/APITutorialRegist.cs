/*
 * Sends a tutorial cn to tutorial/Regist and stores the returned tutorial data in
 * GameStateManager.Tutorial. Set takes the place of the Init used by the other requests and must
 * run before GetResJson.
 */
using LitJson;
using System.Collections;

public class APITutorialRegist : APIBase
{
    public class Info
    {
        public Info()
        {
        }
        public int cn { get; set; }
    }
    Info m_sInfo = new Info();

    public APITutorialRegist() : base() { }
    public void Set( int cn )
    {
        m_sInfo.cn = cn;
    }
    public override string GetResJson()
    {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL()
    {
        return "tutorial/Regist";
    }

    public override IEnumerator Receive(ResponseData data)
    {
        GameStateManager.Tutorial = data.tutorial;
        yield break;
    }
}
