/*
 * Builds the request for raid/BattleStart with the raid id, sp_count, party and assist user id.
 * Init fills Info, and GetResJson serializes it.
 */
using LitJson;

public class APIRaidBattleStart : APIBase
{
    class Info
    {
        /// <summary>
        /// assist is created here so Init can set user_id without a null check.
        /// </summary>
        public Info()
        {
            assist = new AssistUser();
        }
        public class AssistUser
        {
            public int user_id { get; set; }
        }

        public int raid_id { get; set; }
        public int sp_count { get; set; }
        public int party_no { get; set; }
        public AssistUser assist { get; set; }
    }
    Info m_sInfo = new Info();

    public APIRaidBattleStart() : base() { }
    public void Init(int id, int sp, int party, int assist)
    {
        m_sInfo.raid_id = id;
        m_sInfo.sp_count = sp;
        m_sInfo.party_no = party;
        m_sInfo.assist.user_id = assist;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "raid/BattleStart";
    }
}
