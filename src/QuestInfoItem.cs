/*
 * Builds one row of the quest list and starts the quest when it is chosen. Init reads the player's
 * saved record through SetBadge to find the current section, then draws the progress track, title,
 * rank and cost, the type icon and the lock mark. These later steps read m_iProgress and
 * m_sSaveInfo, so SetBadge has to run first. SetEventDate is applied afterwards for time-limited
 * quests. QuestInfoItemItem swaps the progress track and lock for a row of treasure icons, and
 * QuestItemTreasure draws one of them.
 */
using UnityEngine;

public class QuestInfoItem : MonoBehaviour
{
    public UISprite[] m_asUnitList;
    public UISprite[] m_asPieceList;
    public UISprite m_sTypePlate;
	public UITexture m_sTypeIcon2;
	public UISprite m_sTypeIcon;
    public UITexture m_sBonusIcon;
    public UISprite m_sNewIcon;
    public UISprite m_sClearIcon;
    public UISprite m_sRibbon;
	public UILabel m_sTitle;
    public UILabel m_sLevel;

    public UILabel m_sEventUseMap;      // イベントだけ別枠に
    public UILabel m_sEventUseMapNum;   // イベントだけ別枠に
    public UITexture m_sEventMapIcon;   // イベントだけ別枠に
    public UILabel m_sEventMapNum;      // イベントだけ別枠に


    public UILabel m_sAP;
    public UILabel m_sUseMap;
    public UITexture m_sMapIcon;
    public UILabel m_sMapNum;
    public UILabel m_sTypeName;
	public UILabel m_sChapter;
	public UILabel m_sRank;
    public UISprite m_sLock;

    public UILabel m_sDailyEvent;   // デイリー
    public UILabel m_sTimeLeft;     // 残り何時間

	/// <summary>
	/// m_iProgress is the 1-based current section. m_sSaveInfo stays null for an unplayed quest,
	/// and m_sInfo stays null until Init accepts an entry.
	/// </summary>
	protected int m_iProgress = 0;	//!< 今何章まで進めたか
	protected QuestInfo m_sSaveInfo = null;
	protected Master.QuestList m_sInfo = null;



    public virtual void Init( Master.QuestList info )
    {
		// Rows with no master entry or no scenario array are left untouched, since the progress
		// track is sized from the scenario count.
		if( info == null || info.scenario == null )
		{
			return;
		}

		m_sInfo = info;
        SetBadge();         // ステータスバッジ
		// Progress is 1-based, so subtracting one gives the marker index InitPiece expects.
		InitPiece( m_iProgress - 1, m_sInfo.scenario.Length );
        SetParam();
		SetIcon();
		SetLock();
	}

    // 期間設定
    public void SetEventDate(ResponseEvent.EDateType type, System.DateTime datetime)
    {
        // daily 表示
        if (m_sDailyEvent != null && type != ResponseEvent.EDateType.eONCE)
        {
            m_sDailyEvent.gameObject.SetActive(true);
        }

        // 残り時間の表示
        m_sTimeLeft.gameObject.SetActive(true);
        // Remaining time is measured against server time, not the device clock.
        System.TimeSpan second = datetime - GameStateManager.GetServerNow();

        string tmp = string.Empty;
        // Only the largest nonzero unit is shown, raised by one: 2 days 5 hours reads as 3 days,
        // and 40 minutes 10 seconds reads as 41 minutes. Bare seconds are shown as they are. When
        // no time is left the label is hidden and emptied.
        if (second.Days > 0)
        {
            tmp = string.Format("あと{0}日", second.Days + 1);
            
        }
        else if (second.Hours > 0)
        {
            tmp = string.Format("あと{0}時間", second.Hours + 1);
        }
        else if (second.Minutes > 0)
        {
            tmp = string.Format("あと{0}分", second.Minutes + 1);
        }
        else if (second.Seconds > 0)
        {
            tmp = string.Format("あと{0}秒", second.Seconds);
        }
        else
        {
            m_sTimeLeft.gameObject.SetActive(false);
        }

        m_sTimeLeft.text = tmp;
    }

	// クエストアイコン更新
	public void SetIcon()
	{
		// Each type sets a ribbon sprite for the row as well as the type icon.
		QuestManager.EQuestType type = ( QuestManager.EQuestType )m_sInfo.type;
		m_sChapter.text = string.Empty;
		m_sTypeIcon.gameObject.SetActive( false );
		m_sTypeIcon2.gameObject.SetActive( false );
		string path = string.Empty;
		switch( type )
		{
			case QuestManager.EQuestType.eMain:
                m_sTypeIcon.spriteName = "quest_type01_01";
                m_sRibbon.spriteName = "quest_type01";
				m_sChapter.text = m_sInfo.chapter + "-" + m_sInfo.section;
				m_sTypeIcon.gameObject.SetActive( true );
				break;
			case QuestManager.EQuestType.eSide:
				m_sTypeIcon.spriteName = "quest_type01_02";
				m_sChapter.text = m_sInfo.chapter + "-" + m_sInfo.section;
                m_sRibbon.spriteName = "quest_type02";
                m_sTypeIcon.gameObject.SetActive( true );
				break;
			case QuestManager.EQuestType.eChallenge:
				m_sTypeIcon.spriteName = "quest_type03_05";
                m_sRibbon.spriteName = "quest_type04";
                m_sTypeIcon.gameObject.SetActive( true );
				break;
			case QuestManager.EQuestType.eEvent:
			case QuestManager.EQuestType.eEventFree:
				m_sTypeIcon.spriteName = "quest_type01_03";
                m_sRibbon.spriteName = "quest_type04";
                m_sTypeIcon.gameObject.SetActive( true );
				break;
			case QuestManager.EQuestType.eSpecial:
				m_sTypeIcon.spriteName = "quest_type01_03";
                m_sRibbon.spriteName = "quest_type04";
                m_sTypeIcon.gameObject.SetActive( true );
				break;
			case QuestManager.EQuestType.eFree:
				m_sTypeIcon.spriteName = "quest_type03_01";
                m_sRibbon.spriteName = "quest_type03";
                m_sTypeIcon.gameObject.SetActive( true );
				break;
			// eItem and eKizuna quests show no sprite. They set a texture path from the related
			// character number, so 7 gives quest_icon/quest_type02_02_0007, and they write a fixed
			// type name with its own outline colour.
			case QuestManager.EQuestType.eItem:
				int itemCharaNo = MasterData.Chara.GetRelatedQuestChara( m_sInfo.cn );
				m_sTypeIcon.gameObject.SetActive( false );
				path = "quest_icon/quest_type02_02_" + itemCharaNo.ToString( "D4" );
				m_sRibbon.spriteName = "quest_type02";
                m_sTypeName.text = "記憶";
                // Colour channels are 0-255 values divided by 255, so 125/255 is about 0.49 red.
                m_sTypeName.effectColor = new Color( 125.0f / 255.0f, 0.0f, 1.0f );
                break;
			case QuestManager.EQuestType.eKizuna:
				int charaID = MasterData.Chara.GetRelatedQuestChara( m_sInfo.cn );
				m_sTypeIcon.gameObject.SetActive( false );
				path = "quest_icon/quest_type02_02_" + charaID.ToString( "D4" );
				m_sRibbon.spriteName = "quest_type02";
                m_sTypeName.text = "絆";
                m_sTypeName.effectColor = new Color( 1.0f,69.0f/255.0f, 1.0f );
                break;
			case QuestManager.EQuestType.eWeek:
			case QuestManager.EQuestType.eWeek_MON:
				m_sTypeIcon.spriteName = "quest_type03_02_" + ( 1 ).ToString( "D4" );
				m_sRibbon.spriteName = "quest_type03";
                m_sTypeIcon.gameObject.SetActive( true );
				break;
			case QuestManager.EQuestType.eWeek_TUE:
				m_sTypeIcon.spriteName = "quest_type03_02_" + ( 2 ).ToString( "D4" );
				m_sRibbon.spriteName = "quest_type03";
                m_sTypeIcon.gameObject.SetActive( true );
				break;
			case QuestManager.EQuestType.eWeek_WED:
				m_sTypeIcon.spriteName = "quest_type03_02_" + ( 3 ).ToString( "D4" );
				m_sRibbon.spriteName = "quest_type03";
                m_sTypeIcon.gameObject.SetActive( true );
				break;
			case QuestManager.EQuestType.eWeek_THU:
				m_sTypeIcon.spriteName = "quest_type03_02_" + ( 4 ).ToString( "D4" );
				m_sRibbon.spriteName = "quest_type03";
                m_sTypeIcon.gameObject.SetActive( true );
				break;
			case QuestManager.EQuestType.eWeek_FRI:
				m_sTypeIcon.spriteName = "quest_type03_02_" + ( 5 ).ToString( "D4" );
				m_sRibbon.spriteName = "quest_type03";
                m_sTypeIcon.gameObject.SetActive( true );
				break;
			case QuestManager.EQuestType.eWeek_SAT:
				m_sTypeIcon.spriteName = "quest_type03_02_" + ( 6 ).ToString( "D4" );
				m_sRibbon.spriteName = "quest_type03";
                m_sTypeIcon.gameObject.SetActive( true );
				break;
			case QuestManager.EQuestType.eWeek_SUN:
				m_sTypeIcon.spriteName = "quest_type03_02_" + ( 7 ).ToString( "D4" );
				m_sRibbon.spriteName = "quest_type03";
                m_sTypeIcon.gameObject.SetActive( true );
				break;
			default:
				m_sTypeIcon.gameObject.SetActive( false );
				break;
		}
        // サーバーからの指定で上書き
        if (string.IsNullOrEmpty(m_sInfo.icon_path) == false) {
            // A non-empty icon_path on the quest entry replaces whatever path the type chose, so
            // any quest type can get a texture icon this way.
            path = m_sInfo.icon_path;
        }

        // アイコンパス設定
        if (string.IsNullOrEmpty(path) == false) {
			// Whenever a path exists, the texture widget replaces the sprite. With no path, the
			// sprite state set above stands.
			m_sTypeIcon.gameObject.SetActive( false );
			m_sTypeIcon2.gameObject.SetActive( true );
			AttachAssetBundleTexture.Set( m_sTypeIcon2, path, null, true );
		}
	}
    // アンロック
    public void SetLock()
    {
        // The lock mark shows while the quest's unlock condition is unmet and is hidden when no
        // quest is set. Rows without a lock widget skip this.
        if(m_sLock != null){
            if( m_sInfo != null )
            {
                m_sLock.gameObject.SetActive( !UnlockManager.IsUnlock( m_sInfo.unlock_cn ) );
            }
            else
            {
                m_sLock.gameObject.SetActive( false );
            }
        }
    }
    // パラメーター
    public void SetParam()
    {
		m_sTitle.text = m_sInfo.name;

        // 報酬アイコン
        AttachAssetBundleTexture.Set(m_sBonusIcon, GameStateManager.GetCommonIconTexturePath(m_sInfo.reward_icon_cn), null, true);

		// 戦闘レベル
		Master.ScenarioInfo scenario = m_sInfo.FindScenario( m_iProgress );
		Master.BattleInfo battleinfo = MasterData.Quest.FindBattle( scenario.battle );
        if (battleinfo != null)
        {
            m_sRank.text = battleinfo.level.ToString();
        }
        else
        {
            m_sRank.text = "---";
        }


        // 挑戦に必要な地図情報
        if (0 < m_sInfo.price_cn)
        {
            // A positive price_cn means the quest costs items instead of AP. Each cost item's
            // icon, name and held count go to the same labels, so with several items the last one
            // is shown.
            Master.PriceInfo price = MasterData.Price.Find(m_sInfo.price_cn);
            int num = 0;
            for (int j = 0; j < price.item.Length; j++)
            {
                Master.ItemInfo item = MasterData.Item.Find(price.item[j].cn);

                AttachAssetBundleTexture.Set(m_sMapIcon, GameStateManager.GetItemIconTexturePath(item), null, true);
                string itemname = item.name;

                // とりあえず改行区切りで表示を崩れないように
                itemname = itemname.Replace("の地図", "\r\nの地図");
                itemname = itemname.Replace("の隠し地図", "\r\nの隠し地図");
                m_sUseMap.text = itemname;

                m_sMapNum.text = GameStateManager.Inventory.GetItemCount(item.cn).ToString();

                // イベント用
                if (null != m_sEventMapIcon)
                {
                    AttachAssetBundleTexture.Set(m_sEventMapIcon, GameStateManager.GetItemIconTexturePath(item), null, true);
                    m_sEventUseMap.text = itemname;
                    m_sEventMapNum.text = m_sMapNum.text;
                    // The event panel also shows the required count with a multiplication prefix:
                    // a count of 2 shows ×2.
                    m_sEventUseMapNum.text = "×" + price.item[j].count;
                }

                num = price.item[j].count;
            }

            // Event, event-free, special and challenge quests show the cost in the separate event
            // panel by activating m_sEventMapIcon's parent, so their prefab needs that widget
            // assigned. Other types show the regular map icon and name.
            switch ((QuestManager.EQuestType)m_sInfo.type)
            {
                case QuestManager.EQuestType.eEvent:
                case QuestManager.EQuestType.eEventFree:
                case QuestManager.EQuestType.eSpecial:
                case QuestManager.EQuestType.eChallenge:
					m_sEventMapIcon.transform.parent.gameObject.SetActive(true);
                    break;
                default:
                    m_sMapIcon.gameObject.SetActive(true);
                    m_sUseMap.gameObject.SetActive(true);
                    break;
            }


            // Item-cost quests hide the AP label. AP-cost quests hide the map count and show the
            // battle's AP, or 0 when no battle entry was found.
            m_sAP.gameObject.SetActive(false);    
        }
        else
        {
            m_sMapNum.gameObject.SetActive(false);
            if (battleinfo == null)
            {
                m_sAP.text = "0";
            }
            else
            {
                m_sAP.text = battleinfo.ap.ToString();
            }
        }

    }

    // ステータスバッジ初期化
    public void SetBadge()
    {
        // An unplayed quest sits at section 1, and a cleared quest jumps to its saved section
        // count. Otherwise progress is one plus the number of leading cleared sections, stopping
        // at the first uncleared one, then clamped to the master scenario count. Four saved
        // sections with the first two cleared gives 3.
        m_sSaveInfo = GameStateManager.Quest.Find(m_sInfo.cn);

        int iprocess = 1;
		m_iProgress = 1;
        if (m_sSaveInfo != null && 0 < m_sSaveInfo.scenario.Length)    // すでにプレイしたことがある
        {
            if (0 < m_sSaveInfo.clear)  // クリア済みならon
            {
                iprocess = m_sSaveInfo.scenario.Length;
            }
            else
            {
                for ( int i = 0; i < m_sSaveInfo.scenario.Length; i++ )
                {
                    if ( 0 < m_sSaveInfo.scenario[i].clear )
                    {
                        iprocess++;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            if( 0 < iprocess )
            {
                iprocess = Mathf.Clamp(iprocess, 1, m_sInfo.scenario.Length );
            }

			m_iProgress = iprocess;

			Debug.Log( m_sSaveInfo.scenario.Length + " -> " + iprocess );

            // The new mark shows when progress has moved past the saved sections: two saved
            // sections both cleared, on an uncleared quest of five, gives 3 > 2. An unplayed quest
            // is always marked new.
            m_sNewIcon.gameObject.SetActive(iprocess > m_sSaveInfo.scenario.Length);
            m_sClearIcon.gameObject.SetActive(0 < m_sSaveInfo.clear);
        }
        else
        {
            m_sNewIcon.gameObject.SetActive(true);
            m_sClearIcon.gameObject.SetActive(false);
        }
    }

	// クエストがスタートした時の処理
	public void OnStart()
	{
		// 挑戦するクエストのアンロック確認
		if( false == UnlockManager.IsUnlock(MasterData.Unlock.Find(m_sInfo.unlock_cn), true,true,true,true,true,true))
		{
            // A locked quest shows the unlock popup and does not start. The visible-unlock entry
            // is added only when visible_unlock_cn is 0 or more. The debug flag lets a locked
            // quest start anyway.
            if (DebugSatatus.GetState(DebugSatatus.EType.eIGNORE_QUEST_ERR) == false)
            {
                Master.UnlockInfo lockinfo = MasterData.Unlock.Find(m_sInfo.unlock_cn);
                Master.UnlockInfo visibleinfo = null;

                if (0 <= m_sInfo.visible_unlock_cn)
                {
                    visibleinfo = MasterData.Unlock.Find(m_sInfo.visible_unlock_cn);
                }

                PopupUnlock.CreateUnlockPopup(lockinfo, visibleinfo, null);
                return;
            }
		}

        // プレゼント制限チェック
        GameStateManager.CheckCreatePresentLimitPopup(
            (PopupManager.Result)((EAction act) => 
	        {
				if (act == EAction.eCANCEL)
		        {
			        return;
		        }

				QuestWindow Quest_Window = UnityEngine.GameObject.FindObjectOfType<QuestWindow>();
				if (null != Quest_Window)
				{
					Quest_Window.StartQuest(m_sInfo.cn, m_iProgress);
				}
				return;
			}));

	}

	// 進捗コマ初期化
	private void InitPiece( int now, int max )
	{
		// Only one unit marker is shown, at the 0-based index of the current section.
		for( int i = 0; i < m_asUnitList.Length; i++ )
		{
			m_asUnitList[i].gameObject.SetActive( ( now == i ) );
		}

		// Squares up to the scenario count are shown and all reset to the plain sprite, then the
		// last becomes the goal: with 4 sections, squares 0 to 3 show and square 3 is the goal.
		for( int j = 0; j < m_asPieceList.Length; j++ )
		{
			m_asPieceList[j].gameObject.SetActive( ( j < max ) );
			UISprite sprite = m_asPieceList[j].gameObject.GetComponent<UISprite>();
			if( sprite != null )
			{
				sprite.spriteName = "masu";
			}
		}

		// ゴール枠
		UISprite spriteg = m_asPieceList[max - 1].gameObject.GetComponent<UISprite>();
		spriteg.spriteName = "masu_goal";
	}
}


// 元クエストコンポーネント
public class QuestInfoItemItem : QuestInfoItem
{
	public QuestItemTreasure[] m_asTreasureIcon;

	/// <summary>
	/// This variant has no scenario check and skips the progress track and lock, drawing the
	/// treasure row instead. SetBadge still runs first because SetTreasure reads the save record it
	/// loads.
	/// </summary>
	public override void Init( Master.QuestList info )
	{

		if( info == null )
		{
			return;
		}

		// 記憶探し初期
		m_sInfo = info;
		SetBadge();
		SetTreasure();
        SetParam();
		SetIcon();

	}
	private void SetTreasure()
	{
		// All treasure icons are hidden first, then one is shown per treasure entry, up to the
		// number of icon slots.
		for( int i = 0; i < m_asTreasureIcon.Length; i++ )
		{
			m_asTreasureIcon[i].gameObject.SetActive( false );
		}

		for( int j = 0; j < m_sInfo.treasure.Length; j++ )
		{
			if( m_asTreasureIcon.Length <= j )
			{
				break;
			}

			bool bget = false;
			if( m_sSaveInfo != null && m_sSaveInfo.treasure != null )
			{
				foreach( QuestCollectInfo col in m_sSaveInfo.treasure )
				{
					// Treasure numbers in the save record are 1-based, so slot j matches entry no
					// j + 1. Only a positive count marks it as found.
					if( col.no == ( j + 1 ) && 0 < col.count )
					{
						bget = true;
						break;
					}
				}
			}

			m_asTreasureIcon[j].gameObject.SetActive( true );
			m_asTreasureIcon[j].Init( m_sInfo.treasure[j].icon, bget );
		}
	}
}

// 宝アイコン
public class QuestItemTreasure : MonoBehaviour
{
	public UITexture m_sIcon;
	public GameObject m_goGetIcon;

	public void Init(int icon, bool get)
	{
        AttachAssetBundleTexture.Set(m_sIcon, GameStateManager.GetCommonIconTexturePath(icon), null, true);
		m_goGetIcon.SetActive( get );
	}

}
