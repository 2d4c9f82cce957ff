/*
 * Sends world, region, area and location numbers to location/Stamp. Init fills Info and GetResJson
 * serializes it. Receive stores the returned location data in GameStateManager.LocStamp.
 */
using System.Collections;
using LitJson;

public class APILocationStamp : APIBase
{
    class Info
    {
        public int world_cn { get; set; }
        public int region_cn { get; set; }
        public int area_cn { get; set; }
        public int location_cn { get; set; }
    }
    Info m_sInfo = new Info();

    public APILocationStamp() : base() { }

    public void Init(int world, int region, int area, int location)
    {
        m_sInfo.world_cn = world;
        m_sInfo.region_cn = region;
        m_sInfo.area_cn = area;
        m_sInfo.location_cn = location;
    }

    public override string GetResJson() {
        return JsonMapper.ToJson(m_sInfo);
    }

    public override string GetURL() {
        return "location/Stamp";
    }

    public override IEnumerator Receive(ResponseData data)
    {
        // The stored stamp changes only when both the response and its location are present;
        // otherwise the earlier value stays.
        if (data != null && data.location != null) {
            GameStateManager.LocStamp = data.location;
        }
        yield break;
    }
}
