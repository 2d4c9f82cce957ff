/*
 * Sends a treasure_cn to treasure/Open. Receive then replaces GameStateManager.Treasure with the
 * treasure data in the response, as the list request does.
 */
using System.Collections;
using LitJson;

public class APITreasureOpen : APIBase
{
    class Info
    {
        public int treasure_cn { get; set; }
    }
    Info m_sInfo = new Info();

    public APITreasureOpen() : base() { }
    public void Init(int cn)
    {
        m_sInfo.treasure_cn = cn;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "treasure/Open";
    }

    public override IEnumerator Receive(ResponseData data)
    {
        GameStateManager.Treasure = data.treasure;
        yield break;
    }
}
