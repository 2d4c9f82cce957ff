/*
 * Sends a birth year and month to user/BirthdayUpdate without a session. Both values are strings
 * and are passed through exactly as given.
 */
using LitJson;

public class APIUserBirthdayUpdate : APIBase
{
    class Info
    {
        public string birth_year { get; set; }
        public string birth_month { get; set; }
    }
    Info m_sInfo = new Info();

    public APIUserBirthdayUpdate() : base() { }

    public override bool IsIgnoreSession { get { return true; } }

    public void Init(string year, string month)
    {
        m_sInfo.birth_year = year;

        m_sInfo.birth_month = month;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "user/BirthdayUpdate";
    }
}
