/*
 * Each instance is one equipment slot in a paged list. It wraps an EquipIcon for drawing and holds
 * an IconInfo record that links the equipment, its selection number and its highlight back to this
 * icon. SetParam binds a record and redraws from it. SetNumber and SetSelectEffect write into the
 * record as well as the view, so a record bound again later shows the same state. A long tap opens
 * a detail window, waits for it to close, reloads the equipment by ID and passes the refreshed
 * record to the change delegate.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EquipListIcon : PageIconBase 
{
    public EquipIcon m_icon;

    /// <summary>
    /// Set by SetParam and cleared by ResetParam. GetID, GetEquip, SetNumber and SetSelectEffect
    /// dereference it, so they need a bound record.
    /// </summary>
    public EquipListWindowBase<EquipListIcon>.IconInfo m_info;
    /// <summary>
    /// Called with the record after a detail window opened by OnLongTap has closed. The list window
    /// assigns it through SetChangeDelegate while laying out icons.
    /// </summary>
    public System.Action<EquipListWindowBase<EquipListIcon>.IconInfo> m_changeDelegate = null;


    //============================================================================================================
    //	
    //============================================================================================================
    public long GetID()
    {
        // あんまり筋のよくないやり方
        return m_info.m_equip.GetID();
    }

    //============================================================================================================
    //	
    //============================================================================================================
    public UserEquipItem GetEquip()
    {
        // あんまり筋のよくないやり方
        return m_info.m_equip;
    }

    //============================================================================================================
    //	
    //============================================================================================================
    public void SetEnable(bool enable)
    {
        m_icon.SetEnable(enable);
    }

    //============================================================================================================
    //	
    //============================================================================================================
    public override void ResetParam()
    {
        // With the record dropped, OnLongTap ignores taps until SetParam binds a new one. The
        // view's selection mark is cleared here too.
        m_info = null;
        m_icon.ResetSelected();
        base.ResetParam();
    }

    //============================================================================================================
    //	
    //============================================================================================================
    public virtual void SetParam(UserEquipItem equip)
    {
        // Builds a fresh record that already points at this icon, with no selection number, no
        // highlight and no stat display.
        SetParam(new EquipListWindowBase<EquipListIcon>.IconInfo(equip, this), EquipIcon.EDispStatus.eNONE, false);
    }

    //============================================================================================================
    //	
    //============================================================================================================
    public virtual void SetParam(EquipListWindowBase<EquipListIcon>.IconInfo item, EquipIcon.EDispStatus eDisp = EquipIcon.EDispStatus.eNONE, bool isDisable = false, bool isVend = false, bool evolOK = false)
    {
        m_icon.SetParam(item.m_equip, eDisp, isDisable, isVend);

        // Back-link, so the list window can reach this icon from its record.
        item.m_icon = this;
        m_info = item;

        // A record that arrives with a positive number, for example 3, draws the selected frame
        // and shows 3. Zero or less leaves the selection display untouched here.
        if (0 < m_info.m_selectNum)
        {
            // 選択済みのものはここで描画
            m_icon.SetSelected(true);
            m_icon.SetNumber(m_info.m_selectNum);
        }
        // Goes through SetSelectEffect, which also writes the same value back into the record.
        SetSelectEffect(m_info.m_selectEffect);
        m_icon.SetEvolOK(evolOK);

        // アイコンサイズ自体はサーバーデータ次第で固定じゃなくなるので有効化はいつも通る
        this.gameObject.SetActive(true);
    }

    //============================================================================================================
    //	
    //============================================================================================================
    public bool GetSelected()
    {
        return m_icon.GetSelected();
    }

    //============================================================================================================
    //	
    //============================================================================================================
    public void SetSelected(bool selected)
    {
        m_icon.SetSelected(selected);
    }

    //============================================================================================================
    //	
    //============================================================================================================
    public void SetNumber(int num)
    {
        m_info.m_selectNum = num;
        m_icon.SetNumber(num);
    }

    //============================================================================================================
    //	
    //============================================================================================================
    public void SetSelectEffect(bool enable)
    {
        m_info.m_selectEffect = enable;
        m_icon.SetSelectEffect(enable);
    }

    public void OnLongTap()
    {
        if (m_info == null)
            return;
        // The detail window is opened from the user-side id of the bound equipment.
        var win = DetailEquip.Create(m_info.m_equip.m_userData.id, false);
        StartCoroutine(CheckDestoryObject(win.gameObject));
    }

    public IEnumerator CheckDestoryObject(GameObject obj)
    {
        // Unity's overloaded null test becomes true once the window's GameObject is destroyed, so
        // this loop waits one frame at a time until the detail window closes.
        while(obj != null)
        {
            yield return 1;
        }
        // The item is looked up again by ID because the detail window may have changed its user
        // data. If no item is found, the old record stays, but the delegate is still called.
        var equip = UserEquipItem.Find(GetID());
        if (equip != null)
        {
            m_info.m_equip = equip;
            // A positive custody value shows the custody mark on the icon.
            m_icon.SetCustody((0 < m_info.m_equip.m_userData.custody));
        }
        if(m_changeDelegate != null)
            m_changeDelegate(m_info);
        yield break;
    }

    public void SetChangeDelegate(System.Action<EquipListWindowBase<EquipListIcon>.IconInfo> changeDelegate)
    {
        m_changeDelegate = changeDelegate;
    }
}
