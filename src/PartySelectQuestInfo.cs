/*
 * Fills a quest detail panel from master data: level, wave count, name, landform and type icons,
 * battle type texts, achievement icons, and a cost prompt. Init with arguments reads the given
 * quest and section; Init without them reads QuestManager's current Info and Scenario and always
 * shows the start button. StartQuest, unless a scene change, fade or network request is already
 * running, sends the party AI setting. Its ModifyParty callback advances the quest on progress.
 * Open replays tween group 1 and plays the window-open sound.
 */
using UnityEngine;

public class PartySelectQuestInfo : MonoBehaviour
{
    public UILabel m_sLevel;
    public UILabel m_sName;
    public UILabel m_sWave;
    public UILabel m_sInfo;

	//バトルタイプ（バトル情報に表示）
	public UILabel m_sQuestTypeName;
	//バトルタイプ（クエスト選択に表示）
	public UILabel m_sQuestTypeName2;
	//タイムアタック表示
	public UILabel m_sQuestTypeTimeattack;
	//バトルタイプ説明（クエスト選択に表示）
	public UILabel m_sQuestTypeDetail;
    public UISprite m_sLandform;
	public UISprite m_sQuestType;
	public GameObject	m_goStartButton;
	public UISprite[]	m_sAchievement;
    public UILabel      m_sUseAP;


    int m_iQuestID;
    int m_iSection;
    
    //仮初期化
    public void Init( int questID, int section, bool questStart = false )
    {
		//クエスト情報
		Master.QuestList   info  = MasterData.Quest.Find( questID );
	    // An unknown quest, or one without scenarios, returns with the panel unchanged.
	    if( info == null ||
	        info.scenario == null )
	    {
		    return;
	    }
        m_iQuestID = questID;
	    m_iSection = section;
	    //バトル情報
	    Master.ScenarioInfo scenerio = info.FindScenario(section);
	    Master.BattleInfo   battle   = MasterData.Quest.FindBattle(scenerio.battle);
        //情報の反映
	    m_sLevel.text = battle.level.ToString();
        m_sWave.text  = battle.wave.Length.ToString();
	    m_sName.text  = battle.name;
	    m_sLandform.spriteName = GameStateManager.GetLanformIcon(scenerio.landform);
	    m_sQuestType.spriteName = GameStateManager.GetBattleTypeIcon(battle.type);
	    //クエストタイプ情報
	    Master.BattleType type = MasterData.Quest.FindBattleType( battle.type );
	    if( type != null )
	    {
		    m_sQuestTypeName.text = type.name;
		    m_sQuestTypeName2.text = type.name;
		    m_sQuestTypeDetail.text = type.detail;
		    // The time-attack label appears only when the rule has a positive time limit; if the
		    // battle type is missing, all type labels keep their old text.
		    m_sQuestTypeTimeattack.gameObject.SetActive( battle.rule != null && 0 < battle.rule.time_limit );
	    }

		//クエストInfo表示
        m_sInfo.text = string.Empty;

		//表示する時のみ成就情報の表示
	    int iSize = Mathf.Clamp( battle.achieve.Length, 0, m_sAchievement.Length );
		// All slots are hidden first so icons from an earlier quest don't linger.
		for( int ii = 0; ii < m_sAchievement.Length; ++ii )
		{
			m_sAchievement[ii].gameObject.SetActive( false );
		}
		for( int ii = 0; ii < iSize; ++ii )
		{
			m_sAchievement[ii].gameObject.SetActive( true );
			m_sAchievement[ii].spriteName = "rn_bonus" + battle.achieve[ii].cn;
		}

	    // The info label and the start button are mutually exclusive, chosen by questStart.
	    m_sInfo.gameObject.SetActive( false == questStart );
	    m_goStartButton.SetActive( questStart );
		if( null != m_sUseAP )
		{
			Master.PriceInfo priceInfo = MasterData.Price.Find( info.price_cn );
			//価格情報があったら表示する
			bool isItemTicket = false;
			if( priceInfo != null )
			{
				// The first price item whose type is 901 gives a ticket prompt with its count;
				// without one, the AP prompt is used.
				for( int ii = 0; ii < priceInfo.item.Length; ++ii )
				{
					Master.ItemInfo item = MasterData.Item.Find(priceInfo.item[ii].cn);
					if (item.type == 901)   //チケット系で処理するよ
					{
						m_sUseAP.text = string.Format("{0}を{1}消費します。\r\nクエストをはじめますか？", item.name, priceInfo.item[ii].count);
						isItemTicket = true;
						break;
					}
				}
			}
			if( false == isItemTicket )
			{
				m_sUseAP.text = string.Format("APを{0}消費します。\r\nクエストをはじめますか？", battle.ap);
			}
			m_sUseAP.gameObject.SetActive( questStart );
		}
    }
	//仮初期化
	public void Init()
	{
		//クエスト情報
		Master.QuestList info = QuestManager.Info;
		if( info == null ||
			info.scenario == null )
		{
			return;
		}
		//バトル情報
		Master.ScenarioInfo scenerio = QuestManager.Scenario;
		Master.BattleInfo   battle   = MasterData.Quest.FindBattle(scenerio.battle);
		//情報の反映
		m_sLevel.text = battle.level.ToString();
		m_sWave.text  = battle.wave.Length.ToString();
		m_sName.text  = battle.name;
		m_sLandform.spriteName = GameStateManager.GetLanformIcon(scenerio.landform);
		m_sQuestType.spriteName = GameStateManager.GetBattleTypeIcon(battle.type);
		//クエストタイプ情報
		Master.BattleType type = MasterData.Quest.FindBattleType( battle.type );
		if( type != null )
		{
			m_sQuestTypeName.text = type.name;
			m_sQuestTypeName2.text = type.name;
			m_sQuestTypeDetail.text = type.detail;
			m_sQuestTypeTimeattack.gameObject.SetActive( battle.rule != null && 0 < battle.rule.time_limit );
		}
		
		//クエストInfo表示
		m_sInfo.text = string.Empty;
		
		//表示する時のみ成就情報の表示
		int iSize = Mathf.Clamp( battle.achieve.Length, 0, m_sAchievement.Length );
		for( int ii = 0; ii < m_sAchievement.Length; ++ii )
		{
			m_sAchievement[ii].gameObject.SetActive( false );
		}
		for( int ii = 0; ii < iSize; ++ii )
		{
			m_sAchievement[ii].gameObject.SetActive( true );
			m_sAchievement[ii].spriteName = "rn_bonus" + battle.achieve[ii].cn;
		}
		
		// This overload always shows the start mode.
		m_sInfo.gameObject.SetActive( false );
		m_goStartButton.SetActive( true );
		if( null != m_sUseAP )
		{
            Master.PriceInfo priceInfo = MasterData.Price.Find( info.price_cn );

			//価格情報があったら表示する
			bool isItemTicket = false;
			if( priceInfo != null )
			{
                for (int ii = 0; ii < priceInfo.item.Length; ++ii)
                {
                    Master.ItemInfo item = MasterData.Item.Find(priceInfo.item[ii].cn);
                    if (item.type == 901)   //チケット系で処理するよ
                    {
                        m_sUseAP.text = string.Format("{0}を{1}消費します。\r\nクエストをはじめますか？", item.name, priceInfo.item[ii].count);
                        isItemTicket = true;
                        break;
                    }
                }
			}
			if( false == isItemTicket )
			{
				m_sUseAP.text = string.Format("APを{0}消費します。\r\nクエストをはじめますか？", battle.ap);
			}
			m_sUseAP.gameObject.SetActive( true );
		}
	}

    public void Open()
    {
        // Reuses an existing UITweenReset if present, and resets its settings on every call.
        UITweenReset reset = NGUITools.AddMissingComponent<UITweenReset>(this.gameObject);
        reset.m_inChildren = true;
        reset.m_tweenGroup = 1;
        reset.ResetTween();

        Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_OPEN );

    }
	public void ModifyParty( EAction act )
	{
		// Any action other than progress leaves the quest where it is.
		if( act == EAction.ePROGRESS )
		{
			//進めたいならプレイヤーExpの情報を要求
			QuestManager.Next();
		}
	}

    public void StartQuest()
    {
		// Refuses while a scene change, fade or network request is running, so repeated taps can't
		// send duplicate requests.
		if( SceneChanger.IsExec || FadeController.IsExec || NetworkManager.IsExec() )
		{
			Debug.Log( "多重リクエスト" );
			return;
		}
		// ModifyParty receives the result of this request.
		NetworkManager.ModifyEnableAI(GameStateManager.Party, ModifyParty);
	}
}
