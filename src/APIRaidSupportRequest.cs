/*
 * Sends a raid id and an array of target values to raid/SupportRequest. The caller's array is
 * stored by reference.
 */
using LitJson;

public class APIRaidSupportRequest : APIBase
{
    class Info
    {
        public int raid_id { get; set; }
        public int[] target { get; set; }
    }
    Info m_sInfo = new Info();

    public APIRaidSupportRequest() : base() { }

    public void Init(int id, int[] target)
    {
        m_sInfo.raid_id = id;
        m_sInfo.target = target;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "raid/SupportRequest";
    }
}
