/*
 * Map marker for a town-type location, built on FieldMap_ObjectBase. Init hides the optional icons
 * before base.Init, whose StatusUpdate decides what to show. Enabled locations get a white icon,
 * their name and a map icon. Other locations get a gray icon, a lock icon, and either the name or
 * a placeholder title. A tap either opens a locked-location popup or moves the piece here, then
 * opens the quest window or, for a whale location, leaves for the whale scene. StartAnimation lets
 * the field map play an unlock sequence and wait for the route animation.
 */
using UnityEngine;
using System.Collections;

public class FieldMap_Object : FieldMap_ObjectBase
{
    //==-- const
    const int DEBUG_KUZIRA_LOCATION = 108;

    //==-- dim
    public bool m_bCapital;
    /// <summary>
    /// Marks the location whose tap leads to the whale scene instead of the quest window.
    /// </summary>
    public bool m_bWhale;
    public UILabel m_sTitle;
    public UIWidget m_sIcon;
    public UISprite m_sEventIcon;
    public UISprite m_sNextIcon;

    public UISprite m_sNumberSeal;
    public UILabel m_sNumberSealNum;

    public UISprite m_sLockIcon;
    public UISprite m_sCapitalIcon;

    //----==== method ====----//
    // 初期化
    public override void Init()
    {
        m_sEventIcon.gameObject.SetActive(false);
        m_sNumberSeal.gameObject.SetActive(false);
        if (m_sLockIcon != null) m_sLockIcon.gameObject.SetActive(false);
        if (m_sMapIcon != null) m_sMapIcon.gameObject.SetActive(false);
        if (m_sMapNum != null) m_sMapNum.gameObject.SetActive(false);
        if (m_bCapital)
        {
            // The capital icon is only switched on here; nothing in this class hides it.
            m_sCapitalIcon.gameObject.SetActive(true);
        }

        // Runs last so that the StatusUpdate inside base.Init can show again the icons hidden
        // above.
        base.Init();
    }

    // マップ状態更新
    public override void StatusUpdate()
    {
        base.StatusUpdate();
        // The badge count is refreshed for every status, before the status branch.
        InitQuestNum();

        if(m_status == EStatus.eENABLE)
        {
            // Once set, m_bUnlock lets OnTap move the piece, and nothing here clears it.
            m_bUnlock = true;
            SetIconColor(Color.white);

            if (null != m_sTitle && m_location != null)
            {
                m_sTitle.text = m_location.name;
            }


            if (m_sLockIcon != null) m_sLockIcon.gameObject.SetActive(false);
            SetMapIcon();
        }
        else
        {
            m_sEventIcon.gameObject.SetActive(false);
            SetIconColor(Color.gray);

            if (m_status == EStatus.eVISSIBLE)
            {
                if (null != m_sTitle && m_location != null)
                {
                    m_sTitle.text = m_location.name;
                }
            }
            else if (null != m_sTitle)
            {
                // Hidden or unset locations show a placeholder title instead of the name.
                m_sTitle.text = "？？？";
            }

            SetLockIcon();
        }
    }

    // アイコン色設定
    private void SetIconColor(Color color)
    {
        if (m_sIcon != null)
        {
            m_sIcon.color = color;
        }
    }

    // マップオブジェ種類取得
    public override EObjType GetObjType()
    {
        return EObjType.eOBJECT;
    }

    // 次目印表示
    public override void SetNextIcon()
    {
        m_sNextIcon.gameObject.SetActive(true);
    }

    private void SetLockIcon()
    {
        if (m_location == null) return;
        if (m_sLockIcon != null)
        {
            // The lock icon appears only while the location's unlock condition is unmet.
            m_sLockIcon.gameObject.SetActive(!GetUnlock());
        }
    }

    void Start()
    {

    }

    // 街タップ時処理
    public override void OnTap()
    {
        // チュートリアル中のタッチ制限
        if( null!=FieldTutorialManager.m_instance
         && false==FieldTutorialManager.m_instance.TapLocation(m_iLocationID) ){
            return;
        }

        // The debug flag lets a locked location be entered as if it were unlocked.
        if (m_bUnlock == false && !DebugSatatus.GetState(DebugSatatus.EType.eIGNORE_QUEST_ERR))
        {
            PopupQuest.Create(m_iLocationID, m_status == EStatus.eVISSIBLE);
        }
        else
        {
            MovePiece(() =>
            {
                // 染まる戦場
                if (m_bWhale)
                {
                    LauncherManager _LauncherManager = FindObjectOfType<LauncherManager>();
                    // The current world id is saved into QuestManager before leaving the field
                    // map.
                    QuestManager.SaveLocation(FieldMapManager.m_instance.m_worldId);
                    // The cast is Unity's existence check. Without a LauncherManager the scene is
                    // requested directly.
                    if ((bool)_LauncherManager)
                    {
                        _LauncherManager.GotoWhale();
                    }
                    else
                    {
                        SceneChanger.Request(ESceneID.eWHALE, false);
                    }
                    return;
                }
                FieldMapManager.m_instance.OpenQuestWindow(m_iLocationID);
            }
            );
        }
    }

    public void InitQuestNum()
    {
        if (MasterData.World == null)
        {
            return;
        }

        var worldLocation = WorldDictionary.FindLocation(m_iLocationID);
        int num = GetBadgeNum();
        if (0 < num)
        {
            m_sNumberSealNum.text = num.ToString();
            m_sNumberSeal.gameObject.SetActive(true);
        }
        else
        {
            m_sNumberSeal.gameObject.SetActive(false);
        }

    }

    // 表示初期化
    public override void VisibleInit()
    {
        base.VisibleInit();

    }

    // ロケーション解除演出開始
    public override IEnumerator StartAnimation(EStatus eStatus)
    {
        m_status = eStatus;
        StatusUpdate();
        if (eStatus == EStatus.eENABLE)
        {
            bool isAnimationEnd = false;
            FieldMapManager.m_instance.StartOpenRootAnimation(() =>
                {
                    isAnimationEnd = true;
                }
            );
            // Yields every frame and ends only after the route animation's callback has set the
            // flag.
            while (isAnimationEnd == false)
            {
                yield return 1;
            }
        }
    }

    public override Vector3 GetPiecePos()
    {
        Vector3 pos = transform.position;
        // Places the piece below the marker by 8% of its local y scale, e.g. 0.08 units at scale
        // 1.
        pos.y -= transform.localScale.y * 0.08f;
        return pos;
    }

}
