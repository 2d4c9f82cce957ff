/*
 * Shows which member stands in each formation cell and passes edits back into the party. Set
 * builds m_aiPositionInfo, mapping cell index to member number with -1 for empty, from the party's
 * positions. OnEdit opens the edit window with Modify as its callback, which redraws the cells and
 * writes the new positions into the party's members.
 */
using UnityEngine;

public class PartyEditFormation : MonoBehaviour
{
    public PartyEditPositionWindow m_sEditWindow;
    public UISprite[] m_asGridList;

    public int[] m_aiPositionInfo;

    PartyInfo m_sPartyInfo;

    public void Set(PartyInfo info)
    {
        m_sPartyInfo = info;
        m_aiPositionInfo = new int[m_asGridList.Length];

        for (int i = 0; i < m_asGridList.Length; ++i)
        {
            m_asGridList[i].gameObject.SetActive(false);
            m_aiPositionInfo[i] = -1;
        }

        for (int i = 0; i < info.chara.Count; ++i)
        {
            int pos = info.chara[i].position;

            // A negative position means the member is not placed.
            if (pos < 0) continue;

            m_asGridList[pos].gameObject.SetActive(true);
            // Member 3, for example, shows chara_num_03.
            m_asGridList[pos].spriteName = "chara_num_" + info.chara[i].no.ToString("D2");
            m_aiPositionInfo[pos] = info.chara[i].no;
        }
    }

    public void Modify(int[] posList)
    {
        // The array passed in is kept as it is, not copied.
        m_aiPositionInfo = posList;
        for (int i = 0, n = m_asGridList.Length; i < n; ++i)
        {
            m_asGridList[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < posList.Length; ++i)
        {
            if (0 <= posList[i])
            {
                m_asGridList[i].spriteName = "chara_num_" + posList[i].ToString("D2");
                m_asGridList[i].gameObject.SetActive(true);
            }
        }

        // A member whose number sits at cell i gets position i; a member absent from the list
        // keeps its old position.
        for (int p = 0; p < m_sPartyInfo.chara.Count; ++p)
        {
            for (int i = 0; i < posList.Length; ++i)
            {
                if (m_sPartyInfo.chara[p].no == posList[i])
                {
                    m_sPartyInfo.chara[p].position = i;
                }
            }
        }
    }

    public void OnEdit()
    {
        m_sEditWindow.Set(m_sPartyInfo, Modify);
    }
}
