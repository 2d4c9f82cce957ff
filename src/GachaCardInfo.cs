/*
 * Fills a card that describes one equipment item: its name, the headline stat at the maximum level
 * its rarity allows, its first ability, its left and up flick moves, and its rarity stars and
 * label. The ability and flick sections are filled only when their name labels are assigned, so
 * the same component serves layouts without them.
 */
using UnityEngine;

/// <summary>
/// ガチャカードの情報を表示するクラス
/// </summary>
public class GachaCardInfo : MonoBehaviour
{
	/// <summary> カード名のテキスト </summary>
	public UILabel m_sName;
    /// <summary> パラメータ項目のテキスト </summary>
    public UILabel m_sParam;
    /// <summary> パラメータ値のテキスト </summary>
    public UILabel m_sParamValue;

    /// <summary> 能力名のテキスト </summary>
    public UILabel m_sAbilityName;
    /// <summary> 能力詳細のテキスト </summary>
    public UILabel m_sAbilityDetail;

    public GameObject m_goFlickDialog;
    /// <summary> フリック能力名のテキスト </summary>
    public UILabel m_sFlickLeftName;
    /// <summary> フリック能力詳細のテキスト </summary>
    public UILabel m_sFlickLeftDetail;
    /// <summary> フリック能力名のテキスト </summary>
    public UILabel m_sFlickUpName;
    /// <summary> フリック能力詳細のテキスト </summary>
    public UILabel m_sFlickUpDetail;

    /// <summary> レアリティ星マーク </summary>
    public GameObject[] m_agoRarityStar;
	/// <summary> レアリティのテキスト </summary>
	public UISprite m_sRarity;

	/// <summary>
	/// 装備情報で初期化する
	/// </summary>
	/// <param name="info"></param>
	public void Init( Master.EquipInfo info )
	{
		m_sName.text = info.name;

	    Master.RarityInfo rarity  = MasterData.Rarity.Find(info.rarity_cn);

	    int level_cap_max = rarity.equip.level_cap_max;

        Master.EquipType type = MasterData.Equip.FindType(info.type);

        EEquipCategory kind = (EEquipCategory)type.category;

        // Stats are read at the rarity's level cap, so the card shows maximum values.
        Master.LevelInfo levelInfo = MasterData.Equip.GetLevelInfo(info, level_cap_max);

        switch (kind)
        {
            case EEquipCategory.eWEAPON:
                m_sParam.text = "◆最大ATK :";
                m_sParamValue.text = levelInfo.atk.ToString();
                break;

            case EEquipCategory.eSHIELD:
            case EEquipCategory.eHEAD:
            case EEquipCategory.eBODY:
                m_sParam.text = "◆最大DEF :";
                m_sParamValue.text = levelInfo.def.ToString();
                break;

            case EEquipCategory.eACCESSORY:
                // Accessories show whichever of ATK and DEF is larger, and ATK on a tie; e.g. ATK
                // 30 and DEF 45 shows DEF 45.
                if (levelInfo.atk < levelInfo.def)
                {
                    m_sParam.text = "◆最大DEF :";
                    m_sParamValue.text = levelInfo.def.ToString();
                }
                else
                {
                    m_sParam.text = "◆最大ATK :";
                    m_sParamValue.text = levelInfo.atk.ToString();
                }
                break;


            default:
                // Categories with no headline stat hide both labels.
                m_sParam.gameObject.SetActive(false);
                m_sParamValue.gameObject.SetActive(false);
                break;

        }

        if (null != m_sAbilityName)
        {
            m_sAbilityName.text = "なし";
            m_sAbilityDetail.text = string.Empty;
            // Without abilities, the name keeps its none text and the detail stays empty.
            if (info.ability != null && 1 <= info.ability.GetLength(0))
            {
                //装備に付いている能力は先頭の１つだけ
                Master.AbilityInfo abilityInfo = MasterData.Ability.Find(info.ability[0].cn);
                GameStateManager.SetAbillityText(m_sAbilityName, abilityInfo.name, 0);
                m_sAbilityDetail.text = abilityInfo.detail;
            }
        }

	    if (null != m_sFlickLeftName)
        {
            m_sFlickLeftName.text = "なし";
            m_sFlickLeftDetail.text = string.Empty;
            m_sFlickUpName.text = "なし";
            m_sFlickUpDetail.text = string.Empty;
            // A missing flick block hides the dialog, and a direction whose move is not found
            // keeps the none text.
            if (info.flick != null)
            {
                Master.FlickData leftFlick = MasterData.Flick.Find(info.flick.left);
                Master.FlickData upFlick = MasterData.Flick.Find(info.flick.up);
                if (leftFlick != null) {
                    m_sFlickLeftName.text = leftFlick.name;
                    m_sFlickLeftDetail.text = leftFlick.detail;
                }
                if (upFlick != null) {
                    m_sFlickUpName.text = upFlick.name;
                    m_sFlickUpDetail.text = upFlick.detail;
                }
                m_goFlickDialog.SetActive(true);
            }
            else
            {
                m_goFlickDialog.SetActive(false);
            }
        }

        int star_num = GameStateManager.GetRarityStarNum( info.rarity_cn );
        // All stars are switched off first and then the first star_num are switched on, so
        // star_num may not exceed the array length.
        for( int i = 0; i < m_agoRarityStar.Length; i++ )
        {
        	m_agoRarityStar[i].SetActive( false );
		}
		for( int i = 0; i < star_num; i++ )
		{
			m_agoRarityStar[i].SetActive( true );
		}

		// The count is padded to two digits, e.g. 3 stars selects rare_txt_03.
		m_sRarity.spriteName = "rare_txt_" + star_num.ToString("D2");

	}
}
