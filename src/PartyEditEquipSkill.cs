/*
 * Fills a character's skill and two flick actions into labels. The first Init resolves the
 * character and the weapon's master record, passing null when there is no weapon, and hands them
 * to the second, which clears every label before filling what it finds.
 */
using UnityEngine;

public class PartyEditEquipSkill : MonoBehaviour
{
    public UILabel m_sSkillName;
    public UILabel m_sSkillDetail;
    public UISprite m_sSkillElement;

    public UILabel m_sFrick1Name;
    public UILabel m_sFrick1Detail;
    public UILabel m_sFrick2Name;
    public UILabel m_sFrick2Detail;

    public void Init(CharaInfo chara, InventoryEquipInfo wpn)
    {
        Master.EquipInfo weapon = null;

        if(wpn != null)
        {
            weapon = MasterData.Equip.Find(wpn.cn);
        }

        Init(MasterData.Chara.Find(chara.cn), weapon);
    }

    public void Init(Master.CharaInfo ch, Master.EquipInfo wpn)
    {
        // Everything is cleared first so missing skills or flicks leave blank labels and a hidden
        // element icon.
        m_sSkillName.text = string.Empty;
        m_sSkillDetail.text = string.Empty;
        m_sSkillElement.gameObject.SetActive(false);
        m_sFrick1Name.text = string.Empty;
        m_sFrick1Detail.text = string.Empty;
        m_sFrick2Name.text = string.Empty;
        m_sFrick2Detail.text = string.Empty;

        // Each skill with a master record overwrites the labels, so the last one found is what
        // shows; the element sprite pads its cn to three digits, e.g. 2 gives nature_icon002.
        for (int i = 0; i < ch.skill.Length; ++i)
        {
            Master.SkillInfo info = MasterData.Skill.Find(ch.skill[i].cn);
            if (info != null)
            {
                m_sSkillName.text = info.name;
                m_sSkillDetail.text = info.detail;
                m_sSkillElement.gameObject.SetActive(true);
                m_sSkillElement.spriteName = "nature_icon" + info.elemental.cn.ToString("D3");
            }
        }

        // The left flick fills the first pair of labels and the up flick the second.
        if (wpn != null && wpn.flick != null)
        {
            Master.FlickData flickInfo1 = MasterData.Flick.Find(wpn.flick.left);
            Master.FlickData flickInfo2 = MasterData.Flick.Find(wpn.flick.up);
            if (flickInfo1 != null)
            {
                m_sFrick1Name.text = flickInfo1.name;
                m_sFrick1Detail.text = flickInfo1.detail;
            }

            if (flickInfo2 != null)
            {
                m_sFrick2Name.text = flickInfo2.name;
                m_sFrick2Detail.text = flickInfo2.detail;
            }
        }
    }
}
