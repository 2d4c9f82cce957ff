using System.Collections;
using LitJson;

/// <summary>
/// Sets the map lent to friends (item cn, 0 for none); the reply brings the new status.
/// </summary>
public class APIAssistBind : APIBase
{
    class Info
    {
        public int item_cn { get; set; }
    }
    Info m_sInfo = new Info();

    public APIAssistBind() : base() { }

    public void Set(int cn)
    {
        m_sInfo.item_cn = cn;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "assist/Bind";
    }

    public override IEnumerator Receive(ResponseData data)
    {
        if (data.assist == null) {
            yield break;
        }
        if (GameStateManager.Assist == null) {
            GameStateManager.Assist = new AssistInfo();
        }
        GameStateManager.Assist.status = data.assist.status;
        yield break;
    }
}
