/*
 * Shared behaviour of field-map markers: a location ID whose master data is looked up lazily, a
 * display status saved per location in PlayerPrefs, badge and quest checks, and moving the
 * player's piece. Init loads the saved status and lets StatusUpdate apply and save it. It then
 * hides the object when its visibility unlock is unmet and scans the location's quests for next,
 * event and daily icons. Subclasses override StatusUpdate, OnTap and GetPiecePos and call back
 * into these helpers. Much of this needs FieldMapManager.m_instance to exist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public abstract class FieldMap_ObjectBase : MonoBehaviour
{
    /// <summary>
    /// Seconds used both as the scroll stop time and as the tap block after moving the piece.
    /// </summary>
    protected const float PIECE_MOVE_STOP = 0.32f;
    
    //==-- dim
    public EStatus m_status = EStatus.eNONE;
    /// <summary>
    /// Set by subclasses when the status becomes enabled, and returned by IsEnableMove.
    /// </summary>
    public bool m_bUnlock = false;
    public bool m_bStart = false;
    public int m_iLocationID;

    public FieldMap_ObjectBase[] m_asLink;
    public UIButton m_sButton;

    public UISprite m_sMapIcon;
    public UILabel m_sMapNum;

    public UITable m_sEventRoot;
    public UISprite m_sEvent;
    public UISprite m_sDailyEvent;
    public bool m_hidden;

    //----==== enum ====----//
    // 種類
    public enum EObjType
    {
        eBASE = 0,
        eOBJECT,
        eSPOT,
        ePIECE,
    }

    // 状態
    public enum EStatus
    {
        eNONE = 0,
        eHIDDEN,
        eVISSIBLE,
        eENABLE,
    }


    //==-- dim
    private Master.LocationInfo _m_location;

    /// <summary>
    /// Caches the master info only once it is found. While the ID does not resolve, it returns null
    /// and queries again on each access.
    /// </summary>
    public Master.LocationInfo m_location
    {
        get
        {
            if (_m_location == null && WorldDictionary.FindLocation(m_iLocationID) != null)
            {
                _m_location = WorldDictionary.FindLocation(m_iLocationID).info;
            }

            return _m_location;
        }
    }

    private List<FieldMap_Root> m_asLinkRoot = new List<FieldMap_Root>();

    /// <summary>
    /// Hands out the list itself, so callers share it and can change it.
    /// </summary>
    public List<FieldMap_Root> LinkRoot { get { return m_asLinkRoot; } }

    //----==== method ====----//
    void Awake()
    {

    }

    // スポットタップ時処理
    public virtual void OnTap()
    {
        // Plain spots just move the piece, with no follow-up action.
        MovePiece(null);
    }

    public void SetEventQuest(bool isEvent, bool isDaily)
    {
        // With neither flag set the icons are left as they are, not hidden.
        if (!isEvent && !isDaily)
        {
            return;
        }
        m_sEvent.gameObject.SetActive(isEvent);
        m_sDailyEvent.gameObject.SetActive(isDaily);
        m_sEventRoot.gameObject.SetActive(true);
    }

    // ピース移動処理
    protected void MovePiece(System.Action action)
    {
        // Puts the piece on this object and records the location as QuestManager.Location. It then
        // scrolls the view to this object and hands the action to StartTapBlockForSeconds for the
        // same PIECE_MOVE_STOP period.
        if (null != FieldMapManager.m_instance)
        {
            FieldMapManager.m_instance.SetPiece(this, null);
        }

        if (m_location != null)
        {
            QuestManager.Location = m_location.cn;
        }

        StartCoroutine(FieldMapManager.m_instance.MoveScrollView(gameObject, 0.50f, PIECE_MOVE_STOP));
        FieldMapManager.m_instance.StartTapBlockForSeconds(PIECE_MOVE_STOP, action);
    }

    // マップオブジェ種類取得
    public abstract EObjType GetObjType();

    // 街が開放されているか
    public virtual bool IsOpen()
    {
        return true;
    }

    // 次の目印を表示
    public virtual void SetNextIcon() { }

    // 解放条件を満たしているか
    public bool GetUnlock()
    {
        if (m_location == null)
        {
            return false;
        }

        // FieldMapManager decides the unlock from the location's unlock_cn. A missing location
        // counts as locked.
        return FieldMapManager.m_instance.FindUnlock(m_location.unlock_cn);
    }

    // 移動可能か
    public virtual bool IsEnableMove()
    {
        return m_bUnlock;
    }


    // バッジ貰えるクエストか
    protected bool IsBadge(Master.QuestList info)
    {
        // A quest counts toward the badge only when all of these hold: it exists, it passes the
        // event filter when a manager is present, it is not cleared, its visible-unlock condition
        // is met, and it is neither a free nor a root quest.
        if (info == null)
        {
            return false;
        }

        // イベントが表示可能か
        if (FieldMapManager.m_instance != null && !QuestFunction.CheckEventEnable(info, FieldMapManager.m_instance.EventQuestList))
        {
            return false;
        }

        // すでにクリアしていないかチェック
        QuestInfo questInfo = GameStateManager.Quest.Find(info.cn);
        if (questInfo != null && 0 < questInfo.clear)
        {
            return false;
        }

        // バッジ情報ではイベントからのみ依頼が発生する が、
        // 定例では依頼は発生せず、以下の条件と紐付く為、依頼発生条件へ変更
        if (UnlockManager.IsUnlock(info.GetVisibleCnlockCn()) == false)
        {
            return false;
        }

        // Free and root quests never add to the badge count.
        switch ((QuestManager.EQuestType)info.type)
        {
            case QuestManager.EQuestType.eFree:
            case QuestManager.EQuestType.eRoot:
                return false;
        }

        return true;
    }

    /// <summary>
    /// クエストが可能かどうかの判定を行います
    /// </summary>
    /// <param name="info"></param>
    /// <returns>可能：true 不可能：fasle</returns>
    protected bool IsPlayableQuest(Master.QuestList info)
    {
        // すでにクリアしていないかチェック
        QuestInfo questInfo = GameStateManager.Quest.Find(info.cn);
        if (questInfo != null && 0 < questInfo.clear)
        {
            return false;
        }

        // Unlike IsBadge, this check uses unlock_cn rather than the visible-unlock cn and does not
        // filter by event or type.
        if (UnlockManager.IsUnlock(info.unlock_cn) == false)
        {
            return false;
        }

        return true;
    }


    // 新規クエストか
    protected bool IsNewQuest(Master.QuestList info)
    {
        // 未受領
        QuestInfo questInfo = GameStateManager.Quest.Find(info.cn);
        // A quest with no player record counts as new, before any unlock check.
        if (questInfo == null)
        {
            return true;
        }

        // クリア以上
        if (0 < questInfo.clear)
        {
            return false;
        }

        // 解放条件を満たしているか
        if (UnlockManager.IsUnlock(info.unlock_cn) == false)
        {
            return false;
        }


        // 未開始のシナリオがあるか
        for (int index = 0; index < questInfo.scenario.Length; ++index)
        {
            // A quest is new when at least one scenario is neither cleared nor attempted. For
            // example, scenarios with clear/chal of 1/1 and 0/0 make it new.
            if (0 >= questInfo.scenario[index].clear
             && 0 >= questInfo.scenario[index].chal)
            {
                return true;
            }
        }

        return false;
    }

    // ワールドマップ連なりの初期化
    public virtual void Init()
    {
        // Reads the saved status first; StatusUpdate then applies it and writes it back.
        m_status = GetLocationStatus();
        StatusUpdate();
        if (CheckVissible() == false)
        {
            gameObject.SetActive(false);
            // The reset happens only in memory. SetLocationStatus ignores eNONE without isForce,
            // so the saved status survives.
            m_status = EStatus.eNONE;
        }

        if (m_location == null)
        {
            return;
        }

        bool isNextIcon = false;
        bool isEventIcon = false;
        bool isDailyIcon = false;

        // Scanning for icons needs the manager's event list.
        if (FieldMapManager.m_instance == null)
        {
            return;
        }

        foreach (var questcnsData in m_location.quest)
        {
            var q = QuestFunction.FindQuest(questcnsData.cn);
            // イベントが表示可能か
            if (!QuestFunction.CheckEventEnable(q, FieldMapManager.m_instance.EventQuestList)) continue;

            // Only quests not yet played whose visible-unlock condition is met affect the icons.
            if (!QuestFunction.IsPlayedQuest(q) && UnlockManager.IsUnlock(q.GetVisibleCnlockCn()))
            {
                // イベントアイコン付加判定
                if (FieldMapManager.m_instance.EventQuestList.ContainsKey(questcnsData.cn))
                {
                    if (FieldMapManager.m_instance.EventQuestList[questcnsData.cn] != null)
                    {
                        // A once-only event date type sets the event icon and any other date type
                        // sets the daily icon, so different quests can set both.
                        if (FieldMapManager.m_instance.EventQuestList[questcnsData.cn].date_type == ResponseEvent.EDateType.eONCE)
                        {
                            isEventIcon = true;
                        }
                        if (FieldMapManager.m_instance.EventQuestList[questcnsData.cn].date_type != ResponseEvent.EDateType.eONCE)
                        {
                            isDailyIcon = true;
                        }
                    }
                }

                // 次へアイコン付加判定
                if (isNextIcon == false && q.type == (int)QuestManager.EQuestType.eMain)
                {
                    // Any main quest among these shows the next marker.
                    isNextIcon = true;
                }
            }
        }

        if (isNextIcon)
        {
            SetNextIcon();
        }

        // Called even when no flag is set, in which case SetEventQuest leaves the icons as they
        // are.
        SetEventQuest(isEventIcon, isDailyIcon);
    }

    // 表示初期化
    public virtual void VisibleInit()
    {
        m_status = EStatus.eVISSIBLE;
        StatusUpdate();
        // The visible status is saved before the object is deactivated.
        gameObject.SetActive(false);
    }

    // マップ状態更新
    public virtual void StatusUpdate()
    {
        SetLocationStatus(m_status);
    }

    public bool CheckVissible()
    {
        if (m_location == null)
        {
            return false;
        }

        // Visibility uses the location's separate visible-unlock cn.
        if(FieldMapManager.m_instance.FindUnlock (m_location.GetVissibleUnlockCn())){
            return true;
        }

        return false;
    }

    // 場所の状態をセーブ
    public void SetLocationStatus(EStatus status, bool isForce = false)
    {
        // Skipping eNONE keeps an unset in-memory status from overwriting a saved one; isForce
        // allows writing it.
        if (m_location == null || (status == EStatus.eNONE && false == isForce))
        {
            return;
        }

        PlayerPrefs.SetInt(GetLocationStatusKey(m_location.cn), (int)status);
    }

    // 場所の状態をロード
    public EStatus GetLocationStatus()
    {
        // A missing key reads as eNONE.
        if (m_location == null || false == PlayerPrefs.HasKey(GetLocationStatusKey(m_location.cn)))
        {
            return EStatus.eNONE;
        }

        return (EStatus)(PlayerPrefs.GetInt(GetLocationStatusKey(m_location.cn), 0));
    }

    private string GetLocationStatusKey(int cn)
    {
        // One key per location cn, e.g. cn 12 gives "LocStat12".
        return string.Format("LocStat{0}", cn);
    }

    // ロケーション解除演出開始
    public virtual IEnumerator StartAnimation(EStatus eStatus)
    {
        m_status = eStatus;
        // The base version applies the status at once and finishes without animating.
        StatusUpdate();
        yield break;
    }

    // 依頼数取得
    protected int GetBadgeNum()
    {
        WorldDictionary.Location loc = WorldDictionary.FindLocation(m_iLocationID);
        int num = 0;
        if (loc != null)
        {
            int sceneNum = 0;
            sceneNum = loc.info.quest.Length;

            for (int i = 0; i < sceneNum; ++i)
            {
                // Find may return null, in which case IsBadge returns false and the quest is not
                // counted.
                Master.QuestList quest = MasterData.Quest.Find(loc.info.quest[i].cn);

                if (!IsBadge(quest))
                {
                    continue;
                }

                num++;

            }

        }
        return num;
    }


    // マップアイコン設定
    protected void SetMapIcon()
    {
        if (m_location == null) return;
        // Only the first playable quest that has a price cn is used.
        var questList = QuestFunction.GetLocationPlayableQuest(m_location.cn,true);
        if (questList == null) return;

        // 賞品交換地図のクエストを探す
        var quest = questList.FirstOrDefault(x => x.price_cn > 0);
        if (quest == null) return;

        var priceInfo = MasterData.Price.Find(quest.price_cn);
        if(priceInfo == null || priceInfo.item == null)return;

        // 地図のアイテムを探す
        Master.PriceItem mapItem = priceInfo.item.First();
        // The icons appear only when the player holds at least one of the price's first item, and
        // that count is shown as the number.
        if(mapItem == null) return;

        // 地図を所得済み？
        int count = GameStateManager.Inventory.GetItemCount(mapItem.cn);
        if (count <= 0) return;

        // マップアイコン表示設定
        if (m_sMapNum != null)
        {
            m_sMapNum.gameObject.SetActive (true);
            m_sMapNum.text = count.ToString();
        }

        if (m_sMapIcon != null)
        {
            m_sMapIcon.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// リポップターゲットであるか
    /// </summary>
    /// <returns></returns>
    public virtual bool IsRepopTarget()
    {
        // By default a marker is not a repop target, and SetRepopQuest does nothing.
        return false;
    }

    /// <summary>
    /// リポップクエストをセット
    /// </summary>
    /// <param name="questCn"></param>
    public virtual void SetRepopQuest(int questCn)
    {

    }

    public virtual Vector3 GetPiecePos()
    {
        // The default piece position is the object's own position.
        return transform.position;
    }

}
