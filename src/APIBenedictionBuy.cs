using LitJson;

/// <summary>
/// Buys a blessing of a grade with count of an item; UpdateInfo takes the new blessings in.
/// </summary>
public class APIBenedictionBuy : APIBase
{
    class Info
    {
        public int benediction_cn { get; set; }
        public int grade { get; set; }
        public int item_cn { get; set; }
        public int item_count { get; set; }
    }
    Info m_sInfo = new Info();

    public APIBenedictionBuy() : base() { }

    public void Init(int cn, int grade, int item, int count)
    {
        m_sInfo.benediction_cn = cn;
        m_sInfo.grade = grade;
        m_sInfo.item_cn = item;
        m_sInfo.item_count = count;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "benediction/Buy";
    }
}
