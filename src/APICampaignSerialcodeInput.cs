/*
 * Builds the request body for a serial code: Init stores the three strings, GetResJson turns them
 * into JSON keyed by the property names, and GetURL gives the path.
 */
using LitJson;

/// <summary>
/// Sends a campaign serial code; the goods arrive as presents.
/// </summary>
public class APICampaignSerialcodeInput : APIBase
{
    class Info
    {
        public string cid { get; set; }
        public string serial { get; set; }
        public string comment { get; set; }
    }
    Info m_sInfo = new Info();

    public APICampaignSerialcodeInput() : base() { }

    /// <summary>
    /// A later call replaces all three values; strings never set stay null.
    /// </summary>
    public void Init(string cid, string serial, string comment)
    {
        m_sInfo.cid = cid;
        m_sInfo.serial = serial;
        m_sInfo.comment = comment;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "campaign/SerialcodeInput";
    }
}
