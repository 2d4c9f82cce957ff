/*
 * Drives a drill-down scenario list. A static stack of PageInfo entries records which category
 * each page shows and where its scroll view stood. Next pushes a page and Prev pops one; both
 * disable the back button and leave the rebuild to PageInit. PageInit destroys the current rows,
 * builds rows for the top page's category through the Create methods, and restores that page's
 * scroll state. List items set the selected area and chapter in static properties before calling
 * Next, and LoadScenario starts the chosen quest. Because all this state is static, it outlives
 * the component until Reset or OnClose clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using Master;


public class ScenarioListManager : MonoBehaviour 
{
	/// <summary>
	/// シナリオ分類.
	/// </summary>
	public enum ECategory
	{
		eROOT,
		eMAIN,
		eSUB,
		eMAIN_SCENARIO,
		eSUB_AREA,
		eSUB_CHAPTER,
		eSUB_SCENARIO,
	}

	public UILabel			m_sTitle;
	public AnimationController	m_sAnim;
	public AnimationController	m_sPageAnim;
	public UITweenReset		m_sPanelAnim;

	/// <summary>
	/// ベースアイテムPrefab（メインストーリー、サブストーリー、…)
	/// </summary>
	public GameObject m_goBaseItemPrefab;
	
	public GameObject m_goChapterPrefab;

	public GameObject m_goSidePrefab;
	
	public GameObject m_goMainScenarioItemPrefab;
	
	public GameObject m_goSubChapterItemPrefab;

	public UIButton			m_sBackButton;

	/// <summary>
	/// シナリオ選択
	/// </summary>
	static public bool		m_bGotoScenario = false;

	/// <summary>
	/// LoadScenario sets this and Reset clears it. Being static, it keeps its value across scene
	/// loads.
	/// </summary>
	public static bool GotoScenario
	{
		get{ return m_bGotoScenario; }
		set{ m_bGotoScenario = value; }
	}

	/// <summary>
	/// 選択したストーリーエリア情報.
	/// </summary>
	public static Master.AreaInfo Area
	{
		get;
		set;
	}
	
	/// <summary>
	/// Area and Chapter filter the side and main episode pages. Reset does not clear them.
	/// </summary>
	public static int Chapter
	{
		get;
		set;
	}

	/// <summary>
	/// ページ情報.
	/// </summary>
	public class PageInfo
	{
		public ECategory category
		{
			get;
			set;
		}

		public Vector2 clip
		{
			get;
			set;
		}

		public Vector3 position
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Navigation stack whose last entry is the page on screen. PageInit needs it to hold at least
	/// one entry.
	/// </summary>
	public static List<PageInfo> m_vPageList = new List<PageInfo>();

	private UIScrollView		m_sScroll;
	private UIGrid				m_sGrid;

	private bool				m_bInit;

	private List<GameObject>	m_vListItem = new List<GameObject>();

	/// <summary>
	/// Scroll offset and position captured on the first Setup. Every newly pushed page starts from
	/// this state.
	/// </summary>
	private PageInfo			m_vBaseInfo = new PageInfo();

	/// <summary>
	/// Clears only the flag and the stack; Area and Chapter keep their values.
	/// </summary>
	public static void Reset()
	{
		m_bGotoScenario = false;
		m_vPageList.Clear();
	}

	/// <summary>
	/// 閉じるボタン
	/// </summary>
	public void OnClose()
	{
		m_vPageList.Clear();

		gameObject.SetActive(false);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Setup()
	{
		// Components and the base scroll state are captured only once, and later opens reuse them.
		if( !m_bInit )
		{
			m_sScroll = gameObject.GetComponentInChildren<UIScrollView>();
			m_sGrid = gameObject.GetComponentInChildren<UIGrid>();

			m_vBaseInfo.clip = m_sScroll.panel.clipOffset;
			m_vBaseInfo.position = m_sScroll.transform.localPosition;
		}

		// An empty stack, as on first open or after OnClose or Reset, starts at the root page.
		if( m_vPageList.Count == 0 )
		{
			PageInfo info = new PageInfo();
			info.category = ECategory.eROOT;
			info.clip = m_sScroll.panel.clipOffset;
			info.position = m_sScroll.transform.localPosition;

			m_vPageList.Add( info );
		}

		PageInit();
		m_bInit = true;
	}

	public void Init()
	{
		gameObject.SetActive( true );

		Setup();

		m_sAnim.PlayInAnimation();
		m_sPanelAnim.ResetTweenForward();
	}

	public void Next( ECategory category )
	{
		// 同じものは除く
		if( m_vPageList.Count != 0
		 && category == m_vPageList[m_vPageList.Count-1].category )
		{
			return;
		}
		Debug.Log( category );

		// A new page starts at the base scroll state. The page being left first saves its current
		// scroll state so Prev can return to it.
		PageInfo info = new PageInfo();
		info.category = category;
		info.clip = m_vBaseInfo.clip;
		info.position = m_vBaseInfo.position;

		if( m_vPageList.Count != 0 )
		{
			// 位置を記憶
			m_vPageList[m_vPageList.Count-1].clip = m_sScroll.panel.clipOffset;
			m_vPageList[m_vPageList.Count-1].position = m_sScroll.transform.localPosition;
		}

		m_vPageList.Add( info );

		// PageInit re-enables the back button after rebuilding. ScenarioListPage.OnPageInit is the
		// caller that runs PageInit.
		m_sBackButton.isEnabled = false;
		m_sPageAnim.PlayForceInAnimation();

		Sound_Manager.SE.PlaySE( ESEMenuKind.eSELECT );
	}

	public void Prev()
	{
		// Popping does not rebuild the list. The back button stays disabled until the next
		// PageInit.
		if( 0 < m_vPageList.Count )
		{
			m_vPageList.RemoveAt( m_vPageList.Count-1 );
		}
		m_sBackButton.isEnabled = false;

		Sound_Manager.SE.PlaySE( ESEMenuKind.eCANCEL );

	}

	public void LoadScenario( QuestList quest )
	{
		// Ignored while a scene change, fade or network request is running, so repeated taps
		// cannot start several loads.
		if( SceneChanger.IsExec
		 || FadeController.IsExec
		 || NetworkManager.IsExec() )
		{
			Debug.Log( "多重リクエスト" );
			return;
		}

		m_bGotoScenario = true;
		
		Sound_Manager.SE.PlaySE( ESEMenuKind.eQUEST_START );

		QuestManager.LoadMemory( quest.cn );
	}
	
	/// <summary>
	/// ページ初期化.
	/// </summary>
	public void PageInit()
	{
		// Rows are unparented before Destroy, which takes effect only at frame end. This way the
		// Reposition below lays out only the new rows.
		for( int i = 0; i < m_vListItem.Count; i++ )
		{
			m_vListItem[i].transform.parent = null;
			GameObject.Destroy( m_vListItem[i] );
		}
		m_vListItem.Clear();

		// eSUB_AREA has no case, so that page stays empty.
		switch( m_vPageList[m_vPageList.Count-1].category )
		{
			// ROOT
			case ECategory.eROOT:	CreateRoot();				break;

			// メイン
			case ECategory.eMAIN:	CreateMain();				break;

			// サブ
			case ECategory.eSUB:	CreateSide();				break;

			// メインエピソード一覧
			case ECategory.eMAIN_SCENARIO:	CreateMainEpisode();		break;

			// サブ・チャプタ
			case ECategory.eSUB_CHAPTER:	CreateSideChapter();		break;

			// サブ・エピソード
			case ECategory.eSUB_SCENARIO:	CreateSideEpisode();		break;
		}

		m_sGrid.Reposition();
		// Restores the scroll state stored for this page: the base state for a fresh page, or the
		// saved one when returning through Prev.
		m_sScroll.panel.clipOffset = m_vPageList[m_vPageList.Count-1].clip;
		m_sScroll.transform.localPosition = m_vPageList[m_vPageList.Count-1].position;

		m_sBackButton.isEnabled = true;

		Debug.Log( "Event" );
	}

	public void CreateRoot()
	{
		System.Array	array = System.Enum.GetValues(typeof(QuestManager.EQuestType));
		
		// Only the eMain and eSide quest types get a row, and each row is labelled and named by
		// the enum value's name.
		for( int j = array.Length, i = 0; i < j; i++ )
		{
			string	label = string.Empty;
			
			switch( (QuestManager.EQuestType)array.GetValue( i ) )
			{
				case QuestManager.EQuestType.eMain:	// メイン.
				case QuestManager.EQuestType.eSide:	// サブ.
					break;
					
				default:
					continue;
			}
			
			label = array.GetValue( i ).ToString();

			GameObject obj = CreatePrefab( m_goBaseItemPrefab );
			obj.name = label;
			obj.GetComponent<ScenarioCategoryListItem>().Init( (QuestManager.EQuestType)array.GetValue( i ) );
		}

		m_sTitle.text = "シナリオ一覧";
		
		m_sBackButton.gameObject.SetActive( false );
	}

	public void CreateMain()
	{
		List<int>	list = new List<int>();

		// Collects each distinct chapter of main quests in the player's quest list, sorted
		// ascending. Chapter 7 becomes a row named "007".
		for( int j = 0; j < GameStateManager.Quest.list.Count; j++ )
		{
			QuestList	master = MasterData.Quest.Find(GameStateManager.Quest.list[j].cn);

			if( master == null )	continue;
			if( master.type != (int)QuestManager.EQuestType.eMain )	continue;

			if( !list.Contains(master.chapter) )
			{
				list.Add( master.chapter );
			}
		}
		list.Sort();

		for( int i = 0; i < list.Count; i++ )
		{
			GameObject obj = CreatePrefab( m_goChapterPrefab );

			obj.GetComponent<ScenarioChapterListItem>().Init( list[i] );
			
			obj.name = list[i].ToString("D3");
		}

		m_sTitle.text = "メインストーリー";
		
		m_sBackButton.gameObject.SetActive( true );
	}

	public void CreateMainEpisode()
	{
		QuestList	lastQuest = null;
		
		for( int i = 0; i < MasterData.Quest.list.Length; i++ )
		{
			QuestList	master = MasterData.Quest.list[i];

			if( master == null )	continue;
			if( master.type != (int)QuestManager.EQuestType.eMain )	continue;	// メイン以外は表示しない
			if( Chapter != master.chapter )	continue;	// 章違い
			
			QuestInfo	info = GameStateManager.Quest.Find( master.cn );
			// Only cleared quests of the chosen chapter are listed. lastQuest keeps the cleared
			// quest with the highest section.
			if( info != null && 0 < info.clear )
			{	// クリア済み
				GameObject obj = CreatePrefab( m_goMainScenarioItemPrefab );
				obj.name = master.section.ToString("D3");
				obj.GetComponent<ScenarioEpisodeListItem>().Init( master, true );

				if( lastQuest == null
				 || lastQuest.section < master.section )
				{	// セクション番号で比較
					lastQuest = master;
				}
			}
			
			// The title comes from the chapter's section 1 quest, whether or not it is cleared.
			if( master.section == 1 ) {
				m_sTitle.text = "第"+ Chapter.ToString() +"章\r\n" + master.chapter_name;
			}
		}
		
		// The quest after the highest cleared one is added as the next playable episode, but only
		// if it belongs to the same chapter.
		QuestList	nextQuest = MasterData.Quest.GetNextMainQuest( lastQuest );
		if( nextQuest != null
		 && Chapter == nextQuest.chapter )
		{	// 次話
			GameObject obj = CreatePrefab( m_goMainScenarioItemPrefab );
			obj.name = nextQuest.section.ToString("D3");
			obj.GetComponent<ScenarioEpisodeListItem>().Init( nextQuest );
		}

		m_sBackButton.gameObject.SetActive( true );
	}
	
	public void CreateSideChapter()
	{
		List<int>	chapters = new List<int>();
		
		// Chapter 1 is always listed, even if no side quest of the area is in the player's list.
		chapters.Add( 1 );

		for( int j = 0; j < GameStateManager.Quest.list.Count; j++ )
		{
			QuestList	master = MasterData.Quest.Find(GameStateManager.Quest.list[j].cn);

			if( master == null )	continue;
			if( master.type != (int)QuestManager.EQuestType.eSide )	continue; // サブ以外は弾く
			// Area must be set before this page is built; quests outside it are skipped.
			if( Area.cn != MasterData.World.FindAreaNo( master.cn ) )	continue;

			if( !chapters.Contains(master.chapter) )
			{
				chapters.Add( master.chapter );
			}
		}
		chapters.Sort();
		
		for( int i = 0; i < chapters.Count; i++ )
		{
			GameObject	obj2 = CreatePrefab( m_goSubChapterItemPrefab );
			
			obj2.GetComponent<ScenarioSubChapterListItem>().Init( chapters[i] );
			
			obj2.name = chapters[i].ToString("D3");
		}

		// The title is the episode name of the area's chapter 1, section 1 side quest.
		QuestList quest1 = MasterData.Quest.GetSideQuest( 1, 1, Area.cn );
		
		m_sTitle.text = quest1.episode_name;
		
		m_sBackButton.gameObject.SetActive( true );
	}
	
	public void CreateSideEpisode()
	{
		QuestList	lastQuest = null;
		QuestList	firstQuest = null;
		
		for( int i = 0; i < MasterData.Quest.list.Length; i++ )
		{
			QuestList	master = MasterData.Quest.list[i];
			
			if( master.type != (int)QuestManager.EQuestType.eSide ) continue; // サブ以外は弾く
			
			if( Area.cn != MasterData.World.FindAreaNo( master.cn ) )
			{
				continue;
			}

			if( Chapter != master.chapter )	continue;
			
			QuestInfo	info = GameStateManager.Quest.Find( master.cn );
			if( info != null && 0 < info.clear )
			{	// クリア済み
				GameObject obj = CreatePrefab( m_goMainScenarioItemPrefab );
				obj.name = master.section.ToString("D3");
				obj.GetComponent<ScenarioEpisodeListItem>().Init( master, true );

				if( lastQuest == null
				 || lastQuest.section < master.section )
				{
					lastQuest = master;
				}
			}

			// firstQuest is the lowest section in the chapter, cleared or not. It is offered when
			// nothing has been cleared yet.
			if( firstQuest == null
			 || firstQuest.section > master.section )
			{
				firstQuest = master;
			}
			
			if( master.section == 1 ) {
				m_sTitle.text = master.episode_name + "　第"+ Chapter.ToString() +"章\r\n" + master.chapter_name;
			}
		}
		
		if( lastQuest != null )
		{
			QuestList	nextQuest = MasterData.Quest.GetNextSideQuest( lastQuest );
			// The follow-up quest is shown only if it is in the same chapter as the highest
			// cleared one.
			if( nextQuest != null
			 && lastQuest.chapter == nextQuest.chapter )
			{	// 次話
				GameObject obj = CreatePrefab( m_goMainScenarioItemPrefab );
				obj.name = nextQuest.section.ToString("D3");
				obj.GetComponent<ScenarioEpisodeListItem>().Init( nextQuest );
			}
		}
		else if( lastQuest == null )
		{	// まだ一つもクリアしていない
			GameObject obj = CreatePrefab( m_goMainScenarioItemPrefab );
			obj.name = firstQuest.section.ToString("D3");
			obj.GetComponent<ScenarioEpisodeListItem>().Init( firstQuest );
		}
		
		m_sBackButton.gameObject.SetActive( true );
	}

	public void CreateSide()
	{
		// Lists the areas of the region found by FindRegion(1, 1) that are unlocked and have a
		// chapter 1, section 1 side quest. Each row is named by its area number.
		RegionInfo masterRegion = MasterData.World.FindRegion( 1, 1 );
		for( int i = 0; i < masterRegion.area.Length; i++ )
		{
			if( !UnlockManager.IsUnlock( masterRegion.area[i].unlock_cn ) )	continue;

			QuestList quest = MasterData.Quest.GetSideQuest( 1, 1, masterRegion.area[i].cn );
			if( quest != null ) { 
				GameObject obj = CreatePrefab( m_goSidePrefab );
				obj.GetComponent<ScenarioSideListItem>().Init( masterRegion.area[i], quest );
				obj.name = masterRegion.area[i].cn.ToString("D3");
			}
		}

		m_sTitle.text = "サブストーリー";
		m_sBackButton.gameObject.SetActive( true );
	}

	public GameObject CreatePrefab( GameObject prefab )
	{
		// Every row is added to m_vListItem so the next PageInit destroys it.
		GameObject obj = UnityEngine.Object.Instantiate( prefab ) as GameObject;
		obj.transform.parent = m_sGrid.transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;

		m_vListItem.Add( obj );

		return obj;
	}
}
