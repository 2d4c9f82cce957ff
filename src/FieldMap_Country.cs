/*
 * Sets the country name and flag sprites on wake, finding them by child name. Both use country
 * number 1, which gives "country_01_txt" and "country_01_flag".
 */
using UnityEngine;

public class FieldMap_Country : MonoBehaviour
{
    public UISprite m_sCountryName;
    public UISprite m_sNationalFlag;

    void Awake()
    {
        m_sCountryName = Util.FindOfName(this.transform, "country_name").GetComponent<UISprite>();
        m_sNationalFlag = Util.FindOfName(this.transform, "country_flag").GetComponent<UISprite>();

        m_sCountryName.spriteName = "country_" + 1.ToString("D2") + "_txt";
        m_sNationalFlag.spriteName = "country_" + 1.ToString("D2") + "_flag";
    }
}
