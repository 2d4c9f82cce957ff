/*
 * Shows one equipment set as six slot views and keeps its summed cost and stats. The full Init
 * loads each slot from an item ID, where -1 means empty, then totals cost and ATK and DEF for
 * PartyEditEquipSelect.Select to read. The template overload forwards a saved set's number and
 * IDs, and the list overload sets only number and title.
 */
using UnityEngine;

public class PartyEditEquipSet : MonoBehaviour
{
    public UILabel m_sTitle;
    public PartyEditEquipItemStat m_sMainWeapon;
    public PartyEditEquipItemStat m_sSubWeapon;
    public PartyEditEquipItemStat m_sHead;
    public PartyEditEquipItemStat m_sBody;
    public PartyEditEquipItemStat m_sAcc1;
    public PartyEditEquipItemStat m_sAcc2;

    private UIGrid m_sGrid;

    int m_iCost = 0;
    int m_iNo = 0;

    /// <summary>
    /// Reused by every Init; only atk and def are summed into it, while hp and level are zeroed.
    /// </summary>
    Master.LevelInfo m_sTotal = new Master.LevelInfo();

    public int No
    {
        get { return m_iNo; }
        set { m_iNo = value; }
    }

    public int Cost
    {
        get { return m_iCost; }
    }

    public Master.LevelInfo Total { get { return m_sTotal; } }

    void Awake()
    {
        m_sGrid = GetComponentInChildren<UIGrid>();
    }

    /// <summary>
    /// Leaves the slots, cost and totals from the previous fill in place.
    /// </summary>
    public void Init(int no, string title, EquipInfoList equip)
    {
        gameObject.SetActive(true);
        m_iNo = no;
        m_sTitle.text = title;
    }

    public void Init(string title, CharaEquipTemplate template)
    {
        Init(template.no, title, template.wpn_m, template.wpn_s, template.head, template.body, template.acce_1, template.acce_2);
    }

    public void Init(int no, string title, long wpn_m = -1, long wpn_s = -1, long head = -1, long body = -1, long acce1 = -1, long acce2 = -1)
    {
        gameObject.SetActive(true);

        m_iNo = no;
        m_sTitle.text = title;
        m_sMainWeapon.Init(wpn_m);
        m_sSubWeapon.Init(wpn_s);
        m_sHead.Init(head);
        m_sBody.Init(body);
        m_sAcc1.Init(acce1);
        m_sAcc2.Init(acce2);

        int cost = m_sMainWeapon.Cost;
        cost += m_sSubWeapon.Cost;
        cost += m_sHead.Cost;
        cost += m_sBody.Cost;
        cost += m_sAcc1.Cost;
        cost += m_sAcc2.Cost;

        m_iCost = cost;

        // Totals are rebuilt from zero each time, e.g. a weapon with ATK 30 and a body with DEF 12
        // give ATK 30 and DEF 12; slots without parameters add nothing.
        m_sTotal.atk = 0;
        m_sTotal.def = 0;
        m_sTotal.hp = 0;
        m_sTotal.level = 0;

        if (null != m_sMainWeapon.Param)
        {
            m_sTotal.atk += m_sMainWeapon.Param.atk;
            m_sTotal.def += m_sMainWeapon.Param.def;
        }

        if (null != m_sSubWeapon.Param)
        {
            m_sTotal.atk += m_sSubWeapon.Param.atk;
            m_sTotal.def += m_sSubWeapon.Param.def;
        }

        if (null != m_sHead.Param)
        {
            m_sTotal.atk += m_sHead.Param.atk;
            m_sTotal.def += m_sHead.Param.def;
        }

        if (null != m_sBody.Param)
        {
            m_sTotal.atk += m_sBody.Param.atk;
            m_sTotal.def += m_sBody.Param.def;
        }

        if (null != m_sAcc1.Param)
        {
            m_sTotal.atk += m_sAcc1.Param.atk;
            m_sTotal.def += m_sAcc1.Param.def;
        }

        if (null != m_sAcc2.Param)
        {
            m_sTotal.atk += m_sAcc2.Param.atk;
            m_sTotal.def += m_sAcc2.Param.def;
        }

        // Asks the grid found in Awake to lay the slot views out again.
        m_sGrid.repositionNow = true;
    }
}
