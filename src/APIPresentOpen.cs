/*
 * Sends a single present_id to present/Open. The id is a long, and Init must set it before
 * GetResJson serializes it.
 */
using LitJson;

public class APIPresentOpen : APIBase
{
    class Info
    {
        public long present_id { get; set; }
    }
    Info m_sInfo = new Info();

    public APIPresentOpen() : base() { }

    public void Init(long id)
    {
        m_sInfo.present_id = id;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "present/Open";
    }
}
