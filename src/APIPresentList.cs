/*
 * Requests one page from present/List. Init sets offset and limit, and GetResJson sends them as
 * JSON. For example, Init(20, 10) sends offset 20 and limit 10.
 */
using LitJson;

public class APIPresentList : APIBase
{
    class Info
    {
        public int offset { get; set; }
        public int limit { get; set; }
    }
    Info m_sInfo = new Info();

    public APIPresentList() : base() { }

    public void Init(int ofs, int limit)
    {
        m_sInfo.offset = ofs;
        m_sInfo.limit = limit;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "present/List";
    }
}
