/*
 * Shows the quest list for one map location and launches the chosen quest. Blingin and
 * BlinginQuestList open the window and rebuild the list through BlinginInit, Dismiss closes it,
 * and the animation-end handlers show or hide it. Init reads the location set through Location,
 * filters its quests with GetQuestList, and builds a row per quest in InitQuestList. A row's
 * OnStart calls back into StartQuest.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestWindow : MonoBehaviour
{
    public AnimationController m_sAnimCtrl;
    public AnimationController m_sFieldMapAnimCtrl;

    public GameObject m_goListPrefab;
	public GameObject m_goListItemCompPrefab;
	public List<QuestInfoItem> m_vListItem;
    public UILabel m_sLocationName;
    public UILabel m_sLocationDetail;
    public UITexture m_sLocationSprite;
	public QuestGetItem m_sItemBonus;
	public PartySelectManager m_sPartyWindow;
	public AssistSelectManager m_sAsisstWindow;
	public GameObject m_goConfirmDiagPrefab;

    private int m_iLocationID = 0;
    private PartySelectQuestInfo m_sQuestInfoDiag = null;
	private bool m_bDispBonus = false;

    public int Location
    {
        set { m_iLocationID = value; }
    }

    void Start()
    {
        // The window starts hidden and is shown by BlinginInit.
        this.gameObject.SetActive(false);
        m_sAnimCtrl.checkWidgets = true;
    }

    public void BlinginInit(System.Action delInit = null)
    {
        m_bDispBonus = false;
        this.gameObject.SetActive(true);
        if (null != m_sFieldMapAnimCtrl)
        {
            m_sFieldMapAnimCtrl.PlayOutAnimation();
        }

        // すでにイン済みならOut状態から戻す
        if (false == m_sAnimCtrl.IsInAnimationEnd())
        {
            // The list is rebuilt only when the in-animation has not already finished, so
            // reopening a window that is already in keeps its current rows.
            m_sAnimCtrl.PlayInAnimation();
            if (delInit != null)
            {
                delInit();
            }
        }
        Sound_Manager.SE.PlaySE(ESEMenuKind.eBOOK_NEXT_1, false);
    }
   
    public void Blingin()
    {
        BlinginInit(Init);
    }
    public void BlinginQuestList(List<Master.QuestList> questList)
    {
        BlinginInit(() => { InitQuestList(questList); });
    }

    public void Dismiss()
    {
        if (null != m_sFieldMapAnimCtrl)
        {
            m_sFieldMapAnimCtrl.PlayInAnimation();
        }
        
        // InアニメーションがすでにEndだったら強制的にout
        if (m_sAnimCtrl.IsInAnimationEnd())
        {
            // Deactivation happens later in OnDismissEnd, once the out-animation ends.
            m_sAnimCtrl.PlayOutAnimation();
        }
        Sound_Manager.SE.PlaySE(ESEMenuKind.eCANCEL, false);
    }

	// 退場完了イベントハンドラ
	public void OnDismissEnd()
	{
		this.gameObject.SetActive( false );
	}

	public void OnBlinginEnd()
	{
		// The bonus panel opens when the in-animation ends, only if m_bDispBonus is set.
		// BlinginInit clears the flag on each opening.
		if( m_bDispBonus )
		{
			m_sItemBonus.Open();
		}
	}


    public void Init()
    {
        WorldDictionary.Location loc = WorldDictionary.FindLocation(m_iLocationID);
		// Without location info nothing is built, and an error with the location ID is logged.
		if( loc == null || loc.info == null )
		{
			Debug.LogError( "ロケーション情報がありません LOCID=" + m_iLocationID );
			return;
		}
        Master.LocationInfo info = loc.info;
        List<Master.QuestList> questList = GetQuestList(info.quest);

        InitQuestList(questList);

        if (info != null)
        {
            if(m_sLocationName != null) {
                m_sLocationName.text = info.name;
            }
            if(m_sLocationDetail) {
                m_sLocationDetail.text = info.detail;                
            }

            m_sLocationSprite.mainTexture = null;
            // A loader component is added to the location picture each time Init runs. The picture
            // name is the icon number padded to four digits, so 5 gives stage_pic_0005.
            AttachAssetBundleTexture atab = m_sLocationSprite.gameObject.AddComponent<AttachAssetBundleTexture>();
            atab.SetInfo(m_sLocationSprite, "field/pic/stage_pic_" + info.icon.ToString("D4"), null, true);
        }

    }

	public void InitQuestList( List<Master.QuestList> questList )
	{

		for( int i = 0; i < m_vListItem.Count; i++ )
		{
			if( m_vListItem[i] != null )
			{
				// ゲームオブジェクトも自分も破棄して
				m_vListItem[i].gameObject.transform.parent = null;
				// The row is detached first so it leaves the grid at once. Destroy only takes
				// effect at the end of the frame, and Reposition below would otherwise still lay
				// it out.
				Destroy( m_vListItem[i].gameObject );
			}
		}

        UIGrid Grid = this.gameObject.GetComponentInChildren<UIGrid>();
        UIScrollView Scroll = this.gameObject.GetComponentInChildren<UIScrollView>();

        // Quests found in this period table get their close date shown on the row.
        Dictionary<int, ResponseEvent.EventPeriod> EventDatas = QuestFunction.GetEnableEventQuest();

		int num = questList.Count;
		for( int i = 0; i < num; i++ )
		{
			Master.QuestList info = questList[i];

			// 記憶探しの場合はコンポーネント付きプレハブを使用
			GameObject prefab = ( info.treasure != null && 0 < info.treasure.Length ) ? m_goListItemCompPrefab : m_goListPrefab;

			// プレハブからオブジェクトを作成してセット
			GameObject obj = Instantiate( prefab ) as GameObject;
			obj.transform.parent     = Grid.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
			obj.SetActive( true );

			// The name is the type padded to three digits followed by the catalog number padded to
			// four. Type 2 and cn 15 give 0020015, so the grid's alphabetic sort orders rows by
			// type and then number.
			obj.name = info.type.ToString( "D3" ) + info.cn.ToString( "D4" );
			QuestInfoItem item = obj.GetComponent<QuestInfoItem>();

			item.Init( info );

            // 期間付き、期間設定
            if (null != EventDatas && EventDatas.ContainsKey(info.cn))
            {
                item.SetEventDate(EventDatas[info.cn].date_type, EventDatas[info.cn].close_date);
            }

			m_vListItem.Add( item );
		}

		Scroll.ResetPosition();

		Grid.sorting = UIGrid.Sorting.Alphabetic;
        Grid.Reposition();
	}

    public List<Master.QuestList> GetQuestList(CatalogNo[] catalogList)
    {
        List<Master.QuestList> questList = new List<Master.QuestList>();

        // 期間限定クエストのリストを作成しておく
        Dictionary<int, ResponseEvent.EventPeriod> EventDatas = QuestFunction.GetEventQuest();

        int num = catalogList.Length;
        for (int i = 0; i < num; i++)
        {
            Master.QuestList quest = MasterData.Quest.Find(catalogList[i].cn);

            // サーバから渡された場所にクエストの番号が入っていて、クエストリストにそれが見つからなかった場合は、
            // 何度と挑戦しても必ず見つからないのでspot_clear_referのサーバの値が間違っていると判断してよい。
            if(quest == null)
            {
                Debug.LogWarning("存在しないクエストが設定されている -> " + catalogList[i].cn);
                continue;
            }

            // イベント終了、期間外チェック
            if (false == QuestFunction.CheckEventEnable(quest, EventDatas))
            {
                // 期間外やイベントが終了していたら飛ばす
                continue;
            }

            // A locked quest is still listed when its visible-unlock condition (0 or more) is met.
            // The debug flag lets locked quests through this check.
            if (false == UnlockManager.IsUnlock(quest.unlock_cn)
                && (quest.visible_unlock_cn < 0 || false == UnlockManager.IsUnlock(quest.visible_unlock_cn))
                && DebugSatatus.GetState( DebugSatatus.EType.eIGNORE_QUEST_ERR ) == false)
            {
                continue;
            }

            if (false == IsPlayableQuest(quest))
            {
                continue;
            }

            questList.Add(quest);
        }

        return questList;
    }

	public void StartQuest(int quest, int section)
	{
		// A request made while a scene change, fade or network call is running is dropped, not
		// queued.
		if (SceneChanger.IsExec || FadeController.IsExec || NetworkManager.IsExec())
		{	// ふぇいど・くらいのrequest・内部・シーンチェンジ中
			Debug.Log("多重リクエスト");
			return;
		}

		Sound_Manager.SE.PlaySE(ESEMenuKind.eQUEST_START, false);

		// section is the 1-based progress passed in from the row.
		global::QuestManager.Load(quest, section, QuestManager.EMode.eNORMAL);
	}

    private bool IsPlayableQuest(Master.QuestList info)
    {
        bool playable = false;

        QuestManager.EQuestType type = (QuestManager.EQuestType)info.type;
		System.DateTime now = System.DateTime.Parse( GameStateManager.ResData.server.time );
       
        // Event-free, the seven weekday types and free quests are always listed. Every other type,
        // the plain eWeek included, is listed only until it is cleared.
        switch (type)
        {
            case QuestManager.EQuestType.eEventFree:

            case QuestManager.EQuestType.eWeek_MON:
                playable = true;
                break;

            case QuestManager.EQuestType.eWeek_TUE:
                playable = true;
                break;

            case QuestManager.EQuestType.eWeek_WED:
                playable = true;
                break;

            case QuestManager.EQuestType.eWeek_THU:
                playable = true;
                break;

            case QuestManager.EQuestType.eWeek_FRI:
                playable = true;
                break;

            case QuestManager.EQuestType.eWeek_SAT:
                playable = true;
                break;

            case QuestManager.EQuestType.eWeek_SUN:
                playable = true;
                break;

            case QuestManager.EQuestType.eFree:
                playable = true;
                break;
            
            default:
                playable = !IsClearQuest(info);
                break;
        }

        return playable;
    }
    private bool IsClearQuest(Master.QuestList info)
    {
        QuestInfo saveinfo = GameStateManager.Quest.Find(info.cn);
        // Cleared means a save record exists with a positive clear count. An unplayed quest counts
        // as not cleared.
        return (saveinfo != null && 0 < saveinfo.clear) ? true : false;
    }
}
