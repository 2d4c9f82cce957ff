/*
 * Builds the request for raid/BattleFinish. It carries the raid id, damage, defeat value, party,
 * assist user, UseInfo and friend data. GetResJson serializes the Info object, and Receive
 * replaces GameStateManager.Raid with the returned raid data.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class APIRaidBattleFinish : APIBase
{
    class Info
    {
        /// <summary>
        /// assist is created so Init can set user_id directly. The empty UseInfo is replaced by
        /// Init's argument, even when that argument is null.
        /// </summary>
        public Info()
        {
            assist = new AssistUser();
            use = new UseInfo();
        }
        public class AssistUser
        {
            public int user_id { get; set; }
        }

        public int raid_id { get; set; }
        public int damage { get; set; }
        public int defeat { get; set; }
        public int party_no { get; set; }
        public UseInfo use { get; set; }
        public AssistUser assist { get; set; }
        public List<FavInfo> friendly { get; set; }
    }
    Info m_sInfo = new Info();

    public APIRaidBattleFinish() : base() { }

    public void Init(int id, int damage, int defeat, int party, int assist, FavParamList fav = null, UseInfo use = null)
    {
        m_sInfo.raid_id = id;
        m_sInfo.damage = damage;
        m_sInfo.defeat = defeat;
        m_sInfo.assist.user_id = assist;
        m_sInfo.use = use;
        m_sInfo.party_no = party;

        // friendly keeps its earlier value when fav is null.
        if (fav != null) {
            m_sInfo.friendly = fav.friendly;
        }
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "raid/BattleFinish";
    }

    public override IEnumerator Receive(ResponseData data)
    {
        GameStateManager.Raid = data.raid;
        yield break;
    }
}
