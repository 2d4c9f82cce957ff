/*
 * Drives the equipment-set picker for one party member: a centred scroll of set panels, a stat
 * readout for whichever panel is centred, and decide and cancel handling. Init, InitLoad and
 * InitSave each call Reset, then InitBase to load the character and party cost, fill panels into
 * the grid and play the in animations. The centring callback registered in Start calls Select as
 * the user scrolls. Select reads the panel's totals and equipment to update labels, element tables
 * and the 3D model. Decide or Cancel plays the out animations and, once m_sInOut finishes, invokes
 * the callback stored by the Init variant.
 */
using System.Collections.Generic;
using UnityEngine;

public class PartyEditEquipSelect : MonoBehaviour
{
    public MenuCharaModel m_sModel;
    public UISprite m_sDecideBtn;

    public UISprite m_sTitleName;

    public UILabel m_sName;
    public UILabel m_sLV;
    public UILabel m_sHP;
    public UILabel m_sATK;
    public UILabel m_sDEF;
    public UILabel m_sCost;
    public UISprite m_sWeaponIcon;

    public ElementIcon m_sElement;

    public UILabel m_sPartyCost;

    public PartyEditEquipSkill m_sSkillInfo;
    public PartyEditEquipAbility m_sAbilityInfo;

    public PartyEditEquipElementTable m_sAtkElement;
    public PartyEditEquipElementTable m_sDefElement;

    public PageGrid m_sPage;

    public AnimationController m_sInOut;
    public AnimationController m_sModelInOut;

    public UIGrid m_sGrid;
    public UIScrollView m_sView;
    public UICenterOnChild m_sCenter;

    public UIToggle m_sFirstToggle;

    public ArmorClassIconSet m_armorClass;

    /// <summary>
    /// Pool of set panels shared by every mode; Reset parks them all under this object, and each
    /// mode moves only the ones it uses into m_sGrid.
    /// </summary>
    public PartyEditEquipSet[] m_asPanelList;

    /// <summary>
    /// Panels filled in the current mode, in grid order; the centring callback uses a panel's index
    /// here to move the page indicator.
    /// </summary>
    List<PartyEditEquipSet> m_vEquipSetList = new List<PartyEditEquipSet>();

    private int m_iPartyCost;
    private int m_iCharaID;

    private CharaInfo m_sCharaInfo;
    private Master.LevelInfo m_sCharaLevel;

    /// <summary>
    /// Panel last passed to Select; Decide reads its equipment and number.
    /// </summary>
    private PartyEditEquipSet m_sSelect;
    private PartyInfo m_sParty;

    /// <summary>
    /// Panel last reported by the centring callback, so repeated notifications for the same panel
    /// are ignored.
    /// </summary>
    private PartyEditEquipSet m_sCenterObject;

    /// <summary>
    /// True from Reset until Decide or Cancel; while false, centring changes select nothing.
    /// </summary>
    private bool m_bBlingin = false;

    /// <summary>
    /// Party window given to Init and refreshed on Decide or Cancel; InitLoad and InitSave do not
    /// assign it.
    /// </summary>
    private PartyEditPartyInfo m_sSelectParty;

    private EMode m_eMode;

    private System.Action<int> m_sDecideEvent;
    private System.Action m_sCancelEvent;

    /// <summary>
    /// Snaps the window to its hidden state, then hooks centring so that bringing a different panel
    /// to the centre moves the page indicator and selects that panel.
    /// </summary>
    void Start()
    {
        m_sInOut.PlayOutAnimation();
        m_sInOut.SetOutAnimEnd();
        m_sCenter.onCenter = delegate(GameObject centeredObject)
        {
            if (!m_bBlingin) return;

            GameObject obj = centeredObject;
            if (null != obj)
            {
                PartyEditEquipSet comp = obj.GetComponent<PartyEditEquipSet>();
                if (m_sCenterObject != comp)
                {
                    m_sCenterObject = comp;
                    m_sPage.Change(m_vEquipSetList.IndexOf(comp));
                    Select(comp);
                }
            }
        };
    }

    void Update()
    {

    }

    /// <summary>
    /// Prepares a new fill: shows the window, enables centring selection, empties the list and
    /// moves every panel back under this object hidden, so panels from an earlier mode drop out of
    /// the grid.
    /// </summary>
    void Reset()
    {
        gameObject.SetActive(true);
        m_bBlingin = true;
        m_vEquipSetList.Clear();
        for (int i = 0; i < m_asPanelList.Length; ++i)
        {
            m_asPanelList[i].transform.parent = transform;
            m_asPanelList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Stores the unit and party, loads the character's master record and level row, and shows
    /// name, level and HP. Party cost is the sum of GetCost over every member's equipment, e.g.
    /// members at 20, 25 and 18 against a rank capacity of 60 show 63/60 in red. Select later
    /// writes the character's capacity into the same label.
    /// </summary>
    void InitBase(int unitID, PartyInfo party)
    {
        m_sParty = party;
        m_iCharaID = unitID;

        CharaInfo info = GameStateManager.CharaList.Find(m_iCharaID);
        Master.CharaInfo chara = MasterData.Chara.Find(info.cn);
        Master.LevelInfo level = chara.GetLevelInfo(info.level);

        m_sCharaLevel = level;
        m_sCharaInfo = info;

        m_sName.text = chara.name;

        m_sLV.text = info.level.ToString();
        m_sHP.text = level.hp.ToString();

        m_iPartyCost = 0;
        for (int i = 0; i < m_sParty.chara.Count; ++i)
        {
            m_iPartyCost += GameStateManager.GetCost(m_sParty.chara[i].equip);
        }

        m_sPartyCost.text = m_iPartyCost + "/" + GameStateManager.Common.Rank.equip_capa;

        if (GameStateManager.Common.Rank.equip_capa < m_iPartyCost)
        {
            m_sPartyCost.color = Color.red;
        }
        else
        {
            m_sPartyCost.color = Color.white;
        }

        m_armorClass.Init(chara);
    }

    /// <summary>
    /// Starts from the master list of inventory items this character can equip, then drops items
    /// worn by the other party members, so a set never offers gear already on someone else.
    /// </summary>
    List<InventoryEquipInfo> GetEquipEnableList()
    {
        // 選択中のキャラの装備可能なもののリストを取得する
        Master.CharaInfo chara = MasterData.Chara.Find(m_sCharaInfo.cn);
        List<InventoryEquipInfo> list = MasterData.Equip.GetEnableEquipList(chara, GameStateManager.Inventory.equip);

        List<long> party_equip = new List<long>();
        for (int i = 0; i < m_sParty.chara.Count; ++i)
        {
            // Members whose cn equals the unit ID are skipped, so this character's own gear stays
            // available.
            if (m_sParty.chara[i].cn == m_iCharaID) continue;

            if (!party_equip.Contains(m_sParty.chara[i].equip.wpn_m)) { party_equip.Add(m_sParty.chara[i].equip.wpn_m); }
            if (!party_equip.Contains(m_sParty.chara[i].equip.wpn_s)) { party_equip.Add(m_sParty.chara[i].equip.wpn_s); }
            if (!party_equip.Contains(m_sParty.chara[i].equip.head)) { party_equip.Add(m_sParty.chara[i].equip.head); }
            if (!party_equip.Contains(m_sParty.chara[i].equip.body)) { party_equip.Add(m_sParty.chara[i].equip.body); }
            if (!party_equip.Contains(m_sParty.chara[i].equip.acce_1)) { party_equip.Add(m_sParty.chara[i].equip.acce_1); }
            if (!party_equip.Contains(m_sParty.chara[i].equip.acce_2)) { party_equip.Add(m_sParty.chara[i].equip.acce_2); }
        }

        // Each collected ID removes at most one entry, the first match found.
        for (int i = 0; i < party_equip.Count; ++i)
        {
            for (int n = 0; n < list.Count; ++n)
            {
                if (list[n].id == party_equip[i])
                {
                    list.RemoveAt(n);
                    break;
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Fills five panels, indices 3 to 7, with the character's saved sets numbered 1 to 5: slot e
    /// looks up the set numbered e+1, and an unsaved slot gets an empty panel numbered 0. The first
    /// slot is selected, and the decide callback later receives the chosen panel's number.
    /// </summary>
    public void InitLoad(int unitID, int partyID, System.Action<int> del = null, System.Action cancel = null)
    {
        if (null != m_sFirstToggle)
        {
            m_sFirstToggle.value = true;
        }

        m_sDecideEvent = del;
        m_sCancelEvent = cancel;
        m_eMode = EMode.eLOAD;
        // The decide button sprite and title mark load mode; InitSave sets its own pair.
        m_sDecideBtn.GetComponent<UIButton>().normalSprite = "btn_decision_s01";
        m_sTitleName.spriteName = "title_txt_13_myset00";

        Reset();

        InitBase(unitID, GameStateManager.Party.Find(partyID));

        Master.CharaInfo chara = MasterData.Chara.Find(m_sCharaInfo.cn);
        List<InventoryEquipInfo> list = GetEquipEnableList();

        int i = 0;

        for(int e = 0; e < 5; ++e)
        {
            // Panels 0 to 2 stay hidden in this mode, leaving the grid to the five set slots.
            m_asPanelList[i + 3].transform.parent = m_sGrid.transform;
            m_asPanelList[i + 3].gameObject.SetActive(true);

            // 保存済みのマイセットを取得
            CharaEquipTemplate equip = m_sCharaInfo.equip_myset.Find(x => x.no == e + 1);

            if (null != equip)
            {
                m_asPanelList[i + 3].Init(equip.no, "セット", equip.wpn_m, equip.wpn_s, equip.head, equip.body, equip.acce_1, equip.acce_2);
                m_vEquipSetList.Add(m_asPanelList[i + 3]);
            }
            else
            {
                EmptyEquip(i + 3, "セット");
            }

            // Names sort the grid in slot order, e.g. slot e=0 becomes myset_000.
            m_asPanelList[i + 3].name = "myset_" + e.ToString("D3");

            i++;
        }

        m_sModelInOut.PlayInAnimation();
        m_sInOut.PlayInAnimation();
        // Resetting both the scroll position and the clip offset brings the first panel back into
        // view before the grid is laid out.
        m_sView.ResetPosition();
        m_sView.panel.clipOffset = Vector3.zero;
        m_sGrid.Reposition();


        // Clearing the last centred panel makes the next centring notification count as a change.
        m_sCenterObject = null;
        m_sPage.Init(5);
        Select(m_asPanelList[3]);
        // Cleared again after half a second, once the scroll has settled on its initial panel.
        this.Invoke("DispReset", 0.5f);
    }

    /// <summary>
    /// Same layout as InitLoad but in save mode with its own sprites; an empty slot is given number
    /// e+1, so Decide stores the new set into that slot.
    /// </summary>
    public void InitSave(int unitID, int partyID, System.Action<int> del = null, System.Action cancel = null)
    {
        if (null != m_sFirstToggle)
        {
            m_sFirstToggle.value = true;
        }

        m_sDecideEvent = del;
        m_sCancelEvent = cancel;
        m_eMode = EMode.eSAVE;
        m_sDecideBtn.GetComponent<UIButton>().normalSprite = "btn_decision_s02";
        m_sTitleName.spriteName = "title_txt_13_myset01";

        Reset();

        InitBase(unitID, GameStateManager.Party.Find(partyID));

        Master.CharaInfo chara = MasterData.Chara.Find(m_sCharaInfo.cn);
        List<InventoryEquipInfo> list = GetEquipEnableList();

        int i = 0;

        for (int e = 0; e < 5; ++e)
        {
            m_asPanelList[i + 3].transform.parent = m_sGrid.transform;
            m_asPanelList[i + 3].gameObject.SetActive(true);

            // 保存済みのマイセットを取得
            CharaEquipTemplate equip = m_sCharaInfo.equip_myset.Find(x => x.no == e + 1);

            if (null != equip)
            {
                m_asPanelList[i + 3].Init(equip.no, "セット", equip.wpn_m, equip.wpn_s, equip.head, equip.body, equip.acce_1, equip.acce_2);
                m_vEquipSetList.Add(m_asPanelList[i + 3]);
            }
            else
            {
                EmptyEquip(i + 3, "セット");
                // Overrides the 0 set by EmptyEquip, e.g. the third slot, e=2, gets number 3.
                m_asPanelList[i + 3].No = e + 1;
            }

            m_asPanelList[i + 3].name = "myset_" + e.ToString("D3");

            i++;
        }

        m_sModelInOut.PlayInAnimation();
        m_sInOut.PlayInAnimation();
        m_sView.ResetPosition();
        m_sView.panel.clipOffset = Vector3.zero;
        m_sGrid.Reposition();


        m_sCenterObject = null;
        m_sPage.Init(5);
        Select(m_asPanelList[3]);
        this.Invoke("DispReset", 0.5f);
    }

    /// <summary>
    /// Select mode for party editing, with no callbacks. Panels are laid out as 0 the empty set, 1
    /// the best set, 2 the cost-balanced set, then one per saved set in list order, titled by its
    /// position, so two saved sets give five pages.
    /// </summary>
    public void Init(int unitID, PartyEditPartyInfo party)
    {
        m_sDecideEvent = null;
        m_sCancelEvent = null;
        m_eMode = EMode.eSELECT;
        m_sDecideBtn.spriteName = "btn_decision_s00";
        m_sTitleName.spriteName = "title_txt_13_myset00";

        Reset();

        m_sSelectParty = party;
        InitBase(unitID, party.GetPartyInfo());

        Master.CharaInfo chara = MasterData.Chara.Find(m_sCharaInfo.cn);
        List<InventoryEquipInfo> list = GetEquipEnableList();

        int i = 0;
        // EmptyEquip also selects panel 0, which becomes the initial readout.
        i = EmptyEquip(i);
        // BestEquip gets a copy because it removes its first accessory from the list; BalanceEquip
        // receives the untouched list and does its own removal.
        i = BestEquip(i, new List<InventoryEquipInfo>(list), chara);
        i = BalanceEquip(i, list, chara);

        for (int e = 0; e < m_sCharaInfo.equip_myset.Count; ++e)
        {
            m_asPanelList[i].transform.parent = m_sGrid.transform;
            m_asPanelList[i].gameObject.SetActive(true);

            CharaEquipTemplate template = m_sCharaInfo.equip_myset[e];
            m_asPanelList[i].Init("マイセット" + (e + 1), template);
            m_vEquipSetList.Add(m_asPanelList[i]);
            i++;
        }


        m_sModelInOut.PlayInAnimation();
        m_sInOut.PlayInAnimation();
        m_sView.ResetPosition();
        m_sGrid.Reposition();


        m_sCenterObject = null;
        // The page count is the number of panels filled, which equals the running index.
        m_sPage.Init(i);
        this.Invoke("DispReset", 0.5f);
    }

    /// <summary>
    /// Forgets the centred panel so the next centring notification selects even the same panel
    /// again.
    /// </summary>
    void DispReset()
    {
        m_sCenterObject = null;
    }

    /// <summary>
    /// Shows the panel's stats on top of the character's level row, e.g. a level ATK of 120 and a
    /// set total of 35 show 155. Weapon icon, element, armor class, skill and ability text, element
    /// tables and the model all follow the main weapon, or the character's default main weapon when
    /// that slot is empty.
    /// </summary>
    public void Select(PartyEditEquipSet equip)
    {
        m_sSelect = equip;
        m_sATK.text = (m_sCharaLevel.atk + equip.Total.atk).ToString();
        m_sDEF.text = (m_sCharaLevel.def + equip.Total.def).ToString();
        // Only the set cost and a slash go here; the capacity is written to m_sPartyCost below.
        m_sCost.text = equip.Cost + "/";

        int wpn = 0;
        if (equip.m_sMainWeapon.Equip != null)
        {
            wpn = equip.m_sMainWeapon.Equip.cn;
            m_sWeaponIcon.spriteName = GameStateManager.GetWeaponSpriteName(equip.m_sMainWeapon.Equip.cn);
        }
        else
        {
            wpn = GameStateManager.GetDefaultEquipCn(m_iCharaID, EEquipmentPart.eMAIN_WEAPON);
            m_sWeaponIcon.spriteName = GameStateManager.GetWeaponSpriteName(wpn);
        }

        // With no master record for the weapon, the armor class display keeps its previous state
        // and the element shows none.
        Master.EquipInfo equips = MasterData.Equip.Find(wpn);
        if (equips != null)
        {
            m_armorClass.CheckEquipType(equips.type);
        }

        if(equips != null)
        {
            m_sElement.Init(equips.affe);
        }
        else
        {
            m_sElement.InitNone();
        }

        Master.CharaInfo chara = MasterData.Chara.Find(m_sCharaInfo.cn);

        // The extend bonus counts only while extend_expire is set and CheckCloseDate reports it
        // not closed; otherwise it is 0.
        int extend = ((m_sCharaInfo.extend_expire != null) && (!GameStateManager.CheckCloseDate(m_sCharaInfo.extend_expire))) ? m_sCharaInfo.extend : 0;
        // Example: a level capacity of 30 with an active extend of 5 gives 35, so a set costing 40
        // shows its cost in red.
        int capacity = m_sCharaLevel.equip_capacity + extend;
        m_sPartyCost.text = capacity.ToString();

        if (capacity < equip.Cost)
        {
            m_sCost.color = Color.red;
        }
        else
        {
            m_sCost.color = Color.white;
        }

        // Tweens on the capacity label run only while a bonus is active, marking the raised
        // capacity.
        UITweener[] tweener = m_sPartyCost.GetComponents<UITweener>();
        foreach (UITweener comp in tweener)
        {
            comp.enabled = (extend > 0);
        }

        m_sSkillInfo.Init(m_sCharaInfo, equip.m_sMainWeapon.Equip);
        m_sAbilityInfo.Init(m_sCharaInfo, equip);

        m_sAtkElement.InitAttack(m_iCharaID, equip.m_sMainWeapon.Equip);
        m_sDefElement.InitDef(m_iCharaID, equip);

        // モデル化
        int[] wpnArr = new int[]
        {
            GameStateManager.GetEquipModelId(equip.m_sMainWeapon.Equip),
            GameStateManager.GetEquipModelId(equip.m_sSubWeapon.Equip),
            GameStateManager.GetEquipModelId(equip.m_sHead.Equip),
            GameStateManager.GetEquipModelId(equip.m_sBody.Equip)
        };
        // The model receives main, sub, head and body model IDs but no accessories; its weapon
        // type comes from the resolved weapon cn, which may be the default one.
        m_sModel.SetWeapon(GameStateManager.GetMainWeaponEquipTypeByCn(m_sCharaInfo.cn, wpn));
        m_sModel.CreateCharaModel(wpnArr);
    }

    /// <summary>
    /// Only save mode changes data: the selected panel becomes a template whose empty slots are 0,
    /// replacing the saved set with the same number or being appended. Every mode then refreshes
    /// the party window if one was given, hides the window, stops centring selection and, after the
    /// out animation ends, passes the selected panel's number to the decide callback.
    /// </summary>
    public void Decide()
    {
        switch (m_eMode)
        {
            case EMode.eSAVE:
                {
                    // 保存していく処理
                    //マイセットの保存処理
                    CharaEquipTemplate comp = new CharaEquipTemplate();
                    comp.wpn_m = (m_sSelect.m_sMainWeapon.Equip == null) ? 0 : (int)m_sSelect.m_sMainWeapon.Equip.id;
                    comp.wpn_s = (m_sSelect.m_sSubWeapon.Equip == null) ? 0 : (int)m_sSelect.m_sSubWeapon.Equip.id;
                    comp.head = (m_sSelect.m_sHead.Equip == null) ? 0 : (int)m_sSelect.m_sHead.Equip.id;
                    comp.body = (m_sSelect.m_sBody.Equip == null) ? 0 : (int)m_sSelect.m_sBody.Equip.id;
                    comp.acce_1 = (m_sSelect.m_sAcc1.Equip == null) ? 0 : (int)m_sSelect.m_sAcc1.Equip.id;
                    comp.acce_2 = (m_sSelect.m_sAcc2.Equip == null) ? 0 : (int)m_sSelect.m_sAcc2.Equip.id;
                    // The number decides which saved slot is overwritten; in save mode it is 1 to
                    // 5.
                    comp.no = m_sSelect.No;


                    bool change = false;

                    for (int i = 0; i < m_sCharaInfo.equip_myset.Count; i++)
                    {
                        if(m_sCharaInfo.equip_myset[i].no == comp.no)
                        {
                            m_sCharaInfo.equip_myset[i] = comp;
                            change = true;
                            break;
                        }
                    }

                    // A number not yet saved adds a new entry instead of overwriting one.
                    if(!change)
					{
						m_sCharaInfo.equip_myset.Add(comp);
					}
                }
                break;
        }

        // エンド
        if (null != m_sSelectParty)
        {
            m_sSelectParty.Init(m_sParty);
        }

        m_sModelInOut.PlayOutAnimation();
        m_sInOut.PlayOutAnimation();
        // Cleared before the out animation plays so scrolling during it selects nothing.
        m_bBlingin = false;

        // The callback waits for m_sInOut's animation to finish.
        GameStateManager.StartCheckAnimationEnd(m_sInOut,
            delegate ()
            {
                if (null != m_sDecideEvent)
                {
                    m_sDecideEvent(m_sSelect.No);
                }
            }
        );
    }

    /// <summary>
    /// Same teardown as Decide without saving, then calls the cancel callback once the out
    /// animation ends.
    /// </summary>
    public void Cancel()
    {
        // エンド
        if (null != m_sSelectParty)
        {
            m_sSelectParty.Init(m_sParty);
        }

        m_sModelInOut.PlayOutAnimation();
        m_sInOut.PlayOutAnimation();
        m_bBlingin = false;

        GameStateManager.StartCheckAnimationEnd(m_sInOut,
            delegate ()
            {
                if (null != m_sCancelEvent)
                {
                    m_sCancelEvent();
                }
            }
        );
    }

    /// <summary>
    /// Picks the best item in each category with no cost limit, -1 meaning no limit. The sub weapon
    /// is the best shield.
    /// </summary>
    protected int BestEquip(int index, List<InventoryEquipInfo> enableList, Master.CharaInfo chara)
    {
        m_asPanelList[index].transform.parent = m_sGrid.transform;
        m_asPanelList[index].gameObject.SetActive(true);

        long wpn_m = MasterData.Equip.GetBest(EEquipCategory.eWEAPON, chara, enableList, -1);
        long wpn_s = -1;
        wpn_s = MasterData.Equip.GetBest(EEquipCategory.eSHIELD, chara, enableList, -1);
        long head = MasterData.Equip.GetBest(EEquipCategory.eHEAD, chara, enableList, -1);
        long body = MasterData.Equip.GetBest(EEquipCategory.eBODY, chara, enableList, -1);

        long acce_1 = MasterData.Equip.GetBest(EEquipCategory.eACCESSORY, chara, enableList, -1);
        // The first accessory is removed from the list so the second pick cannot return the same
        // item. Init passes a copy, so the list given to BalanceEquip keeps it.
        for (int n = 0; n < enableList.Count; ++n)
        {
            if (enableList[n].id == acce_1)
            {
                enableList.RemoveAt(n);
                break;
            }
        }
        long acce_2 = MasterData.Equip.GetBest(EEquipCategory.eACCESSORY, chara, enableList, -1);

        // The set number is 0, the same as the empty set.
        m_asPanelList[index].Init(0, "最強装備", wpn_m, wpn_s, head, body, acce_1, acce_2);
        m_vEquipSetList.Add(m_asPanelList[index]);

        index++;

        return index;
    }

    /// <summary>
    /// Builds the cost-balanced set by spending a running budget slot by slot: each GetBest call
    /// gets what remains, and the chosen item's master cost is subtracted. Example: a rank capacity
    /// of 60 gives a budget of 10; a weapon costing 4 leaves 6 for the shield, a shield costing 2
    /// leaves 4 for the head, and so on.
    /// </summary>
    protected int BalanceEquip(int index, List<InventoryEquipInfo> enableList, Master.CharaInfo chara)
    {
        m_asPanelList[index].transform.parent = m_sGrid.transform;
        m_asPanelList[index].gameObject.SetActive(true);

        // 装備可能全装備数
        int capacity = MasterData.User.FindRank(GameStateManager.User.status.rank).equip_capa / 6;

        // 最強装備算出
        long wpn_m = MasterData.Equip.GetBest(EEquipCategory.eWEAPON, chara, enableList, capacity);
        InventoryEquipInfo info = null;
        info = GameStateManager.Inventory.GetEquip(wpn_m);
        // An ID with no inventory entry, such as when nothing was chosen, costs 0 and leaves the
        // budget unchanged.
        int cost = (null == info) ? 0 : MasterData.Equip.GetCost(info.cn);
        capacity -= cost;

        long wpn_s = -1;
        wpn_s = MasterData.Equip.GetBest(EEquipCategory.eSHIELD, chara, enableList, capacity);
        info = GameStateManager.Inventory.GetEquip(wpn_s);
        cost = (null == info) ? 0 : MasterData.Equip.GetCost(info.cn);
        capacity -= cost;

        long head = MasterData.Equip.GetBest(EEquipCategory.eHEAD, chara, enableList, capacity);
        info = GameStateManager.Inventory.GetEquip(head);
        cost = (null == info) ? 0 : MasterData.Equip.GetCost(info.cn);
        capacity -= cost;

        long body = MasterData.Equip.GetBest(EEquipCategory.eBODY, chara, enableList, capacity);
        info = GameStateManager.Inventory.GetEquip(body);
        cost = (null == info) ? 0 : MasterData.Equip.GetCost(info.cn);
        capacity -= cost;


        long acce_1 = MasterData.Equip.GetBest(EEquipCategory.eACCESSORY, chara, enableList, capacity);
        info = GameStateManager.Inventory.GetEquip(acce_1);
        cost = (null == info) ? 0 : MasterData.Equip.GetCost(info.cn);
        capacity -= cost;

        // As in BestEquip, the first accessory is taken out so the second pick cannot repeat it;
        // this changes the list passed in by Init.
        for (int n = 0; n < enableList.Count; ++n)
        {
            if (enableList[n].id == acce_1)
            {
                enableList.RemoveAt(n);
                break;
            }
        }
        long acce_2 = MasterData.Equip.GetBest(EEquipCategory.eACCESSORY, chara, enableList, capacity);
        info = GameStateManager.Inventory.GetEquip(acce_2);
        cost = (null == info) ? 0 : MasterData.Equip.GetCost(info.cn);
        capacity -= cost;

        m_asPanelList[index].Init(0, "均等装備", wpn_m, wpn_s, head, body, acce_1, acce_2);
        m_vEquipSetList.Add(m_asPanelList[index]);

        index++;

        return index;
    }

    /// <summary>
    /// Fills the panel with -1 in all six slots, adds it to the page list and selects it, then
    /// returns the next panel index. InitLoad and InitSave call it per missing slot, and their
    /// final Select replaces this selection.
    /// </summary>
    protected int EmptyEquip(int index, string title = "なし")
    {
        m_asPanelList[index].transform.parent = m_sGrid.transform;
        m_asPanelList[index].gameObject.SetActive(true);

        m_asPanelList[index].Init(0, title, -1, -1, -1, -1, -1, -1);
        m_vEquipSetList.Add(m_asPanelList[index]);

        Select(m_asPanelList[index]);

        index++;

        return index;
    }
    /// <summary>
    /// Set by Init, InitLoad and InitSave respectively; Decide acts on eSAVE only.
    /// </summary>
    private enum EMode : int
    {
        eSELECT = 0,
        eLOAD,
        eSAVE,
    }
}
