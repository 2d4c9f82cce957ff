/*
 * Builds the request that sends one character's behaviour value. Init stores the pair, and
 * GetResJson serializes it as JSON keyed by the property names.
 */
using LitJson;

/// <summary>
/// Sets a character's battle behaviour (AI type).
/// </summary>
public class APICharaBehavior : APIBase
{
    class Info
    {
        public int chara_cn { get; set; }
        public int behavior { get; set; }
    }
    Info m_sInfo = new Info();

    public APICharaBehavior() : base() { }

    /// <summary>
    /// A second call replaces both values.
    /// </summary>
    public void Init(int cn, int behavior)
    {
        m_sInfo.chara_cn = cn;
        m_sInfo.behavior = behavior;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "chara/Behavior";
    }
}
