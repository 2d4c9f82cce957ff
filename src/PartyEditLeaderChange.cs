/*
 * Lists the party's members on plates so the player can pick a leader. Init fills one plate per
 * member whose cn is above 0, packed in order; OnSelect calls Swap on the party with 1 and the
 * picked member's number, redraws the party window and plays sound feedback.
 */
using UnityEngine;

public class PartyEditLeaderChange : MonoBehaviour
{
    public UIGrid m_sGrid;
    public PartyEditLeaderChangeItem[] m_asPlate;

    private PartyInfo m_sParty;
    private PartyEditPartyInfo m_sPartyWindow;

    public void Init(PartyEditPartyInfo party)
    {
        m_sPartyWindow = party;
        m_sParty = party.GetPartyInfo();

        gameObject.SetActive(true);
        for (int i = 0; i < m_asPlate.Length; ++i)
        {
            m_asPlate[i].gameObject.SetActive(false);
        }

        int index = 0;
        for (int i = 0; i < m_sParty.chara.Count; ++i)
        {
            // Members with a cn of 0 or less get no plate, and unused plates stay hidden.
            if (0 < m_sParty.chara[i].cn)
            {
                m_asPlate[index].Init(m_sParty.chara[i]);
                // Named by member number, e.g. 2 becomes 002.
                m_asPlate[index].gameObject.name = m_sParty.chara[i].no.ToString("D3");
                index++;
            }
        }

        m_sGrid.repositionNow = true;

        // SE再生.
        Sound_Manager.SE.PlaySE(ESEMenuKind.eWINDOW_OPEN);
    }

    public void OnSelect(PartyEditLeaderChangeItem sel)
    {
        m_sParty.Swap(1, sel.CharaInfo.no);

        m_sPartyWindow.Init(m_sParty);

        // ボイス再生.
        if (1 < sel.CharaInfo.cn)
        {
            // The leader voice plays only when the picked cn is above 1.
            Sound_Manager.VO.PlayMenuVoice(EVoiceMenuKind.ePARTY_LEADER, sel.CharaInfo.cn);
        }

        // SE再生.
        Sound_Manager.SE.PlaySE(ESEMenuKind.eWINDOW_CLOSE);
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
    }
}
