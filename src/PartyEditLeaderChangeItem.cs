/*
 * Fills one leader-choice plate from a party member: icon, name, and the leader ability found
 * among the character's abilities. Member 1 gets the leader marker and no decide button, so only
 * other members can be picked.
 */
using UnityEngine;

public class PartyEditLeaderChangeItem : MonoBehaviour
{
    public UITexture m_sCharaIcon;
    public UILabel m_sName;
    public UILabel m_sLeaderSkillName;
    public UILabel m_sLeaderSkillDetail;
    public UIButton m_sDecideButton;

    public GameObject m_goLeader;

    private PartyCharaInfo m_sCharaInfo;

    public PartyCharaInfo CharaInfo
    {
        get
        {
            return m_sCharaInfo;
        }
    }

    public void Init(PartyCharaInfo info)
    {
        m_sCharaInfo = info;
        gameObject.SetActive(true);
        Master.CharaInfo chara = MasterData.Chara.Find(info.cn);

        AttachAssetBundleTexture.Set(m_sCharaIcon, GameStateManager.GetHomeCharaIcon(chara.cn));

        m_sName.text = chara.name;
        // The outline colour is indexed by member number minus one, e.g. member 1 uses the first
        // colour.
        m_sName.effectColor = GameDefine.sPARTY_MEMBER_COL[info.no - 1];

        Master.AbilityInfo leaderSkill = MasterData.Ability.FindLeaderAbility(chara.ability);
        m_sLeaderSkillDetail.text = string.Empty;
        // The placeholder name stays when the character has no leader ability.
        m_sLeaderSkillName.text = "未修得";

        if(leaderSkill != null)
        {
            m_sLeaderSkillDetail.text = leaderSkill.detail;
            GameStateManager.SetAbillityText(m_sLeaderSkillName, leaderSkill.name, leaderSkill.type);
        }

        m_goLeader.SetActive(info.no == 1);
        m_sDecideButton.gameObject.SetActive(info.no != 1);
    }
}
