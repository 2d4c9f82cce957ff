/*
 * Sends a raid_id to raid/RewardCheck and stores the returned raid data in GameStateManager.Raid.
 * Only raid_id goes into the request body.
 */
using System.Collections;
using LitJson;

public class APIRaidRewardCheck : APIBase
{
    class Info
    {
        public int raid_id { get; set; }
    }
    Info m_sInfo = new Info();

    public APIRaidRewardCheck() : base() { }

    public void Init(int id, FavParamList fav = null)
    {
        m_sInfo.raid_id = id;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "raid/RewardCheck";
    }

    public override IEnumerator Receive(ResponseData data)
    {
        GameStateManager.Raid = data.raid;
        yield break;
    }
}
