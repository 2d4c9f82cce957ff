/*
 * Sends a limit and a list of excluded present types to present/OpenMulti. Each EPresentType is
 * cast to its int value.
 */
using System.Collections.Generic;
using LitJson;

public class APIPresentOpenMulti : APIBase
{
    class Info
    {
        public int limit { get; set; }
        public List<int> excl { get; set; }
    }
    Info m_sInfo = new Info();

    public APIPresentOpenMulti() : base() { }

    public void Init(int limit, EPresentType[] filter = null)
    {
        m_sInfo.limit = limit;
        // excl is always a new list, so a null filter sends an empty array.
        m_sInfo.excl = new List<int>();
        if (filter != null) {
            for (int i = 0; i < filter.Length; ++i) {
                m_sInfo.excl.Add((int)(filter[i]));
            }
        }
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "present/OpenMulti";
    }
}
