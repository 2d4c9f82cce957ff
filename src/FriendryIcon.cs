/*
 * Fills a gauge with the friendship value as a fraction of GameDefine.FRIENDLY_MAX and shows the
 * max effect once the value reaches that maximum.
 */
using UnityEngine;

public class FriendryIcon : MonoBehaviour {

    public UISlider m_gauge;
    public GameObject m_maxEffect;

    public void SetFriendry(int friendry)
    {
        // The float cast keeps integer division from giving 0 for every value below the maximum.
        m_gauge.value = friendry / (float)GameDefine.FRIENDLY_MAX;
        if (friendry >= GameDefine.FRIENDLY_MAX)
        {
            m_maxEffect.SetActive(true);
        }
        else
        {
            m_maxEffect.SetActive(false);
        }
    }
}
