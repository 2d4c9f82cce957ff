/*
 * Drives the field map scene for one world: it loads or reuses the map's background and location
 * prefabs, builds a graph of location objects joined by route objects, decides which parts are
 * visible or enabled, then plays the resulting reveal animations and quest popups. Start compares
 * the unlock ids saved in PlayerPrefs at the last visit with the current ones. It first lays the
 * map out from the saved state, then switches FindUnlock to the live state and propagates again
 * from the frontier, so the differences are queued as animations. Queued work waits in
 * m_animationList and m_newObjecttList until StartAnimation, which EndInAnimation and ItemBoxOpen
 * start, plays it in a fixed order and ends in EndAllAnimation. Scroll helpers move the clipped
 * panel to a target while keeping it inside its bounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Master;

//======================================================
// フィールドマネージャ
// フィールドシーンの管理を行う
//======================================================
public class FieldMapManager : MonoBehaviour
{
	#region 要素
	/// <summary>
	/// Overwritten from QuestManager.WorldID in Awake, so the inspector value only matters when no
	/// world id is set yet. It keys the asset paths and the PlayerPrefs entries.
	/// </summary>
	[SerializeField]
	public int m_worldId = 1;					// ワールドID

	//
	private Dictionary<int, ResponseEvent.EventPeriod> m_eventQuestList = null;
	/// <summary>
	/// Loads the event quest table on first read once GameStateManager.EventData exists. While the
	/// table is missing, a new empty dictionary is returned and nothing is cached, so a later read
	/// can still load it.
	/// </summary>
	public Dictionary<int, ResponseEvent.EventPeriod> EventQuestList {
		get {
			if (m_eventQuestList == null && GameStateManager.EventData != null)
			{
				m_eventQuestList = QuestFunction.GetEventQuest();
			}
			if (m_eventQuestList == null)
			{
				return new Dictionary<int, ResponseEvent.EventPeriod>();
			}
			return m_eventQuestList;
		}
	}

	/// <summary>
	/// Static, so it survives scene reloads. ForceQuest sets it so EndAllAnimation will not reopen
	/// the quest window; EndAllAnimation and OpenQuestWindow clear it again.
	/// </summary>
	public static bool s_bForceQuest = false;

	/// <summary>
	/// Backing field for m_instance, filled lazily and cleared by Destroy().
	/// </summary>
	private static FieldMapManager _m_instance;

	//
	public UITexture								m_sTitle = null;		// タイトル
	public UITweenReset								m_sTitleAnim = null;	// タイトルアニメ管理

	public AnimationController						m_sAnimationCtrl;		// アニメーション管理

	public QuestWindow								m_sQuestWindow;			// クエストメニュー
	public UIPanel									m_sScrollView;			// カメラ移動用オブジェクト
	public GameObject								m_goPiece;				// 現在位置を示すオブジェクト
	public ItemBox									m_itemBox;
	public Animation								m_goOpenEffect;
	public Animation								m_goAdventEffect;
	public GameObject								m_tapBlocker;
	public QuestGetItem								m_questGetItem;

	public GameObject								m_fieldmap_root;

	public LauncherManager							m_launcher;

	#region パネル系
	[SerializeField] public GameObject				m_diagramNew = null;			// 図鑑NEWマーク
	[SerializeField] public GameObject				m_diagramBadge = null;			// 図鑑バッジ
	[SerializeField] public UILabel				m_diagramBadgeText = null;		// 図鑑バッジテキスト

	public  GameObject								m_btnEventMap;					// イベントマップボタン
	public  GameObject								m_btnEventMapNew;				// イベントマップNEWマーク
	public  GameObject								m_btnEventMapBadge;				// イベントマップバッジ
	public  UILabel									m_btnEventMapBadgeText;			// イベントマップバッジテキスト
	#endregion

	//
	private FieldMapArea							m_area;
	private FieldMap_ObjectBase						m_firstObject;
	private PopupUseItemList						m_sUsePopup;
	/// <summary>
	/// Unlock ids saved at the previous visit, filled by InitOldUnlock and read only through
	/// FindOldUnlock.
	/// </summary>
	private Dictionary<int, bool> m_OldUnlockList;
	public FieldMapLoader							m_loading;
	#endregion

	#region 配列
	/// <summary>
	/// Indexed by EArrow, so it holds one sprite per direction, four slots in all.
	/// </summary>
	public UISprite[]								m_viewArrows = new UISprite[(int)EArrow.eMAX];

	/// <summary>
	/// Names of the piece's animation states in enumeration order. StartPieceAnimation plays the
	/// first as the move and the second as the arrival.
	/// </summary>
	private List<string> 							m_pieceAnimationName = new List<string>();
	/// <summary>
	/// Stays true from construction until EndAllAnimation finishes the return sequence.
	/// </summary>
	private bool									m_isAnimationPlaying = true;
	/// <summary>
	/// Steps queued by CheckRoot and Start, played one after another by RootingAnimation and then
	/// cleared.
	/// </summary>
	private List<AnimationBase>						m_animationList = new List<AnimationBase>();
	/// <summary>
	/// Keyed by unlock id; each entry gathers the objects revealed by that unlock for
	/// NewRootAnimation.
	/// </summary>
	private Dictionary<int, NewVissibleAnimation>	m_newObjecttList = new Dictionary<int, NewVissibleAnimation>();
	/// <summary>
	/// Cache for FindNowUnlock, so UnlockManager is asked about each unlock id once per component
	/// lifetime.
	/// </summary>
	private Dictionary<int, bool>					m_UnlockCheckedList = new Dictionary<int, bool>();
	/// <summary>
	/// Location objects keyed by m_iLocationID. If two objects share an id, the one found later
	/// replaces the earlier one.
	/// </summary>
	private Dictionary<int, FieldMap_ObjectBase>	m_objectList = new Dictionary<int, FieldMap_ObjectBase>();
	private FieldMap_Root[]							m_rootList = null;
	/// <summary>
	/// True while Start lays out the map from the saved unlock state. Start sets it false before
	/// the new-unlock pass, so FindUnlock then reads the live state.
	/// </summary>
	private bool m_useOldUnlock = true;
	private Dictionary<QuestManager.EQuestType, List<int>>	m_typeQuestList;
	#endregion

	#region プロパティ
	public bool IsAnimationPlaying { get { return m_isAnimationPlaying; } }
	#endregion

	#region デリゲート
	public enum EArrow
	{
		eTOP = 0,
		eRIGHT,
		eBOTTOM,
		eLEFT,
		eMAX,
	}

	/// <summary>
	/// Base for queued steps. The default step yields nothing, and yieldBreak gives subclasses an
	/// empty coroutine to return.
	/// </summary>
	private class AnimationBase
	{
		public virtual IEnumerator StartAnimation( ){ yield break;}

		protected IEnumerator yieldBreak( ){ yield break;}
	}

	/// <summary>
	/// Plays a location's status change to the status recorded when the step was queued.
	/// </summary>
	private class AnimationObject : AnimationBase
	{
		private FieldMap_ObjectBase m_obj;
		private FieldMap_ObjectBase.EStatus m_eStatus;
		public AnimationObject( FieldMap_ObjectBase obj, FieldMap_ObjectBase.EStatus eStatus )
		{
			m_obj = obj;
			m_eStatus = eStatus;
		}

		public override IEnumerator StartAnimation()
		{
			return m_obj.StartAnimation(m_eStatus);
		}
	}

	/// <summary>
	/// The enemy info is set in the constructor, when the step is queued, while the delete effect
	/// runs only when the step is played. Non-spot objects leave m_obj null and play as an empty
	/// step.
	/// </summary>
	private class AnimationEnemyDelete : AnimationBase
	{
		private FieldMap_Spot m_obj;
		public AnimationEnemyDelete( FieldMap_ObjectBase obj , int questCn)
		{
			if( obj.GetObjType() == FieldMap_ObjectBase.EObjType.eSPOT )
			{
				m_obj = obj as FieldMap_Spot;
				m_obj.SetEnemyInfo(questCn , true);
			}
		}

		public override IEnumerator StartAnimation()
		{
			if(m_obj != null )
			{
				return m_obj.EnemyDelete(  );
			}
			return yieldBreak();
		}
	}

	/// <summary>
	/// Fills a route in the given direction over 0.5 seconds.
	/// </summary>
	private class AnimationRoot : AnimationBase
	{
		private FieldMap_Root m_root;
		private FieldMap_Root.EMove m_eMove;
		public AnimationRoot( FieldMap_Root root, FieldMap_Root.EMove eMove )
		{
			m_root = root;
			m_eMove = eMove;
		}
		
		public override IEnumerator StartAnimation()
		{
			return m_root.Fill(m_eMove, 0.5f);
		}
	}

	/// <summary>
	/// The HashSets keep a location or object from being listed twice when several sources register
	/// it under the same unlock id.
	/// </summary>
	private class NewVissibleAnimation
	{
		public HashSet<int> unlockLocationList = new HashSet<int>();
		public HashSet<GameObject> vissibleObjectList = new HashSet<GameObject>();

		public NewVissibleAnimation( )
		{
		}
	}

	/// <summary>
	/// Returns the cached manager or searches the scene for one; the result is null if none exists.
	/// </summary>
	public static FieldMapManager m_instance
	{
		get
		{
			if( _m_instance == null )
			{
				_m_instance = FindObjectOfType<FieldMapManager>();
			}
			return _m_instance;
		}
	}

	public void Awake( )
	{
		// A world id of 0 counts as unset: the inspector value is used if it is positive,
		// otherwise 1. The field then takes whatever QuestManager holds.
		if( QuestManager.WorldID == 0 ) 
			QuestManager.WorldID = ( m_worldId > 0 ) ? m_worldId : 1;

		m_worldId = QuestManager.WorldID;

		//
		// ピース座標
		m_pieceAnimationName = new List<string>();
		// Requires m_goPiece to carry an Animation component. The order of its states decides
		// which clip is the move and which is the arrival.
		foreach( AnimationState state in m_goPiece.animation )
		{
			m_pieceAnimationName.Add( state.name );
		}

		//
		m_sScrollView.Refresh();
	}
	
	// 初回判定のキー
	private string GetFirstCheckKey(int worldId)
	{
		// PlayerPrefs key marking that the world has been opened once; for example, world 3 gives
		// checkRoot3.
		return "checkRoot" + worldId.ToString();
	}

	// タイトル情報
	public static string GetTitlePath( int areaCn )
	{
		// Area numbers are zero-padded to four digits, so 12 gives field/bg/fieldmap_title0012.
		// The background and location paths below follow the same rule.
		return "field/bg/fieldmap_title" + areaCn.ToString("D4");
	}

	// 背景情報
	public static string GetBgPath(  int areaCn )
	{
		return "field/prefab/fieldmap_back" + areaCn.ToString("D4");
	}

	// ロケーション情報
	public static string GetLocationPath( int areaCn)
	{
		return "field/prefab/fieldmap_" + areaCn.ToString("D4");
	}

	/// <summary>
	/// Loads or reuses the background and location prefabs under m_fieldmap_root and sets m_area.
	/// Any child under the root counts as an already built map: then no bundle is loaded, m_area is
	/// taken from the existing children, and the drag area is left as it was. Both bundle loads are
	/// requested before either is waited on, so they can progress together.
	/// </summary>
	public IEnumerator LoadLocationAsset()
	{
		string pathTitle    = GetTitlePath( m_worldId );
		string pathBg       = GetBgPath( m_worldId );
		string pathLocation = GetLocationPath( m_worldId );

		//
		UITexture texBg = null;

		// フィールド再利用判定
		bool locationExists = m_fieldmap_root.transform.childCount > 0;

		// アセットバンドルの読み込み
		if( !locationExists )
		{
			if( !AssetBundleManager.IsLoad( pathBg ) )
			{
				AssetBundleManager.Load( pathBg, null ) ;
			}

			if( !AssetBundleManager.IsLoad( pathLocation ) )
			{
				AssetBundleManager.Load( pathLocation, null );
			}
		}

		//
		// 背景読み込み
		if( !locationExists )
		{
			// Polls once per frame, requesting the connecting icon each time, until the bundle is
			// ready. Load is then called again to fetch the loaded objects, and the first one is
			// instantiated.
			while( !AssetBundleManager.IsLoad( pathBg ) )
			{
				ConnectingIcon.DispRequest() ;
				yield return 1;
			}

			Object[] bgTmp = AssetBundleManager.Load( pathBg, null );
			GameObject bgObj = Instantiate(bgTmp[0]) as GameObject ;
			// Parented under the field root, so a later visit finds it and skips loading.
			bgObj.transform.parent = m_fieldmap_root.transform;
			bgObj.transform.localScale = new Vector3(1f, 1f, 1f);
			bgObj.transform.position = new Vector3(0f, 0f, 0f); 

			texBg = bgObj.GetComponent<UITexture>();
		}

		//
		// 位置情報読み込み
		if( !locationExists )
		{
			while( !AssetBundleManager.IsLoad( pathLocation ) )
			{
				ConnectingIcon.DispRequest() ;
				yield return 1 ;
			}

			Object[] mapTmp = AssetBundleManager.Load( pathLocation, null );
			GameObject mapObj = Instantiate(mapTmp[0]) as GameObject ;
			mapObj.transform.parent = m_fieldmap_root.transform;
			mapObj.transform.localScale = new Vector3(1f, 1f, 1f);
			mapObj.transform.position = new Vector3(0f, 0f, 0f); 

			m_area = mapObj.GetComponent<FieldMapArea>( );
		}
		else
		{
			m_area = m_fieldmap_root.GetComponentInChildren<FieldMapArea>();
		}

		// 地域名 タイトルの設定
		if( m_sTitle != null )
		{
			AttachAssetBundleTexture.Set( m_sTitle, pathTitle );
		}

		//
		BoxCollider dragArea = m_fieldmap_root.GetComponent<BoxCollider>();
		// The drag collider is sized to the background texture only when the background was just
		// created, since texBg stays null on reuse.
		if( null != dragArea &&  null != texBg )
		{
			dragArea.size = new Vector3((float)texBg.width, (float)texBg.height);
		}

		yield return 1;
		yield break;
	}


	// 初期化処理
	public IEnumerator Start( )
	{
		//
		SetTapBlock( true );
		// Taps are blocked first, and the map assets must finish loading before any location
		// object can be found in the scene.
		yield return StartCoroutine(LoadLocationAsset());

		//
		FieldMap_ObjectBase[] locationList = FindObjectsOfType<FieldMap_ObjectBase>();

		// 解放状態の保存  (開放するマップの情報リストを保持してしまうよ）
		foreach( FieldMap_ObjectBase obj in locationList )
		{
			m_objectList[ obj.m_iLocationID ] = obj;
		}
		// Captures the previously saved unlock ids now, before CheckHiddenRoot overwrites the
		// saved list with the current state.
		InitOldUnlock();

		// ロケーションリストの初期化
		QuestManager.LoadLocation( m_worldId, 0 );

		// 最初のロケーションを探す
		if( null != m_area )
		{
			m_firstObject = m_area.m_firstLocation;
		}

		// ロケーションが開かれていなかったら最初のロケーションで初期化
		if( 0 == QuestManager.Location )
		{
			// With no current location, play starts at the area's first location.
			if ( null != m_firstObject )
				QuestManager.Location = m_firstObject.m_iLocationID;
		}

		// ルートリストの取得
		m_rootList = FindObjectsOfType<FieldMap_Root>();

		// 初回フィールド確認
		bool isFirstCheck = PlayerPrefs.GetInt(GetFirstCheckKey(m_worldId), 0) == 0;

		// オブジェクトの初期化
		List<FieldMap_ObjectBase> searchPointList = new List<FieldMap_ObjectBase>();

		// インしたとき表示する次のマップ
		FieldMap_ObjectBase lastPlayObject = null;

		// 毎回ボート復活チェック対象探索
		List<FieldMap_ObjectBase> RepopTargetList = new List<FieldMap_ObjectBase>();

		// すべての復活ボート数
		int allRepopTargetNum = 0;

		foreach (KeyValuePair<int, FieldMap_ObjectBase> pair in m_objectList)
		{
			FieldMap_ObjectBase location = pair.Value;
			location.Init();
			
			// 専用モードなら情報を取得
			if( location.m_location == null ) continue;
			
			// 現在のクエストがあるフィールドを探す
			if (QuestManager.Location > 0 && QuestManager.Location == location.m_iLocationID && FindUnlock(location.m_location.unlock_cn))
			{
				// Still under the saved unlock state, so the piece is placed only on a current
				// location that was already unlocked at the last visit.
				lastPlayObject = location;
			}

			//
			// フィールド上のエネミーが出現場所確認対象。図鑑登録は除く。
			if (location.GetObjType() == FieldMap_ObjectBase.EObjType.eSPOT)
			{
				// Every spot counts toward the total passed to the repop manager, but only spots
				// reporting IsRepopTarget go into the candidate list.
				allRepopTargetNum ++;
				if(location.IsRepopTarget())
				{
					// エネミーが出現場所確認対象
					RepopTargetList.Add(location);
				}
			}
		}

		// ルート情報取得
		searchPointList.AddRange(RootInit(!isFirstCheck));

		// クエストで進行可能位置が設定されていなかった場合
		if( lastPlayObject == null )
		{
			lastPlayObject = m_firstObject;
		}

		// 現在位置のセット
		if (lastPlayObject != null)
		{
			// フィールドの現在地を設定
			m_goPiece.transform.position = lastPlayObject.GetPiecePos(); 
		}
		else
		{
			// 最初の地点が見つからない場合は隠す
			m_goPiece.SetActive(false);
		}
		
		// 初回なら初プレーのチェックポイントから開く
		if (isFirstCheck && m_firstObject != null )
		{
			// On the first visit the map is opened from the first location without animation. This
			// still reads the saved unlock state, which equals the current one when no unlock list
			// has been saved for this world.
			CheckRoot(m_firstObject, false);
		}
		// From here FindUnlock reads the live state, so the propagation below reaches what became
		// unlocked since the last visit and queues it as animation.
		m_useOldUnlock = false;

		// 新規出現するオブジェクトなどのチェック処理
		CheckHiddenRoot();

		// クエストを達成した状態での地域入りだったら足跡出し
		if (
			QuestManager.Location > 0 &&
			lastPlayObject != null &&
			QuestManager.Info != null &&
			QuestManager.Win &&
			QuestManager.IsReturn &&
			lastPlayObject.GetObjType() == FieldMap_ObjectBase.EObjType.eSPOT
		)
		{
			// Queued before the frontier propagation adds its steps, so on a won return the
			// cleared spot's enemy effect plays first.
			m_animationList.Add(new AnimationEnemyDelete(lastPlayObject , QuestManager.Info.cn));
		}
		
		// 新規エリアの解放を行う
		if (isFirstCheck == false)
		{
			foreach (var searchObject in searchPointList)
			{
				// Each frontier location propagates again with animation. Any route or location
				// whose status rises is queued instead of being changed at once.
				CheckRoot(searchObject, true);
			}
		}
		
		// 現在地にカメラを移動
		if ( lastPlayObject != null )
		{
			SetScrollView(lastPlayObject.gameObject);
		}
		// 現在地の設定が空だった場合
		else
		{
			// 左下のロケーションにカメラをよせる
			m_sScrollView.transform.localPosition = new Vector3(0, 0, 0);
		}

		// スクロールバーの修正
		m_sScrollView.clipOffset = m_sScrollView.transform.localPosition*-1;
		{
			m_sAnimationCtrl.PlayInAnimation();
		}

		//
		Sound_Manager.BGM.Play(EBGMKind.eBGM_MAP, 0.5f, true);

		//
		if( isFirstCheck )
		{
			// Set only after the first-visit pass has run, so the pass repeats on any load that
			// does not reach this point.
			PlayerPrefs.SetInt( GetFirstCheckKey(m_worldId), 1 );
		}

		// 図鑑ボタン
		SetDiaglamButton();

		//
		SetEventMapButton();

		// 毎回出現チェック
		FieldMapRepopManager.RepopQuest( m_worldId, RepopTargetList, allRepopTargetNum);

		//
		if( null != m_loading )
		{
			m_loading.LoadEnd();
		}
		// 2.5秒後にタイトル消去
		if (null != m_sTitleAnim)
		{
			// Invoke calls the method by name, so renaming DismissCountryName would stop the title
			// from closing without any error.
			Invoke("DismissCountryName", 2.5f);
		}
		yield break;
	}

	// タイトルの消去
	private void DismissCountryName()
	{
		m_sTitleAnim.ResetTweenForward();
	}

	// 棒更新
	private List<FieldMap_ObjectBase> RootInit(bool bRootSearch)
	{
		// Registers each route with the locations at both ends and initialises it. When
		// bRootSearch is set, it also returns the frontier: every location that is enabled while
		// the location across one of its routes is not. For example, a route A–B with A enabled
		// and B only visible adds A once, however many such routes A has. Routes missing an end
		// are linked but never add to the frontier.
		List<FieldMap_ObjectBase> ret = new List<FieldMap_ObjectBase>();
		foreach (FieldMap_Root root in m_rootList)
		{
			// ルートから続いているオブジェクトに繋げる
			if (root.m_linkLeft != null)
				root.m_linkLeft.LinkRoot.Add(root);
			if (root.m_linkRight != null)
				root.m_linkRight.LinkRoot.Add(root);
			root.Init();

			// 新初期化フィールド検索
			if (bRootSearch == false) continue;
			if (root.m_linkLeft == null || root.m_linkRight == null) continue;
			if
				(!ret.Contains(root.m_linkLeft) &&
				root.m_linkLeft.m_status == FieldMap_ObjectBase.EStatus.eENABLE &&
				root.m_linkRight.m_status != FieldMap_ObjectBase.EStatus.eENABLE)
				ret.Add(root.m_linkLeft);

			if
				(!ret.Contains(root.m_linkRight) &&
				root.m_linkRight.m_status == FieldMap_ObjectBase.EStatus.eENABLE &&
				root.m_linkLeft.m_status != FieldMap_ObjectBase.EStatus.eENABLE)
				ret.Add(root.m_linkRight);
		}
		return ret;
	}
	
	// 図鑑ボタン
	private void SetDiaglamButton()
	{
		// The badge shows the number of diagram quests returned and hides at zero. The NEW mark
		// follows CheckNewQuest on the same list.
		Master.QuestList[] diaglamQuest = QuestFunction.GetDiagramQuset(true);
		int diagramNum = diaglamQuest.Length;
		bool isDiagramNew = QuestFunction.CheckNewQuest(diaglamQuest);
		if (null != m_diagramNew)
		{
			m_diagramNew.SetActive(isDiagramNew);
		}
		if (null != m_diagramBadge)
		{
			m_diagramBadge.SetActive( (0 < diagramNum) );
		}
		if (null != m_diagramBadgeText)
		{
			m_diagramBadgeText.text = diagramNum.ToString();
		}
	}

	// イベントマップボタン
	private void SetEventMapButton()
	{
		// The button starts hidden. It is shown only when an event area is enabled at server time
		// and the first such area is unlocked; later areas in the list are never considered. The
		// badge text is left unchanged when the count is zero, since the badge itself is hidden
		// then.
		if (null == m_btnEventMap)
		{
			return;
		}

		// 初期化
		m_btnEventMap.SetActive(false);

		// イベントなしで終了
		if (GameStateManager.EventData == null)
		{
			return;
		}
		var eventAreaList = GameStateManager.EventData.GetEnableEventArea(GameStateManager.GetServerNow());
		if (null == eventAreaList || eventAreaList.Count <= 0)
		{
			return;
		}

		// 解放確認してからガッツリ表示
		var area = WorldDictionary.FindArea(eventAreaList[0]);
		if (null == area || !UnlockManager.IsUnlock(area.info.unlock_cn))
		{
			return;
		}

		// 表示
		m_btnEventMap.SetActive(true);

		var areaQuestList = QuestFunction.GetAreaPlayableQuest(eventAreaList[0], true);
		bool isEventNew = QuestFunction.CheckNewQuest(areaQuestList);
		int  eventNum   = QuestFunction.CountBadge(areaQuestList);

		if (null != m_btnEventMapNew)
		{
			m_btnEventMapNew.SetActive(isEventNew);
		}
		if (null != m_btnEventMapBadge)
		{
			m_btnEventMapBadge.SetActive(0 < eventNum);
		}
		if (m_btnEventMapBadgeText != null && eventNum > 0)
		{
			m_btnEventMapBadgeText.text = eventNum.ToString();
		}
	}

	// ワールドマップへ
	public void OnWorldMapButton()
	{
		m_launcher.GotoWorldMap();
	}

	// イベントマップへ
	public void OnEventMapButton()
	{
		// Only the first enabled event area is used, and it must pass CheckEnableArea rather than
		// the unlock test used for the button.
		if (GameStateManager.EventData == null)
		{
			return;
		}
		var eventAreaList = GameStateManager.EventData.GetEnableEventArea(GameStateManager.GetServerNow());
		if (null == eventAreaList || eventAreaList.Count <= 0)
		{
			return;
		}

		int eventAreaCn = eventAreaList[0];
		if (!GameStateManager.CheckEnableArea(eventAreaCn))
		{
			return;
		}

		StartCoroutine( LoadEventMap( eventAreaCn ) );
	}

	public IEnumerator LoadEventMap(int areaCn) 
	{
		// The field map change is requested, and the coroutine ends in the same frame.
		GameStateManager.ChangeFieldMap( areaCn );
		yield break;
	}

	//自殺
	private void Destroy()
	{
		// Only clears the cached instance, so the next m_instance read searches the scene again.
		_m_instance = null;
	}

	// オブジェクトの削除処理
	private void OnDestroy() 
	{
		// フィールドマップ用アセットのアン読み込み
		AssetBundleManager.UnloadAll();
	}

	// 隠しオブジェクトチェック
	private List<FieldMap_ObjectBase> CheckHiddenRoot()
	{
		// Finds what the unlocks gained since the last visit reveal and records it for
		// NewRootAnimation. Locations whose visible unlock id is new are made visible and grouped
		// under that id; routes with a hidden unlock location whose visible id is new are grouped
		// the same way. Calling GetNewUnlockID also saves the current ids, so a second call in the
		// same visit finds nothing new. The returned list holds the ends of such routes whose
		// status is not eNONE.
		List<FieldMap_ObjectBase> ret = new List<FieldMap_ObjectBase>();
		HashSet<int> unlockIds = new HashSet<int>(GetNewUnlockID());
		if (unlockIds == null || unlockIds.Count <= 0)
		{
			return ret;
		}
		
		foreach (KeyValuePair<int, FieldMap_ObjectBase> kv_pair in m_objectList)
		{
			FieldMap_ObjectBase thisLocation = kv_pair.Value;
			if (thisLocation.m_location == null || !unlockIds.Contains(thisLocation.m_location.GetVissibleUnlockCn()))
			{
				continue;
			}

			thisLocation.VisibleInit();
			SetNewRootObject(thisLocation.m_location.GetVissibleUnlockCn(), thisLocation.gameObject, thisLocation.m_location.cn);
		}


		foreach (FieldMap_Root root in m_rootList)
		{
			if (root.m_hiddenUnlockLocation <= 0)
			{
				continue;
			}
			
			// The route's hidden unlock location is looked up by location id among this map's
			// objects; an id not placed on this map skips the route.
			var loc = FindObject(root.m_hiddenUnlockLocation);
			if(loc == null || loc.m_location == null)
			{
				continue;
			}
			if (!unlockIds.Contains(loc.m_location.GetVissibleUnlockCn()))
			{
				continue;
			}

			SetNewRootObject(loc.m_location.GetVissibleUnlockCn(), root.gameObject, loc.m_location.cn);
			
			var links = new FieldMap_ObjectBase[] { root.m_linkLeft, root.m_linkRight };
			foreach (var link in links)
			{
				if (link != null && link.m_status != FieldMap_ObjectBase.EStatus.eNONE) {
					ret.Add(link);
				}
			}
		}
		return ret;
	}

	// 解放オブジェクト設定
	private void SetNewRootObject(int unlockCn, GameObject obj, int locationCn)
	{
		// Unlock ids of zero or less mean no unlock and are ignored.
		if(unlockCn <= 0)
		{
			return;
		}
		if (!m_newObjecttList.ContainsKey(unlockCn))
		{
			m_newObjecttList.Add(unlockCn, new NewVissibleAnimation());
		}
		m_newObjecttList[unlockCn].unlockLocationList.Add(locationCn);
		m_newObjecttList[unlockCn].vissibleObjectList.Add(obj);
	}

	// オブジェクトに繋がっているオブジェクトに状態を伝達
	private void CheckRoot(FieldMap_ObjectBase location,
		bool bSetAnimation = false,
		FieldMap_Root checkRoot = null,
		FieldMap_ObjectBase.EStatus link_status = FieldMap_ObjectBase.EStatus.eENABLE,
		FieldMap_Root.EMove eMove = FieldMap_Root.EMove.eNONE,
		FieldMap_ObjectBase firstLocation = null		// 同時処理のためのトリガー
		)
	{
		// Spreads a status from location across its routes, depth first. The starting location
		// (firstLocation, passed through every recursive call) always takes link_status. Every
		// other location is skipped if its status is already at or above link_status in EStatus
		// order, if its unlock is not found, or, on a non-enable pass, if the route it came
		// through is not visible. Because a non-starting location is only ever raised, a path
		// stops at a location already at that level.
		bool isFirstOne = false;
		if (firstLocation == null || firstLocation == location)
		{
			firstLocation = location;
			isFirstOne = true;
		}

		// 情報が設定されていないオブジェクトは処理しない
		if (isFirstOne == false)
		{
			// 座標はEStatusで定義されているオブジェクトの状態を示す数値で比較
			if ((int)location.m_status >= (int)link_status) {
				return;
			}
			// オブジェクトが解放済かどうか確認する
			if (location.m_location == null || !FindUnlock(location.m_location.unlock_cn))
			{
				return;
			}

			// ルートのチェック
			if (checkRoot != null)
			{
				// An enable pass through a route opens the route itself, either queued as a fill
				// toward the side being entered or immediately.
				if (link_status == FieldMap_ObjectBase.EStatus.eENABLE)
				{
					if (bSetAnimation)		// 演出用なら演出を有効にして解放状態に
					{
						m_animationList.Add(new AnimationRoot(checkRoot, eMove));
					}
					else					// 演出なしならすぐに解放状態に
					{
						checkRoot.SetEnable();
					}
				}
				else
				{
					// そのオブジェクトが出現できているか確認する
					if (!checkRoot.CheckVissible()) {
						return;
					}
				}
			}
		}


		// 接続相手が情報が設定されているオブジェクトならそのオブジェクトもチェック
		location.m_status = link_status;
		// The starting location is never animated, only updated. Other locations are set without
		// their visual change and queued to play it later.
		if (bSetAnimation && isFirstOne == false)
		{
			location.SetLocationStatus(link_status, false);
			m_animationList.Add(new AnimationObject(location, link_status));
		}
		else
		{
			location.StatusUpdate();
		}
			
		//既に開放済みの場合は可視化の演出は入れない。
		if (!location.IsOpen())
		{
			// Past a location that is not open, the pass drops to eVISSIBLE. For example, from
			// open A, an unlocked but unopened neighbour B becomes enabled, but B's own neighbours
			// are at most made visible, and one already at eVISSIBLE stops the walk.
			link_status = FieldMap_ObjectBase.EStatus.eVISSIBLE;
		}

		// もし見えているならその先の解放チェックを行う
		if (location.GetObjType() == FieldMap_ObjectBase.EObjType.eOBJECT && link_status != FieldMap_ObjectBase.EStatus.eENABLE)
		{
			// ターゲットなら何もしない
			return;
		}
		// eOBJECT locations pass a status on only during an enable pass. The route that led here
		// is skipped. Each other route recurses into whichever of its ends is not this location,
		// and the move direction names that end.
		foreach (FieldMap_Root root in location.LinkRoot)
		{
			if (root == checkRoot) continue;

			// オブジェクトがから繋がっている線の情報
			if (root.m_linkLeft != location)
			{
				CheckRoot(root.m_linkLeft, bSetAnimation, root, link_status, FieldMap_Root.EMove.eLEFT, firstLocation);
			}
			if (root.m_linkRight != location)
			{
				CheckRoot(root.m_linkRight, bSetAnimation, root, link_status, FieldMap_Root.EMove.eRIGHT, firstLocation);
			}
		}
	}

	public void StartOpenRootAnimation(System.Action endAction = null)
	{
		StartCoroutine(OpenRootAniamtion(endAction));
	}

	/// <summary>
	/// Waits half a second, plays the open effect to its end, runs endAction, then hides the
	/// effect. With no effect assigned, only the delay and endAction remain.
	/// </summary>
	private IEnumerator OpenRootAniamtion(System.Action endAction = null)
	{
		yield return new WaitForSeconds(0.5f);

		if (null != m_goOpenEffect)
		{
			m_goOpenEffect.gameObject.SetActive(true);
			m_goOpenEffect.Play();
		}

		while ( null != m_goOpenEffect && m_goOpenEffect.isPlaying )
		{
			yield return 1;
		}

		if (null != endAction)
		{
			endAction();
		}

		if (null != m_goOpenEffect)
		{
			m_goOpenEffect.gameObject.SetActive(false);
		}
	}

	// アニメーション開始
	public IEnumerator RootingAnimation()
	{
		// Each queued step finishes before the next starts; the list is cleared only after all
		// steps have played.
		foreach (AnimationBase anim in m_animationList)
		{
			yield return StartCoroutine(anim.StartAnimation());
		}
		m_animationList.Clear();
	}

	public IEnumerator NewRootAnimation()
	{
		// Handles each unlock group in turn. It scrolls to a marker named unlock_location plus a
		// location cn under the area's scroll targets, falling back to one of the group's revealed
		// objects. It then fades the objects in and plays the advent effect for its clip length.
		// If the unlock master lists a known item, it waits for a popup naming that item.
		foreach(KeyValuePair<int, NewVissibleAnimation> pair in m_newObjecttList)
		{
			Transform target = null;
			foreach (int loc in pair.Value.unlockLocationList)
			{
				if(m_area.m_scrollTargets == null)
				{
					break;
				}
				
				target = m_area.m_scrollTargets.transform.Find(string.Format("unlock_location{0}", loc));
				if (target != null)
				{
					break;
				}
			}
			if (target == null)
			{
				// The set is never empty, since SetNewRootObject adds an object with every
				// location. HashSet order is unspecified, so this only picks some revealed object
				// as the fallback scroll target.
				var top = pair.Value.vissibleObjectList.First();
				if (top != null)
				{
					target = top.gameObject.transform;
				}
			}
			if (target != null)
			{
				yield return StartCoroutine(MoveScrollView(target.gameObject, 0.5f, 0.0f));
			}

			// 表示
			foreach (var obj in pair.Value.vissibleObjectList)
			{
				obj.SetActive(true);
				// Alpha is forced to 0 at once, then tweened to 1 over one second, so the objects
				// fade in.
				TweenAlpha.Begin(obj, 0.0f, 0.0f);
				TweenAlpha.Begin(obj, 1.0f, 1.0f);
			}

			// 出現演出
			m_goAdventEffect.gameObject.SetActive(true);
			m_goAdventEffect.Play();
			yield return new WaitForSeconds(m_goAdventEffect.clip.length);
			m_goAdventEffect.gameObject.SetActive(false);

			//解放アイテム表示対応
			Master.UnlockInfo unlock = MasterData.Unlock.Find(pair.Key);
			string item_name = string.Empty;
			foreach (var item in unlock.item)
			{
				var itemInfo = MasterData.Item.Find(item.cn);
				if (itemInfo == null) continue;

				//とりあえず最後のアイテムを表示
				item_name = itemInfo.name;
			}

			// When several items are known, the last one's name is used. With none found, no popup
			// is shown and the loop moves straight on.
			bool stop = false;
			if (item_name != string.Empty)
			{
				stop = true;
				PopupManager.Create(string.Format("「{0}」により、\r\n新たなルートが出現しました。", item_name), (result) => {
					stop = false;
				}, ESEMenuKind.eWINDOW_OPEN);
			}
			
			while (stop)
				yield return 1;
		}
		m_newObjecttList.Clear();
	}

	/// <summary>
	/// Scales the bounds by the panel's lossy scale, builds the view rectangle centred on pos, and
	/// asks NGUIMath.ConstrainRect for the offset that keeps that rectangle inside the bounds;
	/// callers subtract it from the target position. For example, with pos.x 100 and a half width
	/// of 50 the view spans 50 to 150, so a bound max of 120 leaves it 30 past the right edge.
	/// </summary>
	public Vector3 CalculateConstrainOffset(Vector2 pos, Vector2 viewLossyScale, Vector2 viewSize, Vector2 boundMin, Vector2 boundMax)
	{
		boundMin.x *= viewLossyScale.x;
		boundMin.y *= viewLossyScale.y;
		boundMax.x *= viewLossyScale.x;
		boundMax.y *= viewLossyScale.y;

		float hw = viewSize.x * 0.5f * viewLossyScale.x;
		float hh = viewSize.y * 0.5f * viewLossyScale.x;

		Vector2 min = new Vector2(boundMin.x, boundMin.y);
		Vector2 max = new Vector2(boundMax.x, boundMax.y);
		Vector2 viewMin = new Vector2(pos.x - hw, pos.y - hh);
		Vector2 viewMax = new Vector2(pos.x + hw, pos.y + hh);

		return NGUIMath.ConstrainRect(min, max, viewMin, viewMax);
	}

	// 対象のオブジェクト位置にカメラを移動
	public void SetScrollView(GameObject target)
	{
		// Moves the panel by minus the target's world position, then pulls it back inside the
		// scroll bounds if a UIScrollView is present. For a target that moves with the panel, this
		// brings the target to the world origin. clipOffset is set to minus the local position, so
		// the clipped area follows the move.
		Vector3 pos = m_sScrollView.transform.position - target.gameObject.transform.position;

		UIScrollView scrollView = m_sScrollView.GetComponent<UIScrollView>();
		if (scrollView != null)
		{
			Vector3 constraint = CalculateConstrainOffset(pos, m_sScrollView.transform.lossyScale, m_sScrollView.GetViewSize(), scrollView.bounds.min, scrollView.bounds.max);
			pos -= constraint;
		}

		m_sScrollView.transform.position = pos;
		m_sScrollView.clipOffset = m_sScrollView.transform.localPosition * -1;
	}

	// 移動演出付
	public IEnumerator MoveScrollView(GameObject target, float moveTime = 0.5f, float stopTime = 0.0f)
	{
		// Reaches the same destination as SetScrollView by linear interpolation. timer is clamped
		// to moveTime, so the last frame lands exactly on endPos; for example, moveTime 0.5 with
		// 0.1 s frames gives rates 0.2, 0.4, 0.6, 0.8 and 1.0. The do-while always runs at least
		// one frame.
		if (stopTime > 0.0f)
		{
			yield return new WaitForSeconds(stopTime);
		}

		float timer = 0.0f;
		Vector3 startPos = m_sScrollView.transform.position;
		Vector3 endPos = m_sScrollView.transform.position - target.gameObject.transform.position;

		UIScrollView scrollView = m_sScrollView.GetComponent<UIScrollView>();
		if (scrollView != null)
		{
			Vector3 constraint = CalculateConstrainOffset(endPos, m_sScrollView.transform.lossyScale, m_sScrollView.GetViewSize(), scrollView.bounds.min, scrollView.bounds.max);
			endPos -= constraint;
		}

		do
		{
			timer = Mathf.Min(moveTime, timer + Time.deltaTime);
			float rate = timer / (moveTime);
			m_sScrollView.transform.position = endPos * rate + startPos * (1.0f - rate);
			m_sScrollView.clipOffset = m_sScrollView.transform.localPosition * -1;
			yield return 1;
		}
		while (timer < moveTime);
	}

	public void EndInAnimation()
	{
		StartCoroutine(StartAnimation());
	}

	public IEnumerator StartAnimation()
	{
		// The return sequence runs in this order: the item-get display on a quest return, new
		// reveals before route fills, then the unlock, clear and review popups, each waited on.
		// Finally EndAllAnimation releases the block.
		SetTapBlock(true);

		if (QuestManager.IsReturn && m_questGetItem.OpenCheck())
		{
			m_questGetItem.Open();
			while (m_questGetItem.IsPlaying())
			{
				yield return 1;
			}
		}

			yield return StartCoroutine(NewRootAnimation());
			yield return StartCoroutine(RootingAnimation());

		yield return StartCoroutine(QuestUnlockPopup());

		yield return StartCoroutine(QuestClearPopup());

		yield return StartCoroutine(ReviewPopup());

		// すべてのアニメーション終了
		EndAllAnimation();
	}

	private IEnumerator ReviewPopup()
	{
		// Shown at most once per device: every path that settles it writes EndReviewPopup, and the
		// key's presence skips the popup from then on. It also requires server data, a won return,
		// an unsettled mission check, a cleared record for the quest looked up below, and a review
		// URL.
		if (GameStateManager.ResData == null || GameStateManager.ResData.server == null || GameStateManager.ResData.server.mode == 4)
		{
			// スキップ
			yield break;
		}
		if (!QuestManager.IsReturn || !QuestManager.Win)
		{
			yield break;
		}
		if (PlayerPrefs.HasKey("EndReviewPopup"))
		{
			yield break;
		}

		// 1話クリアリワードを受け取っているか確認
		if( GameStateManager.Mission != null)
		{
			if ( GameStateManager.Mission.IsClear( 1 ))
			{
				PlayerPrefs.SetInt("EndReviewPopup", 1);
				yield break;
			}	
		}

		//　first clear ?
		QuestInfo userQuest = GameStateManager.Quest.Find( 47 );
		if( userQuest == null || userQuest.clear <= 0)
		{
			yield break;
		}

		string reviewURL = null;
		reviewURL = GameStateManager.URL.Find("review_android");
		if (reviewURL == null || reviewURL == string.Empty)
		{
			yield break;
		}

		bool bWait = true;
		// On yes, the mission is reported first and the URL opens only in its callback, so the
		// wait lasts until that callback runs. On any other result, the popup is just marked as
		// done.
		PopupManager.CreateYesNo(TextManager.Get(ETextType.common, 7), (result) => {
			if (result == EAction.ePROGRESS) {
				NetworkManager.MissionAccomplish(1, (resultMission) => {
					PlayerPrefs.SetInt("EndReviewPopup", 1);
					GameStateManager.OpenURL(reviewURL);
					bWait = false;
				});
			}
			else {
				PlayerPrefs.SetInt("EndReviewPopup", 1);
				bWait = false;
			}
		});
		while (bWait)
		{
			yield return 1;
		}

		// Flushes the EndReviewPopup key to storage.
		PlayerPrefs.Save();
		yield break;
	}

	// クエストのクリアで解放されたクエスト立てるよポップアップ
	private IEnumerator QuestUnlockPopup()
	{
		// After a won return on a cleared quest, lists the main quests unlocked by that clear
		// whose area differs from the area WorldDictionary gives for m_worldId. It waits for a
		// single popup showing all their messages. Quests of other types or with no known location
		// are left out, and nothing is shown if none remain.
		if (!QuestManager.IsReturn || !QuestManager.Win || QuestManager.Info == null)
		{
			yield break;
		}

		QuestInfo userQuest = GameStateManager.Quest.Find(QuestManager.Info.cn);
		if( userQuest.clear <= 0 )
		{
			// クリア履歴がないので実績解除もなしとして飛ばす
			yield break;
		}
		
		List<int> unlockList = UnlockManager.FindUnlockIdByQuestClear(QuestManager.Info.cn);
		Master.QuestList[] questList = UnlockManager.FindUnlockQuestByList(unlockList, false);

		List<string> messageList = new List<string>();

		WorldDictionary.Location location = null;
		WorldDictionary.Area area = WorldDictionary.FindArea(m_worldId);

		foreach(Master.QuestList info in questList)
		{
			if(info.type != (int)QuestManager.EQuestType.eMain)
			{
				continue;
			}
			// クエストのエリアを見つける
			location = WorldDictionary.FindQuest(info.cn);
			if (location == null || location.area == area) continue;	// 同じエリアなら表示しない
			messageList.Add(UnlockManager.GetUnlockMessageQuest(info, false));
		}
		
		if (messageList.Count <= 0)
		{
			// 実績がなかったらポップアップも開かない
			yield break;
		}

		bool bPopup = true;
		PopupManager.CreateByList(messageList.ToArray(), () =>
		{
			bPopup = false;
		});

		while (bPopup)
		{
			yield return 1;
		}
	}

	/// <summary>
	/// クエストクリア時にメッセージの表示
	/// </summary>
	/// <returns></returns>
	private IEnumerator QuestClearPopup()
	{
		// Shows the quest's own clear message if it has one and its record shows a clear, and
		// waits until the popup is closed.
		if (!QuestManager.IsReturn || !QuestManager.Win || QuestManager.Info == null)
		{
			yield break;
		}

		if (QuestManager.Info.clear_popup_message == null || QuestManager.Info.clear_popup_message == string.Empty)
		{
			yield break;
		}

		QuestInfo userQuest = GameStateManager.Quest.Find(QuestManager.Info.cn);
		if (userQuest.clear <= 0)
		{
			// 初クリアでないので飛ばす
			yield break;
		}

		bool bPopup = true;
		PopupManager.Create(QuestManager.Info.clear_popup_message, (result) =>
		{
			bPopup = false;
		});

		while (bPopup)
		{
			yield return 1;
		}
	}

	/// <summary>
	/// Free, event-free and weekly types, including every day-of-week variant, count as free. Any
	/// other value, including values outside the enum, returns false.
	/// </summary>
	public static bool IsFreeQuest(int type)
	{
		switch ((QuestManager.EQuestType)type)
		{
			case QuestManager.EQuestType.eEventFree:
			case QuestManager.EQuestType.eWeek:
			case QuestManager.EQuestType.eWeek_MON:
			case QuestManager.EQuestType.eWeek_TUE:
			case QuestManager.EQuestType.eWeek_WED:
			case QuestManager.EQuestType.eWeek_THU:
			case QuestManager.EQuestType.eWeek_FRI:
			case QuestManager.EQuestType.eWeek_SAT:
			case QuestManager.EQuestType.eWeek_SUN:
			case QuestManager.EQuestType.eFree:
				return true;
			default:
				// それ以外の処理
				break;
		}
		return false;
	}

	// 戻ってきたときのアニメーション終了処理
	public void EndAllAnimation()
	{
		// bCrear is true on a win whose played scenario is the highest-numbered one of a non-free
		// quest, for example scenarios numbered 1 to 3 with scenario 3 just played. The quest
		// window reopens at the current location only when bCrear is false, the scene is a quest
		// return and no quest was forced.
		bool bCrear =
			(
				QuestManager.Info != null &&
				QuestManager.Scenario != null &&
				QuestManager.Info.scenario.Select(x => x.no).Max() == QuestManager.Scenario.no &&
				!IsFreeQuest(QuestManager.Info.type)
			) && QuestManager.Win;

		// チュートリアル待機解除
		if (FieldTutorialManager.m_instance != null)
		{
			FieldTutorialManager.m_instance.TutorialAnimationEnd();
		}

		// 進化なしならクエストウィンドウオープン
		if (!bCrear && QuestManager.IsReturn && !s_bForceQuest)
		{
			OpenQuestWindow(QuestManager.Location);
		}

		SetTapBlock(false);

		// Clears the return and force flags and marks the animation done, so IsAnimationPlaying
		// reads false from here on.
		QuestManager.IsReturn = false;
		s_bForceQuest = false;
		m_isAnimationPlaying = false;
	}

	public void OnPrevScene()
	{
		SceneChanger.Request(ESceneID.eWORLDMAP);
	}

	public void SetPiece(FieldMap_ObjectBase obj, System.Action endMethod = null)
	{
		// Runs the piece move as a coroutine; endMethod is called once the arrival animation ends.
		StartCoroutine(StartPieceAnimation(obj.GetPiecePos(), endMethod));
	}

	private IEnumerator StartPieceAnimation(Vector3 endPos, System.Action endMethod = null)
	{
		// 現在設置してあるならそこから移動
		if (m_goPiece.activeSelf)
		{
			// A visible piece tweens to endPos over 0.3 seconds while playing its first clip; a
			// hidden piece is placed and shown at once.
			TweenPosition.Begin(m_goPiece, 0.3f, endPos, true);
			if (m_pieceAnimationName != null)
			{
				m_goPiece.animation.Play(m_pieceAnimationName[0]);
			}

			// 移動演出終了待ち
			yield return 1;
			while (m_goPiece.animation.isPlaying)
			{
				yield return 1;
			}
		}
		else
		{
			// 座標を即時反映し表示
			m_goPiece.transform.localPosition = endPos;
			m_goPiece.SetActive(true);
		}

		if (m_pieceAnimationName != null)
		{
			// Needs at least two animation states on the piece, since index 1 is the arrival clip.
			m_goPiece.animation.Play(m_pieceAnimationName[1]);
		}

		// 到着演出終了待ち
		yield return 1;
		Sound_Manager.SE.PlaySE(ESEMenuKind.eLOGINBONUS_STAMP);
		while (m_goPiece.animation.isPlaying)
		{
			yield return 1;
		}

		//
		if (endMethod != null)
		{
			endMethod();
		}
	}
	
	public void ForceQuest(int quest)
	{
		// Unknown quests and quests with no scenarios are ignored. Otherwise the force flag keeps
		// EndAllAnimation from reopening the quest window.
		Master.QuestList questInfo = MasterData.Quest.Find(quest);
		if (questInfo == null || questInfo.scenario.Length <= 0)
		{
			// 不正
			return;
		}

		s_bForceQuest = true;
		m_sQuestWindow.StartQuest(quest, 1);
	}

	// クエストウィンドウオープン
	public void OpenQuestWindow(int locationID)
	{
		// チュートリアル待機解除
		if (FieldTutorialManager.m_instance != null)
		{
			FieldTutorialManager.m_instance.OpenQuestWindow();
		}

		// The current scroll offset and position are stored in QuestManager before the window
		// opens. locationID must exist in WorldDictionary, since its area, region and world are
		// read for the visit report.
		QuestManager.WorldOffset = m_sScrollView.clipOffset;
		QuestManager.WorldPosi = m_sScrollView.transform.localPosition;
		m_sQuestWindow.Location = locationID;
		m_sQuestWindow.Blingin();

		s_bForceQuest = false;
		
		WorldDictionary.Location loc = WorldDictionary.FindLocation(locationID);
		NetworkManager.VisitLocation( loc.area.region.world.cn, loc.area.region.info.cn, loc.area.info.cn, loc.info.cn, null);
	}
	
	// 解放状態を確認する　新規判定を行う
	public bool FindUnlock( int unlockCn )
	{
		// While Start lays out the saved state, this answers from the last visit's ids; afterwards
		// it answers from the live, cached state.
		if( m_useOldUnlock ) { return FindOldUnlock(unlockCn); }
		else { return FindNowUnlock(unlockCn); }
	}

	// 解放状態を確認する
	public bool FindNowUnlock(int unlockCn)
	{
		// The first answer for each id is kept for the life of this component.
		if( !m_UnlockCheckedList.ContainsKey(unlockCn)) { m_UnlockCheckedList[unlockCn] = UnlockManager.IsUnlock(unlockCn); }
		return m_UnlockCheckedList[ unlockCn ];
	}

	// 保存状態から解放を確認する
	public bool FindOldUnlock(int unlockCn)
	{
		// Builds the saved list on first use if Start has not already done so.
		if( m_OldUnlockList == null ) { InitOldUnlock(); }
		return m_OldUnlockList.ContainsKey( unlockCn );
	}

	private void InitOldUnlock()
	{
		m_OldUnlockList = new Dictionary<int, bool>();
		foreach (int keyCn in GetOldUnlockID())
		{
			m_OldUnlockList[keyCn] = true;
		}
	}

	// ロケーションが表示に必要な状態から探す
	public bool FindLocationVisible(int location)
	{
		// ロケーションが認識用のキーを設定しているか
		WorldDictionary.Location targetLocation = WorldDictionary.FindLocation(location);
		// Unknown locations count as not visible. Otherwise the answer depends on the location's
		// visible unlock id and the current FindUnlock mode.
		if (targetLocation == null || targetLocation.info == null) {
			return false;
		}

		return FindUnlock(targetLocation.info.GetVissibleUnlockCn());
	}

	#region 保存関係

	// 古い保存状態から新しく生まれた解放情報だけ抜く
	private int[] GetNewUnlockID()
	{
		// Also saves the current ids, so the next visit treats them as old. For example, saved 3,7
		// and current 3,7,12 returns 12 and saves 3,7,12. If nothing was saved, old equals current
		// and nothing is new.
		int[] oldIDs = GetOldUnlockID();
		int[] nowIDs = GetNowUnlockID();
		SaveUnlockID(nowIDs);

		return nowIDs.Except(oldIDs).ToArray();
	}

	// 現在の解放状態を調べる
	private int[] GetNowUnlockID()
	{
		// Collects, without duplicates, each placed location's unlock id and non-negative visible
		// unlock id that are currently unlocked.
		HashSet<int> unlockList = new HashSet<int>();
		foreach (KeyValuePair<int, FieldMap_ObjectBase> kv_pair in m_objectList)
		{
			FieldMap_ObjectBase location = kv_pair.Value;
			if (location.m_location == null || unlockList.Contains(location.m_location.unlock_cn)) continue;

			if (FindNowUnlock(location.m_location.unlock_cn))
			{
				unlockList.Add(location.m_location.unlock_cn);
			}
			if (location.m_location.visible_unlock_cn < 0 || unlockList.Contains(location.m_location.visible_unlock_cn)) continue;

			if (FindNowUnlock(location.m_location.visible_unlock_cn))
			{
				unlockList.Add(location.m_location.visible_unlock_cn);
			}
		}
		return unlockList.ToArray();
	}

	// 古い解放状態を取得する
	private int[] GetOldUnlockID()
	{
		if (!PlayerPrefs.HasKey(GetSaveUnlocksKey()))
		{
			// 古いデータがない場合は全部古くする
			return GetNowUnlockID();
		}
		// Parses the comma list and drops empty pieces, so an empty saved string yields no ids. A
		// non-numeric piece would make int.Parse throw.
		return PlayerPrefs.GetString(GetSaveUnlocksKey(), string.Empty).Split(',').Where(x => x != string.Empty).Select(x => int.Parse(x)).ToArray();
	}

	// 解放状態を保存する
	private void SaveUnlockID(int[] unlocks)
	{
		// A null array is saved as an empty string, which still creates the key, so later reads
		// return no ids rather than the current state.
		string result = string.Empty;
		if(unlocks != null)
		{
			result = string.Join(",", unlocks.Select(x => x.ToString()).ToArray());
		}
		
		PlayerPrefs.SetString(GetSaveUnlocksKey(), result);
	}

	// 解放状態用のキーを取得する
	private string GetSaveUnlocksKey()
	{
		// Kept per world; for example, world 3 gives FieldUnlocks_w3.
		return "FieldUnlocks_w" + m_worldId.ToString();
	}
	#endregion

	public FieldMap_ObjectBase FindObject(int location)
	{
		// Returns null for ids not placed on this map.
		if(!m_objectList.ContainsKey(location))
		{
			return null;
		}
		return m_objectList[location];
	}

	public void SetTapBlock(bool enable)
	{
		// The blocker and the launcher lamp change together: blocking turns the lamp off, and
		// unblocking sets it to home.
		if (m_tapBlocker != null)
		{
			m_tapBlocker.SetActive(enable);
		}
		if(m_launcher != null)
		{
			if(enable)
			{
				m_launcher.SetLampType(LauncherManager.ELampType.eNONE);
			}
			else
			{
				m_launcher.SetLampType(LauncherManager.ELampType.eHOME);
			}
		}
	}

	// 一定時間だけ何も動かないようにする
	public void StartTapBlockForSeconds(float sec, System.Action action = null)
	{
		StartCoroutine(TapBlockForSeconds(sec, action));
	}

	private IEnumerator TapBlockForSeconds( float sec, System.Action action = null)
	{
		// Requires m_tapBlocker. If a blocker is already up, this only waits and leaves it on for
		// whoever raised it; otherwise it raises the blocker for sec seconds and then lowers it.
		// action runs after the wait in both cases.
		if( !m_tapBlocker.activeSelf )
		{
			SetTapBlock( true );
			yield return new WaitForSeconds( sec );
			SetTapBlock( false );
		}
		else
		{
			yield return new WaitForSeconds( sec );
		}

		if( action != null )
		{
			action();
		}
	}

	public void ChangeViewHitState( bool top, bool right, bool bottom, bool left)
	{
		// An arrow is hidden on each side reported as hit and shown otherwise.
		if (m_viewArrows[ (int)EArrow.eTOP ] != null) {
			m_viewArrows[ (int)EArrow.eTOP ].gameObject.SetActive( !top );
		}
		if (m_viewArrows[ (int)EArrow.eRIGHT ] != null) {
			m_viewArrows[ (int)EArrow.eRIGHT ].gameObject.SetActive( !right );
		}
		if (m_viewArrows[ (int)EArrow.eBOTTOM ] != null) {
			m_viewArrows[ (int)EArrow.eBOTTOM ].gameObject.SetActive( !bottom );
		}
		if (m_viewArrows[ (int)EArrow.eLEFT ] != null) {
			m_viewArrows[ (int)EArrow.eLEFT ].gameObject.SetActive( !left );
		}
	}

	public void ItemBoxOpen(
		EDropGrade grade,
		EGetType type,
		int cn,
		int num,
		bool isNew = false,
		FieldMap_ObjectBase searchObject = null
		)
	{
		SetTapBlock( true );
		// Taps stay blocked while the box plays. When it finishes with a searchObject, propagation
		// restarts from that object with animation, and the whole return sequence replays the
		// newly queued steps before unblocking.
		m_itemBox.StartAnimation( grade, type, cn, num, isNew, true, true, true, () => {	
			// 逆走対策
			if( searchObject != null )
			{
				CheckRoot(searchObject, true);
				StartCoroutine(StartAnimation());
			}
		});
	}

	public static IEnumerable<T> FindComponentsWithTag<T>( string tag) where T : Component
	{
		// Deferred LINQ: the tag search runs only when the result is enumerated, and objects
		// lacking a T component are dropped.
		return GameObject.FindGameObjectsWithTag( tag )
		                 .Select( x=> x.GetComponent<T>() )
		                 .Where( x => x != null  );
	}

	// アイテム使用ポップアップ
	public void OpenItemPopup()
	{
		// 存在したらそれを表示
		if( null != m_sUsePopup )
		{
			// The popup is created from Resources on first use and shown again through Disp on
			// later calls.
			m_sUsePopup.Disp();
		}
		else
		{
			// なかったら生成して表示
			GameObject obj = Instantiate( Resources.Load(  "UI/Common/PopupUseItem" ) ) as GameObject;
			m_sUsePopup = obj.GetComponent<PopupUseItemList>();
		}
	}
	#endregion
}
