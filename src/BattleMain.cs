/*
 * Runs a single battle scene as a Unity component. Awake resets the shared character parameter
 * slots and finds the ground tiles. Start builds up to five BattlePlayer entries from the scene
 * objects Chara0 to Chara4 and applies terrain, leader-ability and benediction multipliers. Update
 * then steps a state machine from eMAIN through win or lose, result loading, continue and scene
 * end. Gesture handlers (tap, long press, drag, swipe, finger up) act only while the state is
 * eMAIN; they move, target or swap the selected player and trigger flick attacks. On a win the
 * mission report is sent first and its success callback sends the battle result, each resent after
 * one second on any other result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Master;

public class BattleMain : MonoBehaviour
{
	public bool debugSetting;

	/// <summary>
	/// Treasure drops gathered during the battle. The win report sends them as its treasure list,
	/// or as null when empty, and the mission report sends their count.
	/// </summary>
	[SerializeField]
	public List<DropTreasureInfo> m_drop = new List<DropTreasureInfo>();
	
	public BattleStats m_battleStats;
	
	public BattleCurtain m_battleCurtain;

	public BattleResultParam m_resultParam;

	public BattleDropItemUI m_dropUI;

	/// <summary>
	/// Awake fills this by finding scene objects named Bgbase_00, Bgbase_01 and so on, so the
	/// length set in the inspector decides how many tiles are looked up. ReturnStartGround indexes
	/// it by a player's m_lastGroundId.
	/// </summary>
	public BattleGround[] m_ground;

	/// <summary>
	/// Rebuilt in Awake and filled in Start in slot order 0 to 3, then the assist slot 4, skipping
	/// slots whose character id is 0. A list index therefore differs from the slot id once an
	/// earlier slot is empty.
	/// </summary>
	public List<BattlePlayer> m_playerArray;

	/// <summary>
	/// Emptied in Awake. The eWIN branch of Update acts only once this list is empty, and GameStart
	/// puts each listed enemy into eSTART.
	/// </summary>
	public List<BattleEnemy> m_enemyArray;

	public List<SWaveData> m_waveDataList;

	/// <summary>
	/// True while double speed is on. OnSkip toggles it together with a time scale of 2 or 1, and
	/// the unpause step at the end of Update restores 2 instead of 1 while it is set.
	/// </summary>
	private bool m_bSkip = false;

	public UIPlayTween m_skipButtonTween;

	public EBattleLandform m_landForm;

	public EBattleType m_rule = EBattleType.eNORMAL;

	public List<Master.BattleAbilityInfo> m_leaderAbilityList = new List<Master.BattleAbilityInfo>();

	/// <summary>
	/// One flag per ETutorial value, sized by eNUM. A flag is set once its tip has been shown, so
	/// DispTutorial shows each tip at most once per scene.
	/// </summary>
	private bool[] m_tutorialFlag = new bool[(int)ETutorial.eNUM];

	/// <summary>
	/// Passed to each player's Reset in eCONTINUE_RESET and cleared right after. It is set true
	/// only when the continue popup reports PopupRecovAP.UseItem equal to 1.
	/// </summary>
	private bool m_bContinueSkill = false;
	
	public bool m_bPause = false;

	/// <summary>
	/// Set by the second OnPause call. The end of Update then restores the time scale, clears
	/// m_bPause and returns to m_prevPauseState, so unpausing takes effect in the next Update
	/// rather than inside the call.
	/// </summary>
	private bool m_bReqPauseCancel = false;

	/// <summary>
	/// The state held when pause began, restored on unpause.
	/// </summary>
	private EState m_prevPauseState;

	/// <summary>
	/// Set when the win sequence starts. It stops that sequence from running twice, blocks the lose
	/// branch afterwards, and tells eEND_WAIT whether to leave the scene or offer a continue.
	/// </summary>
	private bool m_bWin = false;
	
	public bool m_bOption = false;

	public bool m_bRetireOn = false;

	public bool m_bSettingOn = false;

	/// <summary>
	/// States stepped by Update. eINIT, eSP_ATTACK, eSLOT, eCONTINUE_WAIT and eSCENE_END do nothing
	/// there and are left only when other code calls SetState. ePAUSE_MENU and eTUTORIAL_WAIT have
	/// no case at all.
	/// </summary>
	public enum EState
	{
		eINIT,
		eMAIN,
		eSP_ATTACK,
		eSLOT,
		eRETURN_WAIT,
		eWIN,
		eLOSE,
		eRESULT_LOAD,
		eRESULT_WAIT,
		eEND_WAIT,
		eCONTINUE_WAIT,
		eCONTINUE_INIT,
		eCONTINUE_RESET,
		eCONTINUE_RESET_WAIT,
		eTUTORIAL_WAIT,
		ePAUSE_MENU,
		eEND,
		eSCENE_END,
	}

	/// <summary>
	/// Tip ids passed as integers to the tutorial window. eNUM is not a tip but the count used to
	/// size m_tutorialFlag.
	/// </summary>
	public enum ETutorial
	{
		eWIN_LOSE,
		eCURSOR,
		eLINE,
		eSKILLGAUGE,
		eFLICK,
		eSKILL,
		eSTAN,
		eHP,
		eSTATUS,
		eELEMENT,
		eNUM
	}
	
	public EnemySpawn m_spawn;
	
	public GameObject m_winAnim;
	public GameObject m_loseAnim;

	private Animation m_anim;

	public GameObject m_pausePopup;
	
	/// <summary>
	/// Counts up in eEND_WAIT once the current animation has stopped. At 0.5 seconds the battle
	/// either ends or offers a continue.
	/// </summary>
	private float m_endWait = 0.0f;

	public bool IsSkip()
	{
		return m_bSkip;
	}
	
	public void SetOptionEnable()
	{
		m_bOption = true;
	}

	public void SetOptionDisable()
	{
		m_bOption = false;
	}

	public void SetRetireOn()
	{
		m_bRetireOn = true;
	}
	
	public void SetRetireOff()
	{
		m_bRetireOn = false;
	}

	public void SetSettingOn()
	{
		m_bSettingOn = true;
	}
	
	public void SetSettingOff()
	{
		m_bSettingOn = false;
	}

	/// <summary>
	/// Chain state. While SpChainActive is set, UpdateChainTime counts ChainTime down; at zero it
	/// resets ChainNum to 1 and clears the flag. Start sets these same starting values.
	/// </summary>
	public int ChainNum
	{
		get;
		set;
	}
	public float ChainTime
	{
		get;
		set;
	}
	public bool SpChainActive
	{
		get;
		set;
	}
	
	public int DropItemNum
	{
		get;
		set;
	}
	
	/// <summary>
	/// Starts at 1 in Start and is set to 0 on snowfield and iceberg terrain.
	/// </summary>
	public float SkillAddRate
	{
		get;
		set;
	}
	
	/// <summary>
	/// Benediction multipliers, 1 by default. SetWhaleBenediction replaces them with the
	/// benediction power divided by 10000, so a power of 12000 gives 1.2.
	/// </summary>
	public float WhaleAtkAddRate
	{
		get;
		set;
	}
	
	public float WhaleHpAddRate
	{
		get;
		set;
	}

	/// <summary>
	/// Item counts left in this battle, clamped to 0..99 from the inventory in Start. m_healItemNow
	/// and m_refreshItemNow keep the starting counts, and both reports send the difference as the
	/// number used.
	/// </summary>
	public int HealItem
	{
		get;
		set;
	}

	public int RefreshItem
	{
		get;
		set;
	}
	
	/// <summary>
	/// Stays 1 unless boost entry 1 has a close date the server time has not yet passed. In that
	/// case it is the boost power over 10000.
	/// </summary>
	public float DropBoostRate
	{
		get;
		set;
	}

	public BattleTargetMarker m_targetMarker;
	public BattleGroundMarker m_groundMarker;

	public BattleCharaInfo[] m_charaInfo;

	public BattleSpAttackDirection m_spAttackDir;
	
	public static readonly BattleCharaParam[] scTestChara = new BattleCharaParam[]
	{
        new BattleCharaParam("ルーク", 1, 100, 10, 10, 1.0f),
		new BattleCharaParam("ジョルジュ", 2, 100, 10, 10, 1.0f),
		new BattleCharaParam("ベルリオーズ", 6, 100, 10, 10, 1.0f),
		new BattleCharaParam("クローム", 5, 100, 10, 10, 1.0f),
		new BattleCharaParam("フレンド", 1, 100, 10, 10, 1.0f),
	};
	
	public static readonly BattleCharaParam[] scTutorialChara = new BattleCharaParam[]
	{
		new BattleCharaParam("ジョルジュ", 3, 100, 10, 10, 1.0f),
		new BattleCharaParam("雷火", 4, 100, 10, 10, 1.0f),
	};

	/// <summary>
	/// The player that gestures act on. Tap, UI select, drag start and long press set it; a
	/// finished move, attack or flick clears it.
	/// </summary>
	public BattlePlayer m_selectedChara = null;
	
	/// <summary>
	/// End points of the target line, which UpdateDispTargetLine keeps redrawing for half a second
	/// after an attack order.
	/// </summary>
	private BattleEnemy m_targetEnemy = null;
	
	private BattlePlayer m_lineBaseChara = null;
	
	/// <summary>
	/// The last object the drag passed over. The drag handler rebuilds the target markers only when
	/// the object under the finger changes.
	/// </summary>
	private GameObject m_selectObj = null;
	private GameObject m_targetEnemyUI = null;
	private GameObject m_targetPlayerUI = null;
	
	/// <summary>
	/// Up and left flick guides shown during a long press. A swipe, a long-press cancel or a drag
	/// end destroys them.
	/// </summary>
	private GameObject m_flickGuide_Up = null;
	private GameObject m_flickGuide_Left = null;

	public BattleCamera m_camera;

	public TutorialTipsWindow m_tutorialWindow;
	
	/// <summary>
	/// Seconds spent in eRETURN_WAIT; after one second the next wave starts.
	/// </summary>
	private float m_returnWait = 0.0f;

	/// <summary>
	/// Timer that lets TutorialCheck run its checks only every 0.5 seconds.
	/// </summary>
	private float m_tutorialTime = 0.0f;

	public UIButton m_optionRetire;

	/// <summary>
	/// Timer for terrain ticks: every 5 seconds in eMAIN, each player's UpdateTerrainEffect runs
	/// once.
	/// </summary>
	public float m_terrainEffWait = 0.0f;
	/// <summary>
	/// Set from the landform in Start. The player setup passes this field before the landform
	/// switch sets it, so Start passes it to every player a second time after the switch.
	/// </summary>
	private ETerrainEffect m_terrainEffect;

	private int m_healItemNow = 0;
	private int m_refreshItemNow = 0;

	public BattleResultManager m_result;
	
	public GameObject m_gridObj;

	public BattleBG m_bg;

	public BattleStartAnimation m_curtain;

	/// <summary>
	/// Only assigns the field, with no enter or exit handling. Each Update case does its own
	/// set-up.
	/// </summary>
	public void SetState(EState state)
	{
		m_state = state;
	}

	void Awake()
	{
		// Every shared parameter slot is replaced with a fresh object before any slot is filled,
		// so no slot keeps values from an earlier battle.
		for ( var i = 0 ; i < GameStateManager.m_battleCharaParam.Length ; i++)
		{
			GameStateManager.m_battleCharaParam[i] = new BattleCharaParam();
		}
		
		GameStateManager.m_battleFriendParam = new BattleCharaParam();
		// Slot 0 always uses SetParam(1). Slots 1 and 2 use the tutorial setup for tutorial
		// battles 3 to 5, and SetParam otherwise, including when no quest battle is set.
		GameStateManager.m_battleCharaParam[0].SetParam(1);
		
		if (QuestManager.Battle == null)
		{
			GameStateManager.m_battleCharaParam[1].SetParam(2);
			GameStateManager.m_battleCharaParam[2].SetParam(3);
		}
		else if (QuestManager.Battle.type == (int)EBattleType.eTUTORIAL_3 || QuestManager.Battle.type == (int)EBattleType.eTUTORIAL_4 || QuestManager.Battle.type == (int)EBattleType.eTUTORIAL_5)
		{
			GameStateManager.m_battleCharaParam[1].SetTutorialParam(1);
			GameStateManager.m_battleCharaParam[2].SetTutorialParam(2);
		}
		else
		{
			GameStateManager.m_battleCharaParam[1].SetParam(2);
			GameStateManager.m_battleCharaParam[2].SetParam(3);
		}
		// Slot 3 uses SetParam(4); slot 4, the assist slot, is filled by SetParamAssist.
		GameStateManager.m_battleCharaParam[3].SetParam(4);
		
		GameStateManager.m_battleCharaParam[4].SetParamAssist();
		
		for (int i = 0 ; i < m_ground.Length ; i++)
		{
			// The D2 format pads the index, so tile 3 is looked up as Bgbase_03. The scene needs
			// one such object per array entry.
			string next = "Bgbase_" + string.Format("{0:D2}" , i);
			m_ground[i] = GameObject.Find(next).GetComponent<BattleGround>();
		}
		
		m_enemyArray = new List<BattleEnemy>();
		m_playerArray = new List<BattlePlayer>();
		
		SetGridDisp( GameStateManager.Option.DispGrid );
		
		// Added at runtime rather than assigned in the inspector. The win sequence calls
		// SetBattleResult on it, and the win report reads GetBattleBonusList from it.
		m_resultParam = gameObject.AddComponent<BattleResultParam>();
		
		DropBoostRate = 1.0f;
		
		// The boost applies only while its close date parses to a time at or after the server's
		// current time. For example, a power of 15000 gives a rate of 1.5.
		BoostData data = GameStateManager.Boost.Find(1);
		if (data != null && data.close_date != null && data.close_date != string.Empty)
		{
			DateTime closeTime = DateTime.Parse( data.close_date );
			if (closeTime >= GameStateManager.GetServerNow())
			{
				DropBoostRate = data.power / 10000.0f;
			}
		}
	}
	
	public void SetGridDisp(bool disp)
	{
		m_gridObj.SetActive( disp );
	}

	[SerializeField]
	public UILabel m_battleLimitTimeLabel;
	/// <summary>
	/// Full time limit for time attack: 120 seconds unless the quest rule gives a positive
	/// time_limit. It is restored on every continue.
	/// </summary>
	[SerializeField]
	private float m_battleSettingLimitTime = 120.0f;
	/// <summary>
	/// Remaining time, counted down by UpdateTimeLimit.
	/// </summary>
	public float m_battleLimitTime = 0.0f;

	[SerializeField]
	public UISprite m_loseSprite;
	
	[SerializeField]
	public GameObject m_whaleTextObj;
	
	[SerializeField]
	public UISprite m_whaleObj;
	
	[SerializeField]
	public UILabel m_whaleTitle;
	
	[SerializeField]
	public UILabel m_whaleDetail;
	
	[SerializeField]
	public UISprite m_whaleIcon;
	
	[SerializeField]
	public UILabel m_whaleCount;
	
	/// <summary>
	/// Starts at eINIT, where Update does nothing until other code moves it on.
	/// </summary>
	public EState m_state = EState.eINIT;

	void Start()
	{
		Sound_Manager.SE.LoadBattleSE();
		
		// Sets the long-press duration from the flick wait option before any gesture can arrive.
		SetLongPressTime();
		
		// With no quest battle the rule is eNORMAL. A time-attack quest also shows the timer label
		// and sets the starting time.
		if (QuestManager.Battle != null)
		{
			if (QuestManager.Battle.type == (int)EBattleType.eTIME_ATTACK)
			{
				m_rule = EBattleType.eTIME_ATTACK;
				m_battleLimitTimeLabel.gameObject.SetActive(true);
				if (QuestManager.Battle.rule.time_limit > 0)
				{
					m_battleSettingLimitTime = QuestManager.Battle.rule.time_limit;
				}
				else
				{
					m_battleSettingLimitTime = 120.0f;
				}
				m_battleLimitTime = m_battleSettingLimitTime;
				SetTimeLimit( m_battleLimitTime );
			}
			else
			{
				m_rule = (EBattleType)QuestManager.Battle.type;
			}
		}
		else
		{
			m_rule = EBattleType.eNORMAL;
		}
		
		// Tutorial battles also disable the retire button.
		GameStateManager.IsTutorial = BattleDefine.IsTutorialBattle( m_rule );
		
		if (BattleDefine.IsTutorialBattle( m_rule ))
		{
			m_optionRetire.isEnabled = false;
		}
		
		int friendId = 0;
		int baseId = 0;
		
		// Slots 0 to 3 map to the scene objects Chara0 to Chara3 and to the m_charaInfo entry of
		// the same index. A slot whose character id is 0 hides both its object and its info panel.
		for ( int i = 0 ; i < 4 ; i++)
		{
			GameObject charaObj = GameObject.Find("Chara" + i);
			if (charaObj)
			{
				if (GameStateManager.m_battleCharaParam[i].m_charaId > 0)
				{
					BattlePlayer player = charaObj.GetComponent<BattlePlayer>();
					m_playerArray.Add( player );
					player.SetCharaParam( GameStateManager.m_battleCharaParam[i] );
					player.SetCharaInfo(m_charaInfo[i]);
					player.SetStartGroundId( GameStateManager.m_battleCharaParam[i].m_formationId );
					player.Init();
					
					m_charaInfo[i].Init(player);
					player.SetSlotId(i);
					
					Sound_Manager.VO.LoadBattleVo( GameStateManager.m_battleCharaParam[i].m_charaId );
					
					player.SetTerrainEffect( m_terrainEffect );

					// Tutorial battles 1 and 2 start with special attacks off. TutorialCheck turns
					// slot 0 back on at wave 2 of tutorial 2.
					if (m_rule == EBattleType.eTUTORIAL_1 || m_rule == EBattleType.eTUTORIAL_2)
					{
						m_charaInfo[i].SetSpAttackEnable( false );
					}
				}
				else
				{
					charaObj.SetActive( false );
					m_charaInfo[i].gameObject.SetActive( false );
				}
			}
		}

		// Slot 4 is the assist character. With an assist id, the follow UI prefab depends on the
		// matching entry: a missing entry or type 3 gets the guest set; correlation 1 gets the
		// friend set and records its character for the curtain; any other gets the guest set.
		// Without an assist id, the guest set is registered with a last argument of -1 instead of
		// 0.
		GameObject friendObj = GameObject.Find("Chara" + 4);

		if (friendObj)
		{
			if (GameStateManager.m_battleCharaParam[4].m_charaId > 0)
			{
				BattlePlayer player = friendObj.GetComponent<BattlePlayer>();
				
				m_playerArray.Add( player );
				
				player.SetCharaParam( GameStateManager.m_battleCharaParam[4] );

				if (QuestManager.AssistID > 0)
				{
					AssistCandidateUserInfo info = QuestManager.AssistList.Find( x => x.user.id == QuestManager.AssistID);
					// The icon and name are set only when the AssistID is found in AssistList.
					if (info != null)
					{
						m_charaInfo[4].SetFriendIcon( (EAssistType)info.type );
						player.SetCharaName( info.user.name );
					}
					
					GameObject obj;
					if (info == null || info.type == 3) //ゲスト
					{
						obj = Instantiate (Resources.Load ("Battle/btl_up_guest_set")) as GameObject;
					}
					else if (info.correlation == 1) // 協力者
					{
						friendId = info.chara.cn;
						obj = Instantiate (Resources.Load ("Battle/btl_up_friend_set")) as GameObject;
					}
					else
					{
						obj = Instantiate (Resources.Load ("Battle/btl_up_guest_set")) as GameObject;
					}
			
					FollowUIManager.Regist( player.gameObject, obj, new Vector3(0.0f, 0.8f, -1.0f), 0 );
				}
				else
				{
					GameObject obj = Instantiate (Resources.Load ("Battle/btl_up_guest_set")) as GameObject;
			
					FollowUIManager.Regist( player.gameObject, obj, new Vector3(0.0f, 0.8f, -1.0f), -1 );
				}

				player.SetCharaInfo(m_charaInfo[4]);
				player.SetStartGroundId( QuestManager.AssistPosition ); // init前におく
				player.Init();
				m_charaInfo[4].Init(player);
				player.SetSlotId(4);
				Sound_Manager.VO.LoadBattleVo( GameStateManager.m_battleCharaParam[4].m_charaId );
				player.SetTerrainEffect( m_terrainEffect );
			}
			else
			{
				friendObj.SetActive( false );
				m_charaInfo[4].gameObject.SetActive( false );
			}
		}
		
		// Counts above 99 are shown and used as 99. With no inventory, both items start at zero.
		if (GameStateManager.Inventory != null)
		{
			HealItem = Mathf.Clamp( GameStateManager.Inventory.GetItemCount((int)EItem.eHP_HEAL), 0, 99 );
			RefreshItem = Mathf.Clamp( GameStateManager.Inventory.GetItemCount((int)EItem.eSTATUS_HEAL), 0, 99 );
		}
		else
		{
			HealItem = 0;
			RefreshItem = 0;
		}
		m_healItemNow = HealItem;
		m_refreshItemNow = RefreshItem;

		// Refreshing the labels here also disables any item button whose count is zero.
		UpdateHealItemInfo();
		UpdateRefreshItemInfo();

		//Scenarioデータから読み込むように(地形、気候(朝/夕/夜))
		int zone = QuestManager.Scenario.timezone;
		int form = QuestManager.Scenario.landform;
		// The landform indexes BattleDefine.scMapData for both the background id and the start
		// curtain id.
		m_bg.Init(BattleDefine.scMapData[form].m_bgId, zone);
		
		// baseId comes from the first entry of m_playerArray. friendId stays 0 unless the assist
		// entry has correlation 1.
		baseId = m_playerArray[0].m_param.m_charaId;
		m_curtain.Init(BattleDefine.scMapData[form].m_curtainId, zone, baseId, friendId);
		
		ChainNum = 1;
		ChainTime = 0.0f;
		SpChainActive = false;
		DropItemNum = 0;
		SkillAddRate = 1.0f;
		
		// Leader abilities must be read before AddLeaderAilment below, which passes the summed
		// weapon element rate to every player.
		SetLeaderAbilityInfo();

		//ホエール
		SetWhaleBenediction();

		// Snowfield and iceberg set SkillAddRate to 0. Volcano, desert and cave set the terrain
		// effect, which the loop below then passes to every player.
		m_landForm = (EBattleLandform)form;

		switch ( (EBattleLandform)form )
		{
		case EBattleLandform.eSNOWFIELD:
		case EBattleLandform.eICEBERG:
			SkillAddRate = 0.0f;
			GameEffectManager.Instance.CreateEffect( EBattleEffect.eTERRAIN_SNOW, null );
			break;
		case EBattleLandform.eVOLCANO:
			GameEffectManager.Instance.CreateEffect( EBattleEffect.eTERRAIN_VOLCANO, null );
			m_terrainEffect = ETerrainEffect.eVOLCANO;
			break;
		case EBattleLandform.eDESERT:
			m_terrainEffect = ETerrainEffect.eDESERT;
			break;
		case EBattleLandform.eCAVE:
			m_terrainEffect = ETerrainEffect.eCAVE;
			break;
		}
		
		foreach( BattlePlayer player in m_playerArray )
		{
			if (player != null)
			{
				player.SetTerrainEffect( m_terrainEffect );
			}
		}
		
		AddLeaderAilment();
		
		// The spawner and stats are initialised only after all players exist.
		m_spawn.Init();

		m_battleStats.Init();
		
		// The boss rule plays the big boss tune and every other rule the normal battle tune, both
		// with the same other arguments.
		if (m_rule == EBattleType.eBOSS)
		{
			Sound_Manager.BGM.Play( EBGMKind.eBGM_BATTLE_BIGBOSS, 0.5f, true );
		}
		else
		{
			Sound_Manager.BGM.Play( EBGMKind.eBGM_BATTLE_NORMAL, 0.5f, true );
		}
		
	}
	
	/// <summary>
	/// Applies one HP buff rate to each non-null player.
	/// </summary>
	private void CharaSetHpBuffAll(float rate)
	{
		foreach( BattlePlayer player in m_playerArray )
		{
			if (player != null)
			{
				player.SetHpBuff( rate );
			}
		}
	}
	
	/// <summary>
	/// Resets both benediction rates and the HP buff to 1 and hides the benediction UI. It then
	/// applies the last benediction info only when its count is positive. It runs again on every
	/// continue, so the buff is reapplied after the players are reset.
	/// </summary>
	private void SetWhaleBenediction()
	{
		WhaleAtkAddRate = 1.0f; //デフォルト倍率:1
		WhaleHpAddRate = 1.0f; //デフォルト倍率:1
		CharaSetHpBuffAll( 1.0f );
		
		//Scenario一覧より最後に遊んだデータ検索
		BenedictionInfo info = QuestManager.LastBenedictionInfo;
		
		m_whaleObj.gameObject.SetActive(false);
		m_whaleTextObj.SetActive(false);
		
		if (info != null)
		{
			if (info.count > 0)
			{
				//クエストにホエール設定あり
				EBenedictionEffect effect = GameStateManager.GetBenedictionEffect( info.cn );
				// Master data is looked up by info.cn and then by ben.price_cn. Both icons use the
				// first item of the price.
				Master.BenedictionInfo ben = MasterData.Benediction.Find( info.cn );
				Master.PriceInfo price = MasterData.Price.Find( ben.price_cn );
				
				m_whaleCount.text = "あと" + info.count + "回";
				m_whaleIcon.spriteName = GameStateManager.GetItemIconSpriteName( price.item[0].cn ); //価格はアイテム1種
				m_whaleObj.spriteName = GameStateManager.GetItemIconSpriteName( price.item[0].cn ); //価格はアイテム1種
				m_whaleTitle.text = ben.name;
				m_whaleDetail.text = ben.detail;
				
				// A power of 13000 becomes 1.3. eATK_UP sets only the attack rate, eHP_UP only the
				// HP rate and buff, and eHP_ATK_UP both. eEXP_UP leaves the UI shown with no rate
				// change, and any other effect hides it again.
				float power = ben.power / 10000.0f;
				
				m_whaleObj.gameObject.SetActive(true);
				m_whaleTextObj.SetActive(true);

				switch ( effect )
				{
				case EBenedictionEffect.eATK_UP:
					//攻撃アップ
					WhaleAtkAddRate = power;
					break;
				case EBenedictionEffect.eHP_UP:
					//HPアップ
					WhaleHpAddRate = power;
					CharaSetHpBuffAll( WhaleHpAddRate );
					break;
				case EBenedictionEffect.eHP_ATK_UP:
					//HP＆攻撃アップ
					WhaleAtkAddRate = power;
					WhaleHpAddRate = power;
					CharaSetHpBuffAll( WhaleHpAddRate );
					break;
				case EBenedictionEffect.eEXP_UP:
					//未実装
					break;	
				default:
					m_whaleObj.gameObject.SetActive(false);
					m_whaleTextObj.SetActive(false);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Shows the tip only the first time per scene, then marks it.
	/// </summary>
	public void DispTutorial( ETutorial tutorial )
	{
		if (!m_tutorialFlag[(int)tutorial])
		{
			m_tutorialWindow.DispTutorial( (int)tutorial );
			m_tutorialFlag[(int)tutorial] = true;
		}
	}

	/// <summary>
	/// True once the tip has been shown.
	/// </summary>
	public bool IsEndTutorial( ETutorial tutorial )
	{
		return m_tutorialFlag[(int)tutorial];
	}

	/// <summary>
	/// Runs the current state's step first. Then, in any state, it redraws the timed target line,
	/// updates target area collisions and applies a pending unpause.
	/// </summary>
	void Update()
	{
		switch (m_state)
		{
		case EState.eINIT:
			break;
		case EState.eMAIN:
			TutorialCheck();

			// deadNum counts every dead member. playerDead is set only by a dead member whose type
			// is not ePLAYER.
			int deadNum = 0;
			bool playerDead = false;
			
			foreach(BattlePlayer player in m_playerArray)
			{
				if (player.IsDead())
				{
					deadNum++;
					if (player.m_param.m_charaType != BattleCharaParam.ECharaType.ePLAYER)
					{
						playerDead = true;
					}
				}
			}

			// Survival loses on the first death and guard when a non-ePLAYER member dies. Every
			// other rule loses only when all members are dead: with 5 members and 4 dead, the
			// normal rule goes on while survival has already lost.
			if (m_rule == EBattleType.eSURVIVAL)
			{
				if (deadNum >= 1)
				{
					SetState(EState.eLOSE);
				}
			}
			else if (m_rule == EBattleType.eGUARD)
			{
				if (playerDead)
				{
					SetState(EState.eLOSE);
				}
			}
			else
			{
				if (deadNum >= m_playerArray.Count)
				{
					SetState(EState.eLOSE);
				}
			}

			// The timer may itself request eLOSE; the rest of this step still runs in the same
			// frame.
			if (m_rule == EBattleType.eTIME_ATTACK)
			{
				UpdateTimeLimit();
			}

			// Time.deltaTime is scaled, so battle time runs twice as fast during skip and stops
			// while paused.
			m_battleStats.BattleTime += Time.deltaTime;
			
			// At 60 fps the wait reaches 5.0 after about 300 frames. Each player then ticks once
			// and the timer restarts from zero, dropping any overshoot.
			if (m_terrainEffWait >= 5.0f)
			{
				foreach(BattlePlayer player in m_playerArray)
				{
					player.UpdateTerrainEffect();
				}
				m_terrainEffWait = 0.0f;
			}
			else
			{
				m_terrainEffWait += Time.deltaTime;
			}
			
			UpdateChainTime();
			break;
		case EState.eSP_ATTACK:
			break;
		case EState.eSLOT:
			break;
		case EState.eRETURN_WAIT:
			// After one second the spawner moves to the next wave, and both the spawner and the
			// battle return to main.
			if (m_returnWait >= 1.0f)
			{
				m_returnWait = 0.0f;
				m_spawn.NextWave();
				m_spawn.SetSpawnState(EnemySpawn.ESpawnState.eMAIN);
				SetState(EState.eMAIN);
			}
			else
			{
				m_returnWait += Time.deltaTime;
			}
			
			break;
		case EState.eWIN:
			// The win sequence waits until every enemy is gone and runs once, guarded by m_bWin.
			// It hides the pause popup, resets to normal speed, starts the win animation and
			// music, queues the result scene and starts the report chain with the mission report.
			if (m_winAnim && m_enemyArray.Count == 0 && !m_bWin)
			{
				m_pausePopup.SetActive(false);
				
				m_resultParam.SetBattleResult();
				
				m_bWin = true;

				Time.timeScale = 1.0f;
				if (m_bSkip)
				{
					m_skipButtonTween.Play(true);
				}
				m_bSkip = false;

				m_winAnim.SetActive(true);
				m_anim = m_winAnim.GetComponent<Animation>();
				
				Sound_Manager.SE.PlaySE( ESEBattleKind.eWIN_JINGLE, false );

				Sound_Manager.BGM.Play( EBGMKind.eBGM_BATTLE_RESULT, 0.0f , false);


				// The clear voice plays only when the first listed player's character id is above
				// 1.
				int charaId = m_playerArray[0].m_param.m_charaId;
				
				if (charaId > 1)
				{
					Sound_Manager.VO.PlayBattleVoice( EVoiceBattleKind.eCLEAR, charaId, false );
				}

				foreach ( BattlePlayer player in m_playerArray )
				{
					player.SetWin();
				}
				
				SceneChanger.Add(ESceneID.eBATTLE_RESULT, false);

				SendBattleFinishMissionInfo();
				
			}
			break;
		case EState.eLOSE:
			// Skipped once a win has started. The lose object is switched off and on again, its
			// animation is played, and eEND_WAIT waits for it to finish.
			if (m_loseAnim && !m_bWin)
			{
				Sound_Manager.SE.PlaySE( ESEBattleKind.eLOSE_JINGLE, false );

				m_loseAnim.SetActive(false);
				m_loseAnim.SetActive(true);
				m_anim = m_loseAnim.GetComponent<Animation>();
				
				m_anim.Play();

				SetState(EState.eEND_WAIT);
			}
			break;
		// Entered from BattleFinishEnd after the win report succeeds. It waits for the win
		// animation and any level load, then finds the result manager in the scene and starts it.
		case EState.eRESULT_LOAD:
			if (!m_anim.isPlaying && !Application.isLoadingLevel)
			{
				m_result = FindObjectOfType<BattleResultManager>();
				m_result.BllingIn();
				SetState(EState.eRESULT_WAIT);
			}
			break;
		case EState.eRESULT_WAIT:
			if (m_result.IsEnd)
			{
				SetState(EState.eEND_WAIT);
			}
			break;
		// Half a second after the current animation stops, a win requests the release scene and
		// ends. A loss freezes time, opens the popups through BattleLose and waits in
		// eCONTINUE_WAIT for their callbacks.
		case EState.eEND_WAIT:
			if (!m_anim.isPlaying)
			{
				if (m_endWait >= 0.5f)
				{
					if (m_bWin)
					{
						SceneChanger.Request(ESceneID.eRELEASEBATTLE, false);

						GameStateManager.IsBattleGiveup = false;

						SetState(EState.eEND);
					}
					else
					{
						Time.timeScale = 0.0f;
						
						BattleLose();

						SetState(EState.eCONTINUE_WAIT);
					}
				}
				else
				{
					m_endWait += Time.deltaTime;
				}
			}
			break;
		case EState.eCONTINUE_WAIT:
			break;
		// Continue sequence: wait for the curtain to close; reset the players, the benediction and
		// the spawner and open the curtain; once it is open, return to main with every player
		// idle.
		case EState.eCONTINUE_INIT:
			if (m_battleCurtain.OutEnd())
			{
				SetState(EState.eCONTINUE_RESET);
			}
			break;
		case EState.eCONTINUE_RESET:
			foreach(BattlePlayer player in m_playerArray)
			{
				player.Reset( m_bContinueSkill );
			}

			SetWhaleBenediction();
			
			m_bContinueSkill = false;

			m_spawn.ContinueReset();

			m_battleCurtain.InAnimation();

			SetState(EState.eCONTINUE_RESET_WAIT);
			
			// A time-attack continue restores the full time and the first lose sprite, which the
			// time-over path had replaced.
			if (m_rule == EBattleType.eTIME_ATTACK)
			{
				m_battleLimitTime = m_battleSettingLimitTime;
				m_loseSprite.spriteName = "dir_txt_lose_01";
				SetTimeLimit( m_battleLimitTime );
			}
			
			Debug.Log("Continue");

			break;
		case EState.eCONTINUE_RESET_WAIT:
			if (m_battleCurtain.InEnd())
			{
				SetState(EState.eMAIN);
				//その場待機
		        foreach( BattlePlayer player in m_playerArray )
	            {
					player.SetState( BattleCharacter.EState.eIDLE, false );
				}  
			}
			break;
		// Releases the battle sounds and moves on at once, so this runs for a single frame.
		case EState.eEND:
			Sound_Manager.SE.ReleaseBattleSE();
			Sound_Manager.VO.ReleaseBattleVo();
			SetState(EState.eSCENE_END);
			break;
		case EState.eSCENE_END:
			break;
		}
		
		UpdateDispTargetLine();

		BattleTargetAreaCol.UpdateTargetAreaCol();
		
		// Unpausing restores double speed if skip was on, otherwise normal speed.
		if (m_bReqPauseCancel)
		{
			//pauseclose
			if (m_bSkip)
			{
				Time.timeScale = 2.0f;
			}
			else
			{
				Time.timeScale = 1.0f;
			}
			m_bPause = false;
			SetState(m_prevPauseState);
			m_bReqPauseCancel = false;
		}
		
	}
	
	/// <summary>
	/// Callback of the win report. Success goes on to result loading; any other result resends the
	/// report by name through Invoke after one second.
	/// </summary>
	private void BattleFinishEnd(EAction result)
	{
		if (result == EAction.ePROGRESS)
		{
			//帰還処理
			SetState( EState.eRESULT_LOAD );
		}
		else
		{
			Invoke("SendBattleFinishInfo", 1.0f);
		}
	}
	
	void SendBattleFinishInfo()
	{
		UseInfo info = new UseInfo();
		info.item = new List<UseInfo.Item>();
		
		// Used count is the starting count minus the current count: starting with 5 and having 3
		// left sends 2. An entry is added whenever the starting count was positive, even with none
		// used, and info becomes null when neither item was held at the start.
		int healItemUseNum = m_healItemNow - HealItem;
		int refreshItemUseNum = m_refreshItemNow - RefreshItem;
		
		bool useItem = false;
		
		if (m_healItemNow > 0)
		{
			UseInfo.Item item = new UseInfo.Item();
			item.item_cn = (int)EItem.eHP_HEAL;
			item.item_count = healItemUseNum;
			info.item.Add( item );
			useItem = true;
		}
		
		if (m_refreshItemNow > 0)
		{
			UseInfo.Item item = new UseInfo.Item();
			item.item_cn = (int)EItem.eSTATUS_HEAL;
			item.item_count = refreshItemUseNum;
			info.item.Add( item );
			useItem = true;
		}
		
		if (!useItem)
		{
			info = null;
		}

		// Golg and alchemy totals are added only when positive; either drop list is sent as null
		// when empty.
		DropInfo dropInfo = new DropInfo();
		List<DropItemInfo> dropItems = new List<DropItemInfo>();

		if (m_battleStats.GolgNum > 0)
		{
			DropItemInfo dropItem = new DropItemInfo();
			dropItem.cn = (int)EItem.eGOLG;
			dropItem.total_count = m_battleStats.GolgNum;
			dropItems.Add( dropItem );
		}
		
		if (m_battleStats.AlchemyNum > 0)
		{
			DropItemInfo dropItem = new DropItemInfo();
			dropItem.cn = (int)EItem.eALCHEMY_POINT;
			dropItem.total_count = m_battleStats.AlchemyNum;
			dropItems.Add( dropItem );
		}
		
		dropInfo.treasure = (m_drop.Count > 0) ? m_drop : null;
		dropInfo.item = (dropItems.Count > 0) ? dropItems : null;

		// Each ePLAYER member with a character id above 1 gets the add value, or the dead value if
		// its dead count is above 0. Members of other types are not included.
		FavParamList favInfo = new FavParamList();
		foreach(BattlePlayer player in m_playerArray)
		{
			if (player && player.m_param.m_charaType == BattleCharaParam.ECharaType.ePLAYER && player.m_param.m_charaId > 1)
			{

				int add = BattleDefine.scFriendlyAddValue;
				if (player.GetDeadNum() > 0)
				{
					add = BattleDefine.scFriendlyDeadValue;
				}
				favInfo.Add( player.m_param.m_charaId, add );
			}
		}
		
		// Only cleared bonus ids are sent; an empty list goes as null.
		List<int> bonusClear = new List<int>();
		BattleResultParam.BattleBonusResult[] conditions = m_resultParam.GetBattleBonusList();
		foreach( BattleResultParam.BattleBonusResult result in conditions )
		{
			if (result.clear)
			{
				bonusClear.Add( (int)result.bonusId );
			}
		}
		
		// Battle time is sent in whole milliseconds, so 83.4567 seconds becomes 83456. The wave
		// sent is the zero-based wave id plus one.
		int battleTime = (int)(m_battleStats.BattleTime * 1000.0f);
		Debug.Log("Time : " + battleTime);
		Debug.Log("Wave : " + (m_spawn.m_waveId + 1));

		QuestManager.BattleWin( dropInfo, 
			info,
			(bonusClear.Count > 0) ? bonusClear : null,
			(favInfo.friendly.Count > 0) ? favInfo : null,
			new APIResult( BattleFinishEnd ),
			battleTime,
		    m_spawn.m_waveId + 1 );
        
	}

	/// <summary>
	/// Callback of the mission report. Success sends the win report next; any other result resends
	/// the mission report after one second.
	/// </summary>
	private void BattleFinishMissionEnd(EAction result)
	{
		if (result == EAction.ePROGRESS)
		{
			//続きの処理へ
			SendBattleFinishInfo();
		}
		else
		{
			Invoke("SendBattleFinishMissionInfo", 1.0f);
		}
	}

	/// <summary>
	/// Gathers the m_battleStats counters and item use for the mission report; lists with no
	/// entries are sent as null. Item use is computed as in SendBattleFinishInfo.
	/// </summary>
	private void SendBattleFinishMissionInfo()
	{
        Debug.Log("BattleFinishMission");

        //撃破敵数
        int defeatEnemyNum = m_battleStats.DefeatEnemyNum;

        //撃破敵情報
        List<BattleMissionEnemyInfo> defeatEnemyInfoList = (m_battleStats.m_defeatEnemyInfoList.Count > 0) ? m_battleStats.m_defeatEnemyInfoList : null;

        //入手ドロップ宝箱数
        int dropBoxNum = m_drop.Count;

        //使用回復薬数
        int useHealItemNum = m_healItemNow - HealItem;

        //使用品質改善剤数
        int useRefreshItemNum = m_refreshItemNow - RefreshItem;

        //オートフリック使用回数
        int autoFlickNum = m_battleStats.UseFlickCount;

        //オート戦闘使用回数
        int autoBattleNum = m_battleStats.UseSkillCount;

        //連携攻撃発動内容
        List<BattleMissionChainInfo> chainInfoList = (m_battleStats.m_chainList.Count > 0) ? m_battleStats.m_chainList : null;

        //敵の弱点攻撃ヒット回数
        int weakPointAttackNum = m_battleStats.WeakPointAttack;

        //ガード回数
        int guardNum = m_battleStats.ShieldGuardCount;

        //シールド破壊数
        int shieldBreakNum = m_battleStats.ShieldBreakNum;

        //直接攻撃回数
        int charaSecondAttackNum = m_battleStats.DirectAttackCount;

        //ボーナスクリア条件情報
        List<BattleMissionConditionInfo> conditionInfoList = (m_battleStats.m_conditionList.Count > 0) ? m_battleStats.m_conditionList : null;
        
        QuestManager.BattleFinishMission(
            //撃破敵数
            defeatEnemyNum,
            //撃破敵情報
            defeatEnemyInfoList,
            //入手ドロップ宝箱数
            dropBoxNum,
            //使用回復薬数
            useHealItemNum,
            //使用品質改善剤数
            useRefreshItemNum,
            //オートフリック使用回数
            autoFlickNum,
            //オート戦闘使用回数
            autoBattleNum,
            //連携攻撃発動内容
            chainInfoList,
            //敵の弱点攻撃ヒット回数
            weakPointAttackNum,
            //ガード回数
            guardNum,
            //シールド破壊数
            shieldBreakNum,
            //直接攻撃回数
            charaSecondAttackNum,
            //ボーナスクリア条件情報
            conditionInfoList,
            new APIResult(BattleFinishMissionEnd)
        );
	}

	/// <summary>
	/// True from the start of a long press until a cancel, a swipe or a drag end. OnDrag ignores
	/// drags while it is set, and OnSwipe acts only while it is set.
	/// </summary>
	public bool m_longPress = false;
	
	/// <summary>
	/// Raised by finger up, LongPressCancel or a drag whose player can no longer act. LateUpdate
	/// handles it after all Update calls of the frame.
	/// </summary>
	private bool m_longPressCancel = false;

	/// <summary>
	/// Summed in whole points: a power of 500 gives 0.05, and times 100 that adds 5.
	/// </summary>
	public float m_leaderCriticalUp = 0.0f;

	/// <summary>
	/// Ends a long press and clears both flags. The selected player's flick ranges are hidden; if
	/// it is still waiting for heavy attack input, that input is cancelled and targeting is enabled
	/// again. Then the guides are removed and the background and all players fade back in.
	/// </summary>
	void LateUpdate()
	{
		if (m_longPressCancel)
		{
			m_longPress = false;
			m_longPressCancel = false;
			
			if (m_selectedChara)
			{
				m_selectedChara.UnDispFlickAttackRange();

				if (m_selectedChara.m_state == BattleCharacter.EState.eHEAVY_ATTACK_INPUT)
				{
					m_selectedChara.CancelHeavyAttackInput();
					m_selectedChara.ActiveTarget( true );
				}
			}

			if (m_flickGuide_Up)
			{
				Destroy(m_flickGuide_Up);
			}
			if (m_flickGuide_Left)
			{
				Destroy(m_flickGuide_Left);
			}

			m_bg.FadeIn( 0.3f, 1.5f );

			foreach ( var player in m_playerArray )
			{
				player.FadeIn(0.3f, 1.5f);
			}
		}
	}
	
	/// <summary>
	/// Sends each player that can act back to the tile at its m_lastGroundId.
	/// </summary>
	public void ReturnStartGround()
	{
		foreach( BattlePlayer player in m_playerArray )
		{
			if (player.IsActionPossible())
			{
				player.SetMoveToGround( m_ground[player.m_lastGroundId] );
			}
		}
	}
	
	/// <summary>
	/// Confirms giving up. Yes reports the time and wave, restores normal speed and goes straight
	/// to eEND; no clears the retire flag.
	/// </summary>
	public void OnGiveup()
	{
		PopupManager.CreateYesNo("中断してフィールドマップに\n戻りますか？\n※消費したAP及び地図は消費、\nまたは一部消費されます。",
		(EAction act) => {
			switch (act)
			{
			case EAction.ePROGRESS:
				int battleTime = (int)(m_battleStats.BattleTime * 1000.0f);
				Debug.Log("Time : " + battleTime);
				Debug.Log("Wave : " + (m_spawn.m_waveId + 1));
				
				QuestManager.Giveup( battleTime, m_spawn.m_waveId + 1 );
		
				Time.timeScale = 1.0f;
				if (m_bSkip)
				{
					m_skipButtonTween.Play(true);
				}
				m_bSkip = false;
		
				SetState( EState.eEND );
				break;
			case EAction.eCANCEL:
				SetRetireOff();
				break;
			}
			return;
		}, ESEMenuKind.eWINDOW_OPEN);
	}

	/// <summary>
	/// Tutorial battles offer only a retry, which continues without the continue skill. Other
	/// battles store the wave and time on QuestManager and show the continue popup: retry
	/// continues, with the continue skill only when item type 1 was used, and cancel asks for
	/// confirmation.
	/// </summary>
	private void BattleLose()
	{
		
		if (BattleDefine.IsTutorialBattle( m_rule ))
		{
			PopupManager.Create("戦闘に負けてしまった！\nもう一度再チャレンジ！",EAction.ePROGRESS,
			(EAction act) => {
				Time.timeScale = 1.0f;
				if (m_bSkip)
				{
					m_skipButtonTween.Play(true);
				}
				m_bSkip = false;
				m_battleCurtain.OutAnimation();
				SetState(EState.eCONTINUE_INIT);
				m_bContinueSkill = false;
				return;
			}, ESEMenuKind.eWINDOW_OPEN);
		}
		else
		{
		
			int battleTime = (int)(m_battleStats.BattleTime * 1000.0f);
			Debug.Log("Time : " + battleTime);
			Debug.Log("Wave : " + (m_spawn.m_waveId + 1));
			
			QuestManager.WaveNo = m_spawn.m_waveId + 1;
			QuestManager.ClearTime = battleTime;
			
			PopupManager.CreateBattleContinue(
			(EAction act) => {
				switch (act)
				{
				case EAction.eRETRY:
					
					int useRecovAPType = PopupRecovAP.UseItem;
					if (useRecovAPType == 1)
					{
						//AP回復薬 使用
						//可能ならパーティー回復
						m_bContinueSkill = true;
					}
					else
					{
						//青ダイヤ
						m_bContinueSkill = false;
					}
					
					Time.timeScale = 1.0f;
					if (m_bSkip)
					{
						m_skipButtonTween.Play(true);
					}
					m_bSkip = false;
					
					m_battleCurtain.OutAnimation();
					SetState(EState.eCONTINUE_INIT);
					break;
				case EAction.eCANCEL:
					BattleLoseDecide();
					break;
				}
				return;
			});
		}
	}

	/// <summary>
	/// Confirmation after a continue is declined. Yes gives up and ends the battle; no reopens the
	/// continue popup through BattleLose.
	/// </summary>
	void BattleLoseDecide()
	{
		PopupManager.CreateYesNo("収集したアイテムはなくなりますが、\nよろしいですか？\n※消費したAP及び地図は消費、\nまたは一部消費されます。",
		(EAction act) => {
			switch (act)
			{
			case EAction.ePROGRESS:
				int battleTime = (int)(m_battleStats.BattleTime * 1000.0f);
				Debug.Log("Time : " + battleTime);
				Debug.Log("Wave : " + (m_spawn.m_waveId + 1));
				
				QuestManager.Giveup( battleTime, m_spawn.m_waveId + 1 );
		
				Time.timeScale = 1.0f;
				if (m_bSkip)
				{
					m_skipButtonTween.Play(true);
				}
				m_bSkip = false;
		
				SetState( EState.eEND );
				break;
			case EAction.eCANCEL:
				BattleLose();
				break;
			}
			return;
		}, ESEMenuKind.eWINDOW_OPEN);
	}
	
	/// <summary>
	/// Ignored while paused, so the pause's zero time scale is kept. Otherwise it toggles between
	/// 1x and 2x speed.
	/// </summary>
	public void OnSkip()
	{
		if (m_bPause)
		{
			return;
		}

		if (m_bSkip)
		{
			Time.timeScale = 1.0f;
			m_bSkip = false;
		}
		else
		{
			Time.timeScale = 2.0f;
			m_bSkip = true;
			Sound_Manager.SE.PlaySE( ESEBattleKind.eSKIP_ON, false );
		}
	}

	/// <summary>
	/// The first call freezes time and enters ePAUSE_MENU, remembering the state. A second call
	/// only requests the cancel, which the end of the next Update applies.
	/// </summary>
	public void OnPause()
	{
		if (m_bPause)
		{
			m_bReqPauseCancel = true;
		}
		else
		{
			Time.timeScale = 0.0f;
			m_bPause = true;
			m_prevPauseState = m_state;
			SetState(EState.ePAUSE_MENU);
			Sound_Manager.SE.PlaySE( ESEBattleKind.ePAUSE_ON, false );
		}
	}
	
	/// <summary>
	/// Reselecting the current player does nothing. Otherwise the old player is untargeted and the
	/// new one becomes selected even if dead, but only a living one is marked as target.
	/// </summary>
	void UpdateSelectChara(GameObject select, bool flick = false)
	{
		if (m_selectedChara)
		{
			if (select == m_selectedChara.gameObject)
			{
				return;
			}
			m_selectedChara.UnTarget();
		}

		m_selectedChara = select.GetComponent<BattlePlayer>();

		if (!m_selectedChara.IsDead())
		{
			m_selectedChara.SetTarget( flick );
		}
	}
	
	void OnTap( TapGesture gesture )
	{
		if (!IsTouchActive())
		{
			return;
		}

		// A tap ends any long-press flag. Tapping a player selects it, first showing the normal
		// range when the player can act and uses a staff.
		m_longPress = false;
		
		GameObject obj = gesture.Selection;
		
		if ( obj )
		{
			if ( obj.CompareTag("BattleChara") )
			{
				BattlePlayer chara = obj.GetComponent<BattlePlayer>();
				
				if (chara.IsActionPossible() && chara.GetWeaponType() == EEquipmentType.eSTAFF)
				{
					chara.DispAttackRange( BattlePlayer.EAttackRangeType.eNORMAL );
				}
				
				UpdateSelectChara( obj );
			}
			else if ( obj.CompareTag("BattleEnemy") )
			{
				//直線攻撃光線
				if (m_selectedChara)
				{
					// Tapping an enemy while a player is selected orders a direct attack on a
					// stunned enemy or a move toward any other. It shows a marker for 0.75 seconds
					// and keeps the target line for 0.5 seconds.
					m_targetEnemy = obj.GetComponent<BattleEnemy>();
					
					if (m_targetEnemyUI)
					{
						Destroy( m_targetEnemyUI );
						m_targetEnemyUI = null;
					}
					
					if ( m_selectedChara.IsActionPossible() )
					{
						if (m_targetEnemy.m_state == BattleCharacter.EState.eSTAN)
						{
							m_selectedChara.SetDirectAttack( m_targetEnemy );
						}
						else
						{
							m_selectedChara.SetMoveToEnemy( m_targetEnemy );
						}
		
						m_targetEnemyUI = BattleTargetEnemyUI.Spawn( obj, m_targetEnemy.GetDefElement( EElementPriority.eMAIN ), BattleTargetEnemyUI.ETargetType.eNORMAL );
						
						Destroy(m_targetEnemyUI, 0.75f);
						
						m_targetLineDispWait = 0.5f;
						m_bTargetLineDisp = true;
						m_lineBaseChara = m_selectedChara;
						
						SetTargetLine( true, m_selectedChara.GetMainAtkElement(), m_targetEnemy.GetDefElement( EElementPriority.eMAIN ) );
						
						Vector3 basePos = m_selectedChara.transform.position;
						basePos.z = -2.0f;
						basePos.y += 0.25f; //目線
						
						

						// The enemy is projected to the screen and back to a ray, and t solves
						// origin.z + t * direction.z = -2, the z of the line start. For example,
						// origin z -10 with direction z 1 gives t = 8, which places the end point
						// under the enemy as the camera sees it.
						Vector3 screemPos = Camera.main.WorldToScreenPoint( m_targetEnemy.transform.position );

						Ray ray = Camera.main.ScreenPointToRay(screemPos);
			            float t = -(ray.origin.z - basePos.z) / ray.direction.z;
			            
						UpdateTargetLine( basePos, ray.GetPoint(t) );
	
					}
				}
			}
			else if ( obj.CompareTag("BattleGround") )
			{
				//移動
				//Playerが選択されている状態でのみ可能
				if (m_selectedChara)
				{
					if (!m_selectedChara.IsActionPossible())
					{
						return;
					}
					// Only player-zone tiles accept a move.
					BattleGround ground = obj.GetComponent<BattleGround>();
	
					//プレイヤーは移動エリアのみ(敵は制限なし)
					if (ground.GetGroundType() == BattleGround.EGroundType.ePLAYER_ZONE)
					{
						m_selectedChara.SetMoveToGround( ground );
						m_groundMarker.SetTarget( ground );
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Selects a player from the UI panel. Unlike UpdateSelectChara, it untargets and retargets
	/// even the player already selected, and never as a flick.
	/// </summary>
	public void OnUISelect( BattlePlayer chara )
	{
		if (!IsTouchActive())
		{
			return;
		}

		if (chara)
		{
			if (m_selectedChara)
			{
				m_selectedChara.UnTarget();
			}
			m_selectedChara = chara;
			m_selectedChara.SetTarget(false);
		}
	}
	
	public void LongPressCancel()
	{
		m_longPressCancel = true;
	}
	
	/// <summary>
	/// Sets up flick input for a player that can act; index 0 of the flick ids and gauges is left
	/// and index 1 is up. With no direction set, with the sealed ailment, or with too little gauge
	/// for both directions, only an info popup spawns. Otherwise each direction with an attack and
	/// enough gauge gets a guide, a range check and a range display, and everyone but this player
	/// fades out.
	/// </summary>
	void OnLongPress(LongPressGesture gesture)
	{
		//長押し開始
		
		GameObject obj = gesture.Selection;
		// A long press on empty space has no selection and starts no flick input.
		if ( obj && obj.CompareTag("BattleChara") )
		{
			BattlePlayer chara = obj.GetComponent<BattlePlayer>();
			
			if (!chara.IsActionPossible())
			{
				return;
			}
			
			if (m_flickGuide_Up)
			{
				Destroy(m_flickGuide_Up);
			}
			if (m_flickGuide_Left)
			{
				Destroy(m_flickGuide_Left);
			}
			
			bool upDir = true;
			bool leftDir = true;

			bool upUse = true;
			bool leftUse = true;

			BattleFlickInfo.EInfoType info = BattleFlickInfo.EInfoType.eNOT_FLICK;
			
			if (chara.m_param.m_flickAttackId[0] <= 0)
			{
				leftDir = false;
			}
			if (chara.m_param.m_flickAttackId[1] <= 0)
			{
				upDir = false;
			}
			
			bool upSkillGauge = true;
			bool leftSkillGauge = true;
			
			if (chara.m_param.m_skillCharge < chara.m_param.m_flickGauge[1])
			{
				upSkillGauge = false;
			}
			if (chara.m_param.m_skillCharge < chara.m_param.m_flickGauge[0])
			{
				leftSkillGauge = false;
			}
			
			if (!leftDir && !upDir)
			{
				BattleFlickInfo.Spawn(chara.gameObject, info, chara);
				return;
			}
			else
			{
				if (chara.IsAilementStatus( EStatusAilment.eSEALED ))
				{
					info = BattleFlickInfo.EInfoType.eSEALED;
					
					BattleFlickInfo.Spawn(chara.gameObject, info, chara);
					
					return;
				}
				
				if (!leftSkillGauge && !upSkillGauge)
				{
					info = BattleFlickInfo.EInfoType.eLACK;
					
					BattleFlickInfo.Spawn(chara.gameObject, info, chara);
					
					return;
				}
				else
				{
					if (upDir && upSkillGauge)
					{
						m_flickGuide_Up = BattleFlickGuide.Spawn(chara.gameObject, BattleFlickGuide.EInfoType.eUP, chara);
					}
					
					if (leftDir && leftSkillGauge)
					{
						m_flickGuide_Left = BattleFlickGuide.Spawn(chara.gameObject, BattleFlickGuide.EInfoType.eLEFT, chara);
					}
				}
			}
			
			chara.UnDispAttackRange();
			
			UpdateSelectChara( obj, true );			
		
			chara.ActiveTarget(false);
			
			chara.SetAttackRangeCheck( (upDir && upSkillGauge), (leftDir && leftSkillGauge) );
		
			if (upDir && upSkillGauge)
			{
				chara.DispFlickAttackRange( BattlePlayer.EAttackRangeType.eFLICK_UP );
			}
			if (leftDir && leftSkillGauge)
			{
				chara.DispFlickAttackRange( BattlePlayer.EAttackRangeType.eFLICK_LEFT );
			}
	
			chara.SetHeavyAttackInput();
			

	        m_bg.FadeOut( BattleBG.EType.eFLICK, 0.3f, 0.0f );

			foreach ( var player in m_playerArray )
			{
				if (player == chara)
				{
					continue;    
				}
				player.FadeOut( 0.3f, 0.0f );
			}
		}
		
		// Reached both for a press with no flickable player and after a completed flick setup. The
		// early returns above leave the flag unchanged.
		m_longPress = true;
	}

	/// <summary>
	/// Any finger lift ends a long press in the next LateUpdate.
	/// </summary>
	void OnFingerUp(FingerUpEvent gesture)
	{
		m_longPressCancel = true;
	}

	/// <summary>
	/// Index of the finger that started the drag, or -1 when there is none. Updated and end phases
	/// from other fingers are ignored.
	/// </summary>
	private int m_dragFingerIndex = -1;
	void OnDrag(DragGesture gesture)
	{
		if (m_longPress)
		{
			return;
		}
		
		FingerGestures.Finger finger = gesture.Fingers[0];
		
		GameObject obj = gesture.Selection;
		
		if( gesture.Phase == ContinuousGesturePhase.Started )
		{
			// User just started dragging the character.
			m_dragFingerIndex = finger.Index;

			// The finger is recorded before the state check, so a drag started outside eMAIN still
			// reaches its end phase. That phase checks the state again before any move.
			if (!IsTouchActive())
			{
				return;
			}
			
			if (obj && obj.CompareTag("BattleChara"))
			{
			
				BattlePlayer chara = obj.GetComponent<BattlePlayer>();
			
				if (!chara.IsActionPossible())
				{
					return;
				}
				
				if (chara.GetWeaponType() == EEquipmentType.eSTAFF)
				{
					chara.DispAttackRange( BattlePlayer.EAttackRangeType.eNORMAL );
				}
			
				UpdateSelectChara( obj );
				
				SetTargetLine( true );
		
			}
		}
		else if( finger.Index == m_dragFingerIndex )
		{
			if (gesture.Phase == ContinuousGesturePhase.Updated)
			{
				// While the line is shown, it follows the finger at the line's plane, and the
				// object under the finger is marked.
				if (m_targetLine[(int)m_lineType].gameObject.activeSelf)
				{
					if( m_selectedChara )
					{
						Vector3 basePos = m_selectedChara.transform.position;
						basePos.z = -2.0f;
						
						basePos.y += 0.25f; //目線

						// The position comes from the finger that started the drag.
						Ray ray = Camera.main.ScreenPointToRay(finger.Position);
			            float t = -(ray.origin.z - basePos.z) / ray.direction.z;
	
						UpdateTargetLine( basePos, ray.GetPoint(t) );
	
						// If the player can no longer act mid-drag, the selection and the line are
						// dropped and a long-press cancel is raised.
						if (!m_selectedChara.IsActionPossible())
						{
							m_selectedChara = null;
							SetTargetLine( false );
							
							m_longPressCancel = true;
							
							return;
						}
					}
				
					// Markers change only when the finger reaches a new object. The old markers
					// are destroyed; an enemy gets a marker and a recoloured line, a player-zone
					// tile gets the ground marker, and another player that can act gets a player
					// marker.
					if (m_selectObj != obj && obj)
					{
						if( m_targetEnemyUI != null )
						{
							Destroy( m_targetEnemyUI );
							m_targetEnemyUI = null;
							SetTargetLine( true );
						}
						
						if( m_targetPlayerUI != null )
						{
							Destroy( m_targetPlayerUI );
							m_targetPlayerUI = null;
						}
						
						if( obj )
						{
							BattleEnemy enemy = obj.GetComponent<BattleEnemy>();
							if (enemy)
							{
								m_targetEnemyUI = BattleTargetEnemyUI.Spawn( obj, enemy.GetDefElement( EElementPriority.eMAIN ), BattleTargetEnemyUI.ETargetType.eNORMAL );
								
								if (m_selectedChara)
								{
									SetTargetLine( true, m_selectedChara.GetMainAtkElement(), enemy.GetDefElement( EElementPriority.eMAIN ) );
								}
								
								m_groundMarker.UnTarget();
							}
							
							BattleGround ground = obj.GetComponent<BattleGround>();
							if (ground)
							{
								if (ground.GetGroundType() == BattleGround.EGroundType.ePLAYER_ZONE)
								{
									m_groundMarker.SetTarget( ground );
								}
								else
								{
									m_groundMarker.UnTarget();
								}
							}
							
							
							BattlePlayer player = obj.GetComponent<BattlePlayer>();
							if (player)
							{
								if (player.IsActionPossible())
								{
									if (m_selectedChara != player)
									{
										m_targetPlayerUI = BattleTargetPlayerUI.Spawn( obj );
									}
									
									m_groundMarker.UnTarget();
								}
							}
						}

						m_selectObj = obj;
					}
				}
			}
			else
			{
				//長押し
				if (m_longPress)
				{
					// A long press still held when the drag ends is undone here, and no move or
					// attack follows.
					if (m_flickGuide_Up)
					{
						Destroy(m_flickGuide_Up);
					}
					if (m_flickGuide_Left)
					{
						Destroy(m_flickGuide_Left);
					}
			
					if (m_selectedChara)
					{
						m_selectedChara.UnDispFlickAttackRange();
					}
					
					m_longPress = false;
					
					return;
				}
			
				if( m_selectedChara && obj )
				{
					// Dropping on a player-zone tile moves the selected player there. A player
					// that can act standing on that tile is sent to the selected player's old
					// tile, so they swap. Any other tile cancels the selection. Nothing happens
					// during a heavy flick attack.
					if( obj.CompareTag("BattleGround") )
					{
						//キャラクターを選択状態なら
						if (m_selectedChara.m_state == BattleCharacter.EState.eHEAVY_ATTACK_LEFT ||
							m_selectedChara.m_state == BattleCharacter.EState.eHEAVY_ATTACK_UP ||
							!m_selectedChara.IsActionPossible())
						{
							return;
						}
				
						BattleGround obj_ground = obj.GetComponent<BattleGround>();
						
						if (obj_ground.GetGroundType() != BattleGround.EGroundType.ePLAYER_ZONE)
						{
							m_selectedChara.UnTarget();
							
							m_selectedChara = null;
							SetTargetLine( false );
							return;
						}
						else
						{
							if (!IsTouchActive())
							{
								return;
							}
						
							m_selectedChara.UnTarget();
		
							//移動
							BattleGround onGround = m_selectedChara.m_onGround;
							
							m_selectedChara.SetMoveToGround( obj_ground );
		
							//移動先にプレイヤーがいたら場所交換
							BattleCharacter onChara = obj_ground.GetOnChara();
							
							if ( onChara )
							{
								BattlePlayer onPlayer = onChara.GetComponent<BattlePlayer>();
								if (onPlayer && onPlayer.IsActionPossible())
								{
									onChara.SetMoveToGround( onGround );
								}
							}
							
							m_selectedChara = null;
							SetTargetLine( false );
						}
					}
					else if( obj.CompareTag("BattleEnemy") )
					{
						// Dropping on a living enemy orders a direct attack if it is stunned, or a
						// move toward it otherwise, and keeps the line for 0.5 seconds. The
						// selection is cleared either way.
						m_selectedChara.UnTarget();
		
						if (!IsTouchActive())
						{
							return;
						}
						
						if (!m_selectedChara.IsActionPossible())
						{
							return;
						}

						BattleEnemy enemy = obj.GetComponent<BattleEnemy>();
						
						if (!enemy.IsDead())
						{
							if ( enemy.m_state == BattleCharacter.EState.eSTAN )
							{
								m_selectedChara.SetDirectAttack( enemy );
							}
							else
							{
								m_selectedChara.SetMoveToEnemy( enemy );
							}
							
							m_targetEnemy = enemy;
							m_targetLineDispWait = 0.5f;
							m_bTargetLineDisp = true;
							m_lineBaseChara = m_selectedChara;
						}
						else
						{
							//敵ターゲットいない、ラインは表示しない
							SetTargetLine( false );
						}
						
						if (m_targetEnemyUI)
						{
							Destroy( m_targetEnemyUI, 0.2f );
							m_targetEnemyUI = null;
						}

						m_selectedChara = null;
						m_groundMarker.UnTarget();
					}
					else if( obj.CompareTag("BattleChara") )
					{
						// Dropping on another player swaps places. A player with no tile moves
						// toward the other player instead, and the other player moves only if it
						// can act.
						if( obj != m_selectedChara.gameObject )
						{
							//プレイヤー交換
							if ( !m_selectedChara.IsActionPossible() )
							{
								return;
							}
							
							m_selectedChara.UnTarget();

							if (!IsTouchActive())
							{
								return;
							}
							
							//移動先がプレイヤーなら場所交換
							BattleGround onGround = m_selectedChara.m_onGround;
							
							BattleCharacter onChara = obj.GetComponent<BattleCharacter>();
							
							BattleGround ground = onChara.m_onGround;
							if ( ground != null )
							{
								m_selectedChara.SetMoveToGround( ground );
							}
							else
							{
								m_selectedChara.SetMoveToChara( onChara );
							}
							
							BattlePlayer onPlayer = onChara.GetComponent<BattlePlayer>();
							
							if (onPlayer.IsActionPossible())
							{
								if ( onGround != null )
								{
									onChara.SetMoveToGround( onGround );
								}
								else
								{
									onChara.SetMoveToChara( m_selectedChara );
								}
							}
							
							m_selectedChara = null;
							
							
							
							if (m_targetPlayerUI)
							{
								Destroy( m_targetPlayerUI, 0.2f );
								m_targetPlayerUI = null;
							}
	        		
	        				m_groundMarker.UnTarget();
						}
						
						SetTargetLine( false );
					}
					else
					{
						SetTargetLine( false );
					}
				}
	        
				// Drag is finished, so back to idle...
				m_dragFingerIndex = -1;
			}

		}
	}
	
	/// <summary>
	/// Turns a swipe after a long press into a flick attack, with up using index 1 and left index
	/// 0. Other directions, or a direction with no attack, end the long press without acting. Too
	/// little gauge shows a miss popup.
	/// </summary>
	public void OnSwipe( SwipeGesture gesture )
	{
		if (!IsTouchActive())
		{
			return;
		}

		if (!m_longPress)
		{
			return;
		}
		
		m_longPress = false;
		
		if (m_selectedChara)
		{
			m_selectedChara.UnDispFlickAttackRange();
		}
		
		if (m_flickGuide_Up)
		{
			Destroy(m_flickGuide_Up);
		}
		if (m_flickGuide_Left)
		{
			Destroy(m_flickGuide_Left);
		}
		
		GameObject obj = gesture.StartSelection;
		
		if ( obj  && obj.CompareTag("BattleChara") )
		{
			BattlePlayer chara = obj.GetComponent<BattlePlayer>();
			
			bool dirFlag = false;
			bool isFlick = false;

			if (gesture.Direction == FingerGestures.SwipeDirection.Up)
			{
				if (chara.m_param.m_flickAttackId[1] > 0)
				{
					dirFlag = true;
					isFlick = true;
				}
			}
			else if (gesture.Direction == FingerGestures.SwipeDirection.Left)
			{
				if (chara.m_param.m_flickAttackId[0] > 0)
				{
					dirFlag = false;
					isFlick = true;
				}
			}
			
			if (!isFlick)
			{
				//UPでもLEFTでもない斜めの動きはフリックではないとみなす
				return;
			}
	
			if (chara)
			{
				if ( dirFlag )
				{
					if (chara.m_param.m_skillCharge < chara.m_param.m_flickGauge[1])
					{
						BattleFlickInfo.Spawn(chara.gameObject, BattleFlickInfo.EInfoType.eUP_MISS, chara);
						chara.DispSkillEmpty();
						return;
					}
					else
					{
						// The cost is the gauge requirement scaled by the leader rate, then by the
						// ability rate, truncated after each step. Gauge 100 with a leader rate of
						// 1.5 and an ability rate of 0.5 gives 150, then 75 taken off.
						int value = (int)(chara.m_param.m_flickGauge[1] * m_leaderSkillGaugeDisRate);
						value = (int)(value * chara.GetAbilityDisFlickGaugeRate());
						chara.AddSkillCharge( -value );
						m_battleStats.UseFlickCount++;
					}
				}
				else
				{
					if (chara.m_param.m_skillCharge < chara.m_param.m_flickGauge[0])
					{
						BattleFlickInfo.Spawn(chara.gameObject, BattleFlickInfo.EInfoType.eLEFT_MISS, chara);
						chara.DispSkillEmpty();
						return;
					}
					else
					{
						int value = (int)(chara.m_param.m_flickGauge[0] * m_leaderSkillGaugeDisRate);
						value = (int)(value * chara.GetAbilityDisFlickGaugeRate());
						chara.AddSkillCharge( -value );
						m_battleStats.UseFlickCount++;
					}
				}
				 
		
				chara.UnTarget();
				
				if ( !dirFlag )
				{
					BattleFlickInfo.Spawn(chara.gameObject, BattleFlickInfo.EInfoType.eLEFT, chara);
					
					chara.SetHeavyAttackLeft();
				}
				else
				{
					BattleFlickInfo.Spawn(chara.gameObject, BattleFlickInfo.EInfoType.eUP, chara);
					
					chara.SetHeavyAttackUp();
				}
				
				SetTargetLine( false );
				m_groundMarker.UnTarget();
				m_selectedChara = null;
			}
		
		}
	}

	/// <summary>
	/// Input counts only in eMAIN, so pause, special attack and every end state block it.
	/// </summary>
	public bool IsTouchActive()
	{
		bool active = true;
		if (m_state != EState.eMAIN)
		{
			active = false;
		}

		return active;
	}
	
	/// <summary>
	/// Puts the players into idle and every enemy listed now into eSTART.
	/// </summary>
	public void GameStart()
	{
        foreach( BattlePlayer player in m_playerArray )
        {
			player.SetState( BattleCharacter.EState.eIDLE, false );
		}
		
		foreach( BattleEnemy enemy in m_enemyArray )
        {
			enemy.SetState( BattleCharacter.EState.eSTART, false );
		}
	}
	
	/// <summary>
	/// Starts the special attack presentation, enters eSP_ATTACK, counts the use and sends OnStop
	/// to this object and its children.
	/// </summary>
	public void StartSpAttack(BattlePlayer chara)
	{
		m_spAttackDir.StartDirection( chara );
		
        SetState(EState.eSP_ATTACK);
		
		m_battleStats.UseSkillCount++;
		
		BroadcastMessage("OnStop", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Updates all five slot panels, hidden ones included.
	/// </summary>
	public void SetHealItemSelect( bool active )
	{
		for ( int i = 0 ; i < 5 ; ++i )
		{
			m_charaInfo[i].SetHealItemSelect( active );
		}
	}
	
	public void SetStatusItemSelect( bool active )
	{
		for ( int i = 0 ; i < 5 ; ++i )
		{
			m_charaInfo[i].SetStatusItemSelect( active );
		}
	}
	
	private bool m_bHealItemSelect = false;
	private bool m_bStatusItemSelect = false;
	public UIToggle m_toggleHealSelect;
	public UIToggle m_toggleStatusItemSelect;
	
	public UILabel m_healItemNum;
	public UILabel m_refreshItemNum;

	public UIButton m_healItemButton;
	public UIButton m_refreshItemButton;

	public bool IsHealItemSelect()
	{
		return m_bHealItemSelect;
	}

	public bool IsStatusItemSelect()
	{
		return m_bStatusItemSelect;
	}
	
	/// <summary>
	/// Selecting heal items first turns off status item selection. The toggle is set to the old
	/// flag before the flag flips; with no heal items left, the selection is refused and the toggle
	/// is set to true.
	/// </summary>
	public void OnHealItemButton()
	{
		if (m_bStatusItemSelect)
		{
			m_bStatusItemSelect = false;
			m_toggleStatusItemSelect.value = false;
			SetStatusItemSelect( false );
		}
		m_toggleHealSelect.value = m_bHealItemSelect;
		m_bHealItemSelect = (m_bHealItemSelect == true) ? false : true;

		if (m_bHealItemSelect && HealItem <= 0)
		{
			// 使用選択にならない
			m_bHealItemSelect = false;
			m_toggleHealSelect.value = true;
			return;
		}

		SetHealItemSelect( m_bHealItemSelect );
	}
	
	/// <summary>
	/// Sets the flag and the toggle directly, without updating the panels.
	/// </summary>
	public void ActiveHealItem(bool active)
	{
		m_bHealItemSelect = active;
		m_toggleHealSelect.value = active;
	}
		
	public void OnStatusItemButton()
	{
		if (m_bHealItemSelect)
		{
			m_bHealItemSelect = false;
			m_toggleHealSelect.value = false;
			SetHealItemSelect( false );
		}
		m_toggleStatusItemSelect.value = m_bStatusItemSelect;
		m_bStatusItemSelect = (m_bStatusItemSelect == true) ? false : true;

		if (m_bStatusItemSelect && RefreshItem <= 0)
		{
			// 使用選択にならない
			m_bStatusItemSelect = false;
			m_toggleStatusItemSelect.value = true;
			return;
		}

		SetStatusItemSelect( m_bStatusItemSelect );
	}
		
	public void ActiveStatusItem(bool active)
	{
		m_bStatusItemSelect = active;
		m_toggleStatusItemSelect.value = active;
	}
		
	
	/// <summary>
	/// While set, UpdateDispTargetLine keeps the line between m_lineBaseChara and m_targetEnemy
	/// until the wait drops below zero.
	/// </summary>
	private bool m_bTargetLineDisp = false;
	private float m_targetLineDispWait = 0.0f;
	
	/// <summary>
	/// One line renderer per EElementCompatible value, indexed by it; the one for m_lineType is the
	/// one shown and moved.
	/// </summary>
	public LineRenderer[] m_targetLine;

	private EElementCompatible m_lineType = EElementCompatible.eNORMAL;

	/// <summary>
	/// Showing picks the line for the attack and defence element pair, hides the previous one if it
	/// differs, and plays the sound only for compatibility value 0. At drag start the default eNONE
	/// pair is used. Hiding turns off only the current type.
	/// </summary>
	public void SetTargetLine(bool active, EElement atk = EElement.eNONE, EElement def = EElement.eNONE)
	{
		if (active)
		{
			EElementCompatible comp = BattleDefine.GetElementCompatible(atk, def);
			if (m_lineType != comp)
			{
				m_targetLine[(int)m_lineType].gameObject.SetActive(false);
			}
			
			m_targetLine[(int)comp].gameObject.SetActive(true);
			m_lineType = comp;
			
			if ((int)comp == 0)
			{
				Sound_Manager.SE.PlaySE( ESEActKind.eTARGET_LINE, false );
			}
		}
		else
		{
			m_targetLine[(int)m_lineType].gameObject.SetActive(false);
		}
	}
	
	private void UpdateTargetLine(Vector3 basePos, Vector3 disPos)
	{
		m_targetLine[(int)m_lineType].SetPosition( 0, basePos );
		m_targetLine[(int)m_lineType].SetPosition( 1, disPos );
	}
	
	/// <summary>
	/// While the wait is not negative, the line end is aimed each frame at a point 0.5 above the
	/// enemy, projected onto the line plane. Once the wait falls below zero, both ends are cleared
	/// and the line is hidden; a wait of 0.5 at 60 fps lasts about 31 frames.
	/// </summary>
	private void UpdateDispTargetLine()
	{
		if ( m_bTargetLineDisp )
		{
			if ( m_targetLineDispWait >= 0.0f )
			{
				m_targetLineDispWait -= Time.deltaTime;
				
				if ( m_targetEnemy && m_lineBaseChara )
				{
					Vector3 basePos = m_lineBaseChara.transform.position;
					basePos.z = -2.0f;
					basePos.y += 0.25f; //目線
					
				
					Vector3 disPos = m_targetEnemy.transform.position;
					disPos.y += 0.5f;
				
					Vector3 screemPos = Camera.main.WorldToScreenPoint( disPos );

					Ray ray = Camera.main.ScreenPointToRay(screemPos);
			        float t = -(ray.origin.z - basePos.z) / ray.direction.z;
				
			        UpdateTargetLine( basePos, ray.GetPoint(t) );
				}
			}
			else
			{
				m_bTargetLineDisp = false;
				m_targetLineDispWait = 0.0f;
				m_targetEnemy = null;
				m_lineBaseChara = null;
				
				SetTargetLine( false );
			}
		}
	}
	
	public void DispAbility(bool assist)
	{
		for (int i = 0 ; i < m_playerArray.Count ; i++)
		{
			m_playerArray[i].DispAbilltyInfo( assist );
		}
	}
	
	/// <summary>
	/// Shows the count clamped to 0..99. At zero or below, it unchecks and disables the toggle,
	/// disables the button and clears the panel selection; nothing here enables them again.
	/// </summary>
	public void UpdateHealItemInfo()
	{
		int clampNum = Mathf.Clamp( HealItem, 0, 99 );
		m_healItemNum.text = clampNum.ToString();
		
		if (HealItem <= 0)
		{
			m_toggleHealSelect.value = false;
			m_toggleHealSelect.enabled = false;
			m_healItemButton.isEnabled = false;
			SetHealItemSelect( false );
		}
	}
	
	public void UpdateRefreshItemInfo()
	{
		int clampNum = Mathf.Clamp( RefreshItem, 0, 99 );
		m_refreshItemNum.text = clampNum.ToString();

		if (RefreshItem <= 0)
		{
			m_toggleStatusItemSelect.value = false;
			m_toggleStatusItemSelect.enabled = false;
			m_refreshItemButton.isEnabled = false;
			SetStatusItemSelect( false );
		}
	}
	
	/// <summary>
	/// Counts down while the remaining time is not negative. On the first frame below zero it sets
	/// the time to 0, requests eLOSE and switches to the time-over lose sprite. For example, 75.5
	/// seconds shows 01:15:50.
	/// </summary>
	public void UpdateTimeLimit()
	{
		if (m_battleLimitTime >= 0.0f)
		{
			m_battleLimitTime -= Time.deltaTime;
		}
		else
		{
			m_battleLimitTime = 0.0f;
			
			//タイムオーバー処理
			SetState( EState.eLOSE );
			
			m_loseSprite.spriteName = "dir_txt_lose_02";
		}

		float time = m_battleLimitTime;
		
		int min = (int)(time / 60.0f);
		int sec = (int)(time - min * 60.0f);
		
		int mil = (int)( (time % 1.0f) * 100.0f );
		
		m_battleLimitTimeLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}", min, sec, mil);
		
		SetTimeLimit( m_battleLimitTime );
	}
	
	/// <summary>
	/// Formats minutes, seconds and hundredths. The red colour under 10 seconds is chosen from
	/// m_battleLimitTime, not from the argument.
	/// </summary>
	private void SetTimeLimit(float time)
	{
		int min = (int)(time / 60.0f);
		int sec = (int)(time - min * 60.0f);
		
		int mil = (int)( (time % 1.0f) * 100.0f );

		if (m_battleLimitTime < 10.0f)
		{
			m_battleLimitTimeLabel.color = Color.red;
		}
		else
		{
			m_battleLimitTimeLabel.color = Color.white;
		}

		m_battleLimitTimeLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}", min, sec, mil);
	}

	/// <summary>
	/// Takes the duration from the flick wait table indexed by the player's option; a changed
	/// option applies when this is called again.
	/// </summary>
	public void SetLongPressTime()
	{
		m_longPressRecognizer.Duration = BattleDefine.scFlickWaitTime[ GameStateManager.Option.FlickTime ];
	}
	
	[SerializeField]
	public LongPressRecognizer m_longPressRecognizer;
	
	/// <summary>
	/// In tutorial battles only, every 0.5 seconds it shows the tip for the current wave of the
	/// current tutorial. DispTutorial keeps each tip to a single display.
	/// </summary>
	private void TutorialCheck()
	{
		if (!BattleDefine.IsTutorialBattle( m_rule ))
		{
			return;
		}
		
		if (m_tutorialTime >= 0.5f)
		{
			switch (m_rule)
			{
			
			case EBattleType.eTUTORIAL_1:
				if (m_spawn.m_waveId == 0)
				{
					DispTutorial( ETutorial.eCURSOR );
				}
				else if (m_spawn.m_waveId == 1)
				{
					DispTutorial( ETutorial.eWIN_LOSE );
				}
				break;
			case EBattleType.eTUTORIAL_2:
				if (m_spawn.m_waveId == 0)
				{
					DispTutorial( ETutorial.eSKILLGAUGE );
				}
				
				if (m_spawn.m_waveId == 2)
				{
					m_charaInfo[0].SetSpAttackEnable( true );
					DispTutorial( ETutorial.eSKILL );
				}
				
				break;
			case EBattleType.eTUTORIAL_3:
				if (m_spawn.m_waveId == 0)
				{
					DispTutorial( ETutorial.eLINE );
				}
				else if (m_spawn.m_waveId == 1)
				{
					DispTutorial( ETutorial.eELEMENT );
				}
				break;
			case EBattleType.eTUTORIAL_4:
				if (m_spawn.m_waveId == 0)
				{
					DispTutorial( ETutorial.eHP );
				}
				else if (m_spawn.m_waveId == 1)
				{
					DispTutorial( ETutorial.eSTATUS );
				}
				break;
			case EBattleType.eTUTORIAL_5:
				if (m_spawn.m_waveId == 0)
				{
					DispTutorial( ETutorial.eSTAN );
				}
				break;
			}
			
			m_tutorialTime = 0.0f;
		}
		else
		{
			m_tutorialTime += Time.deltaTime;
		}
	}
	
	void OnDestroy()
	{
		Debug.LogWarning ("OnDestroy");
	}
	
	
	//リーダーアビリティ編成
	private void SetLeaderAbilityInfo()
	{
		// The base slot's leader ability comes first, then each eFRIEND member's. Only the first
		// property drives the multiplier fields, while the full property list goes into
		// m_leaderAbilityList.
		if (m_playerArray[(int)EBattleSlotId.eBASE].m_param.m_leaderAbility != null)
		{
			Master.AbilityInfo info = m_playerArray[(int)EBattleSlotId.eBASE].m_param.m_leaderAbility;
			
			if (info != null)
			{
				Master.AbilityPropertyInfo prop = info.property[0];
				if (prop != null)
				{
					SetLeaderAbilityInfo(prop);
					Master.BattleAbilityInfo add = new Master.BattleAbilityInfo(info.property, info.target_enemy);
					m_leaderAbilityList.Add( add );
				}
			}
		}
		
		foreach (BattlePlayer chara in m_playerArray)
		{
			if (chara.m_param.m_charaType == BattleCharaParam.ECharaType.eFRIEND)
			{
				if (chara.m_param.m_leaderAbility != null)
				{
					Master.AbilityInfo info = chara.m_param.m_leaderAbility;
					
					if (info != null)
					{
						Master.AbilityPropertyInfo prop = info.property[0];
						if (prop != null)
						{
							SetLeaderAbilityInfo(prop);
							Master.BattleAbilityInfo add = new Master.BattleAbilityInfo(info.property, info.target_enemy);
							m_leaderAbilityList.Add( add );
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Adds each box drop up entry's power over 10000, truncated per entry, so a power of 20000
	/// adds 2.
	/// </summary>
	public int LeaderAbilityEffectDropProbUp()
	{
		int prob = 0;
		
		foreach( Master.BattleAbilityInfo info in m_leaderAbilityList)
		{
			if (info.GetEffect() == EEffectAbility.eBOX_DROP_UP)
			{
				prob += (int)(info.GetPower() / 10000.0f);
			}
		}
		
		return prob;
	}

	/// <summary>
	/// Leader multipliers start at 1 and gain each matching ability's power over 10000, so two
	/// attack abilities of 1000 give 1.2.
	/// </summary>
	public float m_leaderSkillGaugeDisRate = 1.0f;
	public float m_leaderStuffHealUp = 1.0f;
	public float m_leaderDefUp = 1.0f;
	public float m_leaderWeaponAilmentUp = 1.0f;
	public float m_leaderAtkUp = 1.0f;
	public float m_leaderDirectRateUp = 1.0f;
	public float m_leaderSkillUp = 1.0f;
	public float m_leaderHealItemUp = 1.0f;
	public float m_leaderHpUp = 1.0f;
	
	/// <summary>
	/// Effects that have no field here change nothing.
	/// </summary>
	private void SetLeaderAbilityInfo(Master.AbilityPropertyInfo property)
	{
		float power = property.power / 10000.0f;
		
		switch ( (EEffectAbility)property.effect_cn )
		{
		case EEffectAbility.eSKILLGAUGE_DIS:
			m_leaderSkillGaugeDisRate += power;
			break;
		case EEffectAbility.eSTUFF_UP:
			m_leaderStuffHealUp += power;
			break;
		case EEffectAbility.eDEF_UP:
			m_leaderDefUp += power;
			break;
		case EEffectAbility.eWEAPON_ELEMENT_UP:
			m_leaderWeaponAilmentUp += power;
			break;
		case EEffectAbility.eATK_UP:
			m_leaderAtkUp += power;
			break;
		case EEffectAbility.eKNOCKBACK_DOWN:
			break;
		case EEffectAbility.eAILMENT_DEF_UP:
			break;
		case EEffectAbility.eEQUIP_AILMENT_UP:
			break;
		case EEffectAbility.eATK_SKILLGAUGE_UP:
			break;
		case EEffectAbility.eHEALITEM_UP:
			m_leaderHealItemUp += power;
			break;
		case EEffectAbility.eENEMY_GET_GOLG:
			break;
		case EEffectAbility.eMAX_HP_UP:
			m_leaderHpUp += power;
			break;
		case EEffectAbility.eENEMY_KNOCKBACK_UP:
			break;
		case EEffectAbility.eENEMYZONE_ATK_UP:
			break;
		case EEffectAbility.eFLICK_ATK_UP:
			break;
		case EEffectAbility.eCRITICAL_UP:
			m_leaderCriticalUp += (int)(power * 100.0f);
			break;
		case EEffectAbility.eATK_SPAN_UP:
			break;
		case EEffectAbility.eBOX_DROP_UP:
			break;
		case EEffectAbility.eALCHEMY_GET_UP:
			break;
		case EEffectAbility.eDIRECT_ATK_UP:
			m_leaderDirectRateUp += power;
			break;
		case EEffectAbility.eSKILL_DAMAGE_UP:
			m_leaderSkillUp += power;
			break;
		case EEffectAbility.eSPEED_UP:
			break;
		case EEffectAbility.eSLOT_UP:
			break;
		case EEffectAbility.eAILMENT_PER_UP:
			break;
		case EEffectAbility.eLOW_HP_ATK_UP:
			break;
		}
	}
	
	private void AddLeaderAilment()
	{
		foreach (BattlePlayer chara in m_playerArray)
		{
			chara.AddAtkElementPow( m_leaderWeaponAilmentUp );
		}
	}
	
	/// <summary>
	/// True during win, lose, end wait and the continue states other than eCONTINUE_INIT.
	/// </summary>
	public bool IsNoDamageState()
	{
		bool noDamage = false;
		switch (m_state)
		{
		case EState.eWIN:
		case EState.eLOSE:
		case EState.eEND_WAIT:
		case EState.eCONTINUE_WAIT:
		case EState.eCONTINUE_RESET:
		case EState.eCONTINUE_RESET_WAIT:
			noDamage = true;
			break;
		}
		
		return noDamage;
	}
	
	/// <summary>
	/// Called only in eMAIN. A ChainTime of 0.02 with a 0.033 delta ends the chain in that frame,
	/// and ChainNum returns to 1.
	/// </summary>
	private void UpdateChainTime()
	{
		if (SpChainActive)
		{
			ChainTime -= Time.deltaTime;
			
			if (ChainTime <= 0.0f)
			{
				ChainTime = 0.0f;
				SpChainActive = false;
				ChainNum = 1;
			}
		}
	}
}
