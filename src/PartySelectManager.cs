/*
 * Runs the party selection screen. Party cards are laid out side by side, with the current party
 * at the centre. Each frame the centred card becomes the selection, and its party number and
 * assist position go into QuestManager. Init fills the quest header from master data, and
 * OnSelectAssistUser gives the chosen assist to every card and drives the party-select
 * sub-tutorial. Blingin and Dismiss play the in and out animations, and Dismiss also brings the
 * launcher back.
 */
using UnityEngine;


public class PartySelectManager : MonoBehaviour
{
	public ScrollListArrow		m_sArrow;
	public TutorialMessageWindow m_sTutorialMsg;

    public AnimationController  m_sAnimCtrl;
    public AssistSelectManager  m_sAssistManager;
	public UIGrid				m_sGrid;
	public UICenterOnChild		m_sCenter;
	public UILabel				m_sQuestName;
	public UILabel				m_sQuestLevel;
	public UILabel				m_sQuestField;
	public UISprite				m_sQuestIcon;
	public UISprite				m_sQuestPlate;
	public UISprite				m_sQuestLandform;
	public PageGrid				m_sPageGrid;

	private int	    			m_iQuestID;
	private int		   			m_iSectionID;
	private int					m_iAssistID;
	
	private PartySelectPartyInfo          m_sSelectParty;

	public PartySelectPartyInfo SelectParty
	{
		get { return m_sSelectParty; }
	}
	
	void Start()
	{
		// A positive party number already in QuestManager overrides the main party.
		int curParty = GameStateManager.MainParty;
		if( 0 < QuestManager.PartyNo )
		{
			curParty = QuestManager.PartyNo;
		}
		float itemSize = m_sGrid.cellWidth;
		PartySelectPartyInfo[] infos = gameObject.GetComponentsInChildren<PartySelectPartyInfo>();
		for( int ii = 0; ii < infos.Length; ++ii )
		{
			// Cards are placed by party id offset: with cellWidth 200 and curParty 2, party 1 sits
			// at -200 and party 3 at 200.
			Vector3 pos = new Vector3( ((infos[ii].m_iPartyID - curParty) * itemSize), 0.0f, 0.0f );
			infos[ii].transform.localPosition = pos;
		}

		// The grid is disabled after the manual layout, leaving the positions set above.
		m_sGrid.enabled = false;
		m_sPageGrid.Init( infos.Length );
		m_sArrow.Reset();
	}

	void Update()
	{
		// Selection follows whichever card the center-on-child component has centred, rechecked
		// every frame.
		GameObject center = m_sCenter.centeredObject;
		if( null != center )
		{
			PartySelectPartyInfo info = center.GetComponent<PartySelectPartyInfo>();
			m_sSelectParty = info;
			QuestManager.PartyNo = info.m_iPartyID;
			QuestManager.AssistPosition = info.AssistPosi;
			// Pages are zero-based, so party 1 maps to page 0.
			m_sPageGrid.Change(info.m_iPartyID - 1);
		}
	}

	public void Init( int quest, int section, int assist )
	{
		// A quest id of zero or less leaves the labels and stored ids untouched.
		if( 0 >= quest ) { return; }

		m_iQuestID   = quest;
		m_iSectionID = section;
		m_iAssistID  = assist;

        Master.MasterQuest mq = MasterData.Quest;
		Master.QuestList   ql = mq.Find( quest );
		Master.ScenarioInfo si= ql.FindScenario( section );
		Master.BattleInfo  bi = mq.FindBattle( si.battle );
        //設定
		m_sQuestName.text = bi.name;
		m_sQuestLevel.text= bi.level.ToString();
		m_sQuestLandform.spriteName = GameStateManager.GetLanformIcon( si.landform );
        m_sQuestIcon.spriteName = GameStateManager.GetBattleTypeIcon(bi.type);
	}

    //フォーメーション画面へ
	public void Blingin()
	{
        m_sAnimCtrl.PlayInAnimation();
	}
    //戻る
	public void Dismiss()
	{
        m_sAnimCtrl.PlayOutAnimation();

        //戻る時はランチャーも出す必要があるので
        LauncherManager list = FindObjectOfType<LauncherManager>();
        // The user info and menu launcher items come back only if a LauncherManager exists in the
        // scene.
        if (null != list)
        {
            list.Bllingin(LauncherManager.ELauncherItem.eUSERINFO);
            list.Bllingin(LauncherManager.ELauncherItem.eMENU);
        }
	}

    //アシスト名が更新された時の処理
    public void OnSelectAssistUser(AssistCandidateUserInfo info )
    {
        // Every party card gets the same assist.
        PartySelectPartyInfo[] infos = gameObject.GetComponentsInChildren<PartySelectPartyInfo>();
        for (int ii = 0; ii < infos.Length; ++ii )
        {
            infos[ii].SetAssist(info);
        }
		QuestManager.AssistID = info.user.id;

		//パーティ編成が完了してるか
		bool bCompleTutorial = PlayerPrefs.HasKey ("TUTORIAL_PARTYSELECT_PARTY");
		//チュートリアル未完の場合は終了を送出しておく
		if( bCompleTutorial &&
		    false == GameStateManager.Tutorial.IsClear( ETutorial.eSUB_PARTYSELECT ) ) 
		{
			NetworkManager.TutorialClear( ETutorial.eSUB_PARTYSELECT );
		}
		// The step counts as complete if either the local key or the server says so; otherwise the
		// clear is sent and the tutorial text is shown.
		bCompleTutorial |= GameStateManager.Tutorial.IsClear(ETutorial.eSUB_PARTYSELECT);
		if( false == bCompleTutorial )
		{
			//リクエストだけ送って終わる
			NetworkManager.TutorialClear( ETutorial.eSUB_PARTYSELECT );
			//サブチュートリアルのパーティ選択
			string[] msg = TextManager.GetSplit( ETextType.tutorial, 18 );
			m_sTutorialMsg.Init( msg );
		}
    }

    public void OnPartyEdit()
    {
    }

	//アシストを付け替える
	public void OnSelectAssist()
	{
        m_sAssistManager.Blingin();
	}
}
