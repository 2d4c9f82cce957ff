/*
 * Runs a two-tab relationship chart screen with a party view and a sub view. Start loads two asset
 * bundles and places each prefab under this object. It then sets up every child icon and arrow
 * from unlocked master data and queues newly unlocked ones into per-view animation lists. A
 * coroutine restores the last viewed character, plays bonus popups and the queued unlock
 * animations, and may leave for the field map. Static fields carry an open quest window or detail
 * view across a scene reload; Awake copies them into instance fields and resets them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CorrelationManager : MonoBehaviour
{
	private const string levelObjectString = "chara_icon_lv";
	private const string charaObjectString = "chara";
	private const string arrowObjectString = "arrow";
	private const string PLAYER_PREFS_KEY = "LAST_CORRELATION_CHARA";

	[Serializable]
	public class ArrowColors
	{
		public UISprite[] m_sprite = new UISprite[0];
	}

	public enum EView
	{
		ePARTY,
		eSUB,

		eMAX,
	}
	public enum EQuestMode
	{
		eNONE,
		eEXEC,
		eMEMORY,

		eMAX,
	}

	/// <summary>
	/// Static so the values survive a scene reload: OpenQuestWindow and ViweCharaDetail set them,
	/// the close paths clear them, and Awake reads and resets them.
	/// </summary>
	private static EView m_sLastView = EView.ePARTY;
	private static int m_sLastChara = 0;
	private static EQuestMode m_sLastMode = EQuestMode.eNONE;

	/// <summary>
	/// Copies of the static state taken in Awake; StartAnimation reads them to reopen the window or
	/// detail view that was open before the reload.
	/// </summary>
	private EQuestMode m_lastMode = EQuestMode.eNONE;
	private EView m_lastView = EView.ePARTY;
	private int m_lastChara = 0;

	public EView m_selectViwe = EView.ePARTY;
	/// <summary>
	/// One entry per EView, filled by Load from the instantiated prefab; an entry stays null if
	/// that bundle did not load.
	/// </summary>
	private CorrelationView[] m_correlationView = new CorrelationView[(int)EView.eMAX];
	public GameObject m_touchDisable = null;

	// 各種プレファブ
	public DetailChara	m_detailChara	 = null;
	public PinchRecognizer	m_gestureManager = null;
	public QuestWindow	m_questWindow = null;
	public GameObject	m_questCollider = null;
	public HomeManager	m_homeManager = null;
	public QuestGetItem	m_sItemBonus = null;
	/// <summary>
	/// Instantiated prefab roots, indexed by EView; the tab toggles switch them on and off.
	/// </summary>
	GameObject[] m_goAssets = new GameObject[ (int)EView.eMAX];

	public UIToggle[] m_toggle = new UIToggle[(int)EView.eMAX];

	/// <summary>
	/// Indexed by color minus one, so color 0 or out-of-range values fall back to white in the
	/// getters.
	/// </summary>
	public UILabel[] m_colorText = new UILabel[0];
	public ArrowColors [] m_colorArrow= new ArrowColors[0];

	/// <summary>
	/// Per-view queue of icons and arrows whose unlock animations StartAnimation plays in list
	/// order; RegistAnimationArrow inserts arrows next to their icons.
	/// </summary>
	List<CorrelationBase>[] m_animationObjectList = new List<CorrelationBase>[(int)EView.eMAX];

	private CorrelationIcon m_lastCharaIcon = null;
	private CorrelationManager.EView m_lastCharaView = CorrelationManager.EView.ePARTY;
	private bool m_bTapEnable = true;

	public bool TapEnable { get { return m_bTapEnable; } }
	bool m_isDitail = false;
	bool m_isQuest = false;
	/// <summary>
	/// Last value Update pushed to drag and tap, so the views are only updated when it changes;
	/// starting at false makes the first enabled frame push true.
	/// </summary>
	bool m_prevStatus = false;
	/// <summary>
	/// True when returning from a quest that was not started from this screen; StartAnimation then
	/// heads to the field map instead of restoring the previous window.
	/// </summary>
	bool m_questMode;
	/// <summary>
	/// Frames since the last multi-touch frame; static, so Awake does not reset it.
	/// </summary>
	static int m_releaseCount = 0;

	void OnDestroy()
	{
		Input.multiTouchEnabled = false;
	}

	void Awake()
	{
		// Pinch gestures need multi-touch; OnDestroy turns it back off when the screen goes away.
		Input.multiTouchEnabled = true;

		//たまに新規作成
		for (int i = 0; i < (int)EView.eMAX; i++)
		{
			m_animationObjectList[i] = new List<CorrelationBase>();
		}
		// The statics are reset right after copying, so a later reload that opened no window
		// starts clean.
		m_lastMode	= m_sLastMode;
		m_lastView	= m_sLastView;
		m_lastChara	= m_sLastChara;
		m_sLastMode = EQuestMode.eNONE;
		m_sLastView = EView.ePARTY;
		m_sLastChara = 0;

		LauncherManager manager = GameObject.FindObjectOfType<LauncherManager>();

		//NOTE: Android，端末再起動時なぜかアプリ再起動(プロセス)がかかる 1回目Start()なし，2回目起動からデータなしの処理継続で死
		if (MasterData.Chara == null || MasterData.Chara.list == null)
		{
			// Returning here leaves m_questMode false, so StartAnimation takes the normal restore
			// path.
			return;
		}

		m_questMode = ! QuestManager.IsLastSceneCorrelation() && QuestManager.IsReturn;
	}

	void Start()
	{
		StartCoroutine( LoadAssetBundle() );
	}

	public Color GetEffectColorText( int color )
	{
		// color is 1-based: color 1 reads m_colorText[0], and 0 or a value above the length gives
		// white.
		if( color <= 0 || color > m_colorText.Length ) return Color.white;

		return m_colorText[ color-1 ].effectColor;
	}

	public Color GetColorText( int color )
	{
		if( color <= 0 || color > m_colorText.Length ) return Color.white;

		return m_colorText[ color-1 ].color;
	}

	public Color GetColorArrow( int color, int level )
	{
		if( color <= 0 || color > m_colorArrow.Length ) return Color.white;
		// level is also 1-based and indexes the sprite array of that color entry.
		if( level <= 0 || level > m_colorArrow[color-1].m_sprite.Length ) return Color.white;

		return m_colorArrow[color-1].m_sprite[level-1].color;
	}

	Dictionary< int, int > GetCorrelationCharaUnlock()
	{
		// Maps each character cn to its highest unlocked level; characters with no unlocked level
		// are left out, and DidAssetBundleLoadSetup hides their icons.
		Dictionary< int, int > ret = new Dictionary<int, int>();
		int level = 0;
		if( MasterData.Chara.correlation == null || MasterData.Chara.correlation.chara == null ) return ret;
		Master.CorrelationChara[] list = MasterData.Chara.correlation.chara;

		foreach( Master.CorrelationChara data in list)
		{
			level = GetCorrelationUnlockLevel(data.level);
			if( level > 0 )
			{
				ret[ data.cn ] =  level;
			}
		}

		return ret;
	}



	Dictionary< int, Master.CorrelationLevel > GetCorrelationArrowUnlock()
	{
		// For each line, keeps the unlocked level entry with the highest level; lines with none
		// unlocked are left out, so their arrows are set up hidden.
		Dictionary< int, Master.CorrelationLevel > ret = new Dictionary<int, Master.CorrelationLevel >();
		if( MasterData.Chara.correlation == null || MasterData.Chara.correlation.chara == null ) return ret;
		Master.CorrelationLine[] list = MasterData.Chara.correlation.line;

		foreach( Master.CorrelationLine data in list)
		{
			Master.CorrelationLevel unlock = null;
			foreach (Master.CorrelationLevel level in data.level)
			{
				if (UnlockManager.IsUnlock(level.unlock_cn))
				{
					if (unlock == null || unlock.level < level.level)
					{
						unlock = level;
					}
				}
			}
			if (unlock != null)
			{
				// 解放されている場合のみ
				ret[data.cn] = unlock;
			}
		}
		return ret;
	}

	int GetCorrelationUnlockLevel( Master.CorrelationLevel[] levelList )
	{
		// Returns 0 when nothing is unlocked or the list is empty; for example, unlocked levels 1
		// and 3 give 3.
		int ret = 0;
		foreach( Master.CorrelationLevel l in levelList )
		{
			if( UnlockManager.IsUnlock( l.unlock_cn ) )
			{
				ret = Mathf.Max(ret,l.level);
			}
		}

		return ret;
	}

	public void OnBackButton()
	{
		// When the screen was reached straight from a quest return with a last country, back
		// clears the pending unlock sets and returns to the field map instead of the previous
		// scene.
		if (m_questMode && GameStateManager.Common.LastCountry > 0)
		{
			// 一度相関図に直接いった場合は、イベントミッションと共に開いたら相関図のみクリアしてFieldMapに戻す
			QuestManager.ClearUnlockCorrelation();
			GameStateManager.ChangeLastFieldMap();
		}
		else
		{
			LauncherManager manager = GameObject.FindObjectOfType<LauncherManager>();
			manager.PrevScene();
		}
	}

	public void OpenQuestWindow( int charaId )
	{
		Debug.Log(string.Format("chara={1}", m_lastMode, charaId) );
		// Records eEXEC with the current tab and character, so a reload while the window is open
		// makes StartAnimation reopen it for the same character.
		Master.QuestList[] list = QuestFunction.GetCharacterQuest(charaId, true);
		if( list.Length <= 0 ) return;	// 無いなら表示しない

		m_sLastMode = EQuestMode.eEXEC;
		m_sLastView = GetCurrentView();
		m_sLastChara = charaId;

		m_questCollider.SetActive( true );

		m_questWindow.BlinginQuestList( list.ToList() );
		m_isQuest = true;
		m_gestureManager.gameObject.SetActive(false);
		//アニメーションして閉じる
		m_questWindow.m_sAnimCtrl.SetOnEndMethod(gameObject, "OutQuestWindow" );
	}

	public void OutQuestWindow()
	{
		// Undoes OpenQuestWindow: gestures and collider are restored and the static restore state
		// cleared.
		m_isQuest = false;
		m_gestureManager.gameObject.SetActive(true);
		m_questCollider.SetActive( false );
		m_sLastMode = EQuestMode.eNONE;
		m_sLastView = CorrelationManager.EView.ePARTY;
		m_sLastChara = 0;
	}


	IEnumerator LoadAssetBundle()
	{
		// Party loads first, then Persons, one after the other; setup indexes both roots and looks
		// up their chara_icon_root children.
		yield return StartCoroutine( Load( (int)CorrelationManager.EView.ePARTY, "Correlation/Party") );
		yield return StartCoroutine( Load( (int)CorrelationManager.EView.eSUB,   "Correlation/Persons") );
		DidAssetBundleLoadSetup();
		yield return null;
		StartCoroutine( StartAnimation() );
	}

	IEnumerator Load( int index, string path )
	{
		GameObject prefab = null;
		// Only paths in the version list are loaded; it polls each frame until the bundle reports
		// loaded, and otherwise leaves the slot empty.
		if (GameStateManager.AssetBundleVersionList.ContainsKey(path ) )
		{
			if (AssetBundleManager.IsLoad(path) == false)
			{
				AssetBundleManager.Load(path, null);
				do
				{
					yield return null;
				} while (AssetBundleManager.IsLoad(path) == false);
			}
			prefab = AssetBundleManager.Get(path)[0] as GameObject;
		}

		if (prefab == null)
		{
			//ERROR処理
			yield break;
		}
		//Instantiate 生成
		m_goAssets[index] = UnityEngine.Object.Instantiate(prefab) as GameObject;
		if (m_goAssets[index] == null)
		{
			//ERROR処理
			yield break;
		}
		//親子関係の設定
		Vector3 vPosOld = m_goAssets[index].transform.localPosition;
		m_goAssets[index].transform.parent = this.transform;
		m_goAssets[index].transform.localPosition = vPosOld;


		m_correlationView[index] = m_goAssets[index].GetComponentsInChildren<CorrelationView>(true)[0];
		Camera[] cameraList = m_goAssets[index].GetComponentsInChildren<Camera>();
		foreach (Camera cam in cameraList)
		{
			// Cameras stay off until StartAnimation has started the force-in animations.
			cam.enabled = false;
		}
	}

	void DidAssetBundleLoadSetup()
	{
		//キャラ解放状況取得
		Dictionary< int, int > charaUnlock = GetCorrelationCharaUnlock();
		Dictionary< int, Master.CorrelationLevel > arrowUnlock = GetCorrelationArrowUnlock();
		CorrelationIcon[] iconBaseList = this.GetComponentsInChildren<CorrelationIcon>(true);
		int level = 0;
		// Each icon falls into one of three cases. Locked or inactive icons are hidden. Unlocked
		// icons that are not new show their level. Newly unlocked icons are queued for animation,
		// unless a sub-view icon is already queued in the party view; that one is set up directly,
		// so the character animates only once.
		foreach (CorrelationIcon icon in iconBaseList)
		{
			if( icon.gameObject.activeSelf == true && charaUnlock.ContainsKey( icon.m_correlationId ) )
			{
				level = charaUnlock[ icon.m_correlationId ];
				//開放済み
				if (QuestManager.UnlockCorrelationChara.Contains(icon.m_correlationId))
				{
					if (icon.GetViewType() == EView.eSUB && CheckRegisted(icon, EView.ePARTY))
					{
						icon.Init(true, this, 2, string.Empty, 0);
					}
					else
					{
						RegistAnimationIcon(icon);
						icon.Init(true, this, icon.IsLv1() ? 1 : 0, string.Empty, 0);
					}
				}
				else
				{
					icon.Init( true, this, level, string.Empty, 0 );
				}
			}
			else
			{
				icon.Init(false, this, 0, string.Empty, 0);
			}
			if (m_sLastChara == icon.m_correlationId && m_sLastView == icon.GetViewType())
			{
				m_lastCharaIcon = icon;
			}
		}

		CorrelationArrow[] arrowBaseList = this.GetComponentsInChildren<CorrelationArrow>(true);
		// Arrows follow the same cases; a queued new arrow starts hidden so its animation can
		// reveal it, while the others are shown at their unlocked level, text and color.
		foreach (CorrelationArrow arrow in arrowBaseList)
		{
			if( arrow.gameObject.activeSelf == true && arrowUnlock.ContainsKey( arrow.m_correlationId ) )
			{
				Master.CorrelationLevel unlock = arrowUnlock[ arrow.m_correlationId ];
				//開放済み
				if (QuestManager.UnlockCorrelationArrow.Contains(arrow.m_correlationId))
				{
					if (arrow.GetViewType() == EView.eSUB && CheckRegisted(arrow, EView.ePARTY))
					{
						arrow.Init(true, this, unlock.level, unlock.text, unlock.color);
					}
					else
					{
						RegistAnimationArrow(arrow);
						arrow.Init(false, this, unlock.level, unlock.text, unlock.color);
					}
				}
				else
				{
					arrow.Init(true, this, unlock.level, unlock.text, unlock.color);
				}
			}
			else
			{
				arrow.Init(false, this, 0, string.Empty, 0);
			}
		}
		// The unlock sets are cleared once consumed, so returning to this screen does not replay
		// the animations.
		QuestManager.ClearUnlockCorrelation();

		// タップ処理
		TapRecognizer tapRecognizer = m_gestureManager.GetComponent<TapRecognizer>();
		if(tapRecognizer != null)
		{
			tapRecognizer.enabled = false;
		}

		// Each tab toggle activates its own prefab root, and clicking it plays force-in on its own
		// icon root and force-out on the other; index 0 is the party tab.
		for (int i = 0; i < (int)CorrelationManager.EView.eMAX; i++)
		{
			if (m_toggle[i] != null)
			{
				UIToggledObjects to = m_toggle[i].gameObject.GetComponent<UIToggledObjects>();
				if (to != null)
				{
					to.activate.Add(m_goAssets[i]);
				}

				UIEventTrigger et = m_toggle[i].gameObject.GetComponent<UIEventTrigger>();
				if (et != null)
				{
					if (i == 0)
					{
						et.onClick.Add(new EventDelegate(m_goAssets[(int)CorrelationManager.EView.ePARTY].transform.Find("chara_icon_root").gameObject.GetComponent<AnimationController>(), "PlayForceInAnimation"));
						et.onClick.Add(new EventDelegate(m_goAssets[(int)CorrelationManager.EView.eSUB].transform.Find("chara_icon_root").gameObject.GetComponent<AnimationController>(), "PlayForceOutAnimation"));
					}
					else
					{
						et.onClick.Add(new EventDelegate(m_goAssets[(int)CorrelationManager.EView.ePARTY].transform.Find("chara_icon_root").gameObject.GetComponent<AnimationController>(), "PlayForceOutAnimation"));
						et.onClick.Add(new EventDelegate(m_goAssets[(int)CorrelationManager.EView.eSUB].transform.Find("chara_icon_root").gameObject.GetComponent<AnimationController>(), "PlayForceInAnimation"));
					}
				}
			}
		}
	}

	IEnumerator StartAnimation()
	{
		// The quest window reopens only after returning from a quest started through
		// OpenQuestWindow; any bonus popup or unlock animation cancels this.
		bool bWindowOpen = QuestManager.IsReturn && m_lastChara > 0 && m_lastMode == EQuestMode.eEXEC;
		bool bAnimatnionExist = false;

		EView nowView = EView.ePARTY;

		// Touch stays blocked for the whole sequence; the paths that stay on this screen unblock
		// it at the end.
		SetTouchDisable( true );
		m_correlationView[(int)EView.ePARTY].m_animCtrl.PlayForceInAnimation();
		m_correlationView[(int)EView.eSUB].m_animCtrl.PlayForceInAnimation();

		yield return null;	// アクティブ制御を入れたので

		foreach (GameObject goAssets in m_goAssets)
		{
			if(goAssets == null)
				continue;
			
			Camera[] cameraList = goAssets.GetComponentsInChildren<Camera>();
			foreach (Camera cam in cameraList)
			{
				cam.enabled = true;
			}
		}

		// Party is always the first tab shown; nowView follows later tab switches.
		m_toggle[(int)EView.ePARTY].value = true;
		m_goAssets[(int)EView.ePARTY].SetActive(true);
		m_goAssets[(int)EView.eSUB].SetActive(false);

		//最後に見ていた位置からスタート
		if (m_lastCharaIcon != null)
		{
			// Scrolls back to the last character only when a window was open and this is not a
			// quest return, switching tab first if needed.
			if( m_lastMode != EQuestMode.eNONE && ! m_questMode )
			{
				if (nowView != m_lastView)
				{
					m_toggle[(int)m_lastView].value = true;
					m_correlationView[(int)m_lastView].m_animCtrl.PlayForceInAnimation();
					yield return 1;
				}
				StartCoroutine(Util.MoveScrollView(m_correlationView[(int)m_lastView].m_scrollView, m_lastCharaIcon.GetMoveTarget()));
			}
		}

		// ミッションボーナスを表示
		if(! m_questMode)
		{
			yield return 1;

			// Waits until the bonus popup has finished playing before going on.
			if( QuestManager.IsReturn && m_sItemBonus.OpenCheck() )
			{
				m_sItemBonus.Open();
				while( m_sItemBonus.IsPlaying() ) yield return 1;
				bWindowOpen = false;
			}
		}

		//アニメーション開始
		for (int i = 0; i < (int)EView.eMAX; i++)
		{
			//アニメーションしないなら無視
			if (m_animationObjectList[i].Count <= 0) continue;

			//移動
			if ((int)nowView != i)
			{
				// Only views with queued items are visited, switching tab as needed; after a short
				// pause each item is scrolled into view and its animation awaited in turn.
				m_toggle[i].value = true;
				m_correlationView[i].m_animCtrl.PlayForceInAnimation();
				nowView = (EView)i;
			}

			yield return new WaitForSeconds( 0.5f );
			if (m_animationObjectList[i] != null)
			{
				foreach (CorrelationBase icon in m_animationObjectList[i])
				{
					yield return StartCoroutine(Util.MoveScrollView(m_correlationView[i].m_scrollView, icon.GetMoveTarget(), 0.35f));
					yield return StartCoroutine(icon.StartAnimation());
					bWindowOpen = false;
					bAnimatnionExist = true;
				}
			}
		}

		// 対象キャラの相関図がアニメーションしたら
		if (bAnimatnionExist == true)
		{
			//テロップ
			bool bWait = true;
			// The notice is shown once after any animation, and the coroutine waits for its
			// callback.
			PopupManager.Create("相関図に追加されたキャラクターの\r\n詳細が見れるようになりました。", new PopupManager.Result( (result) =>
			{
				bWait = false;
			}),ESEMenuKind.eWINDOW_OPEN);
			while (bWait) yield return 1;
		}

		if( ! m_questMode )
		{
			// イベントミッションのクリア演出
			if (QuestManager.IsReturn && QuestManager.Win && QuestManager.Info != null)
			{
 				bool bWait = true;
				Master.AreaInfo area = null;
				// The callback keeps the area only if it is unlocked; once the popups close, the
				// scene jumps to that field map and skips the rest.
				UnlockManager.PopupUnlockLocationByQuestClear(QuestManager.Info.cn, (Master.AreaInfo info) =>
				{
					if (info != null)
					{
						if (UnlockManager.IsUnlock(info.unlock_cn))
						{
							area = info;
						}
					}
				},
				() => bWait = false);
				while (bWait) yield return null;

				if (area != null)
				{
					SceneChanger.Request(GameStateManager.GetFieldMapScene(area.cn));
					yield break;
				}
			}

			//クエストウィンドウ
			if (bWindowOpen)
			{
				yield return 1;
				OpenQuestWindow(m_lastChara);
			}
		}
		else if( m_questMode )
		{
			// Quest-return mode never unblocks touch: it waits one second, then goes to the movie
			// scene if the main menu tutorial is not cleared, or else to the last field map.
			yield return new WaitForSeconds(1.0f);
			if (GameStateManager.Tutorial.IsClear(ETutorial.eMAIN_MENU) == false)
			{
				// チュートリアルが終わっていない場合は
				// ここで終える！
				SceneChanger.Request(ESceneID.eMOVIE);
				yield break;
			}

			GameStateManager.ChangeLastFieldMapRequest();
			yield break;
		}

		if(m_lastMode == EQuestMode.eMEMORY)
		{
			// eMEMORY restore reopens the detail view in its scenario form.
			ViweCharaDetail( m_lastChara, true);
		}

		if( ! m_questMode )
		{
			// IsReturn is cleared here so a later visit does not replay the return effects.
			QuestManager.IsReturn = false;
		}
		SetTouchDisable( false );
		yield break;
	}

	public void ViweCharaDetail(int charaId, bool bScenario = false )
	{
		// Opens a detail view and records eMEMORY state; CheckObjectDestroy waits for the detail
		// object to be destroyed, then restores gestures and clears the statics.
		var detail = UnityEngine.Object.Instantiate( m_detailChara, new Vector3(0,0,0), Quaternion.identity ) as DetailChara;
		if( detail == null ) return ;
		m_isDitail = true;
		m_gestureManager.gameObject.SetActive( false );
		if (bScenario == true)
		{
			detail.Init(charaId, true, true);
		}
		else
		{
			detail.Init(charaId, true, false);
		}
		m_sLastMode = EQuestMode.eMEMORY;
		m_sLastChara = charaId;
		m_sLastView = GetCurrentView();
		StartCoroutine( CheckObjectDestroy( detail.gameObject, ()=>{
			m_isDitail = false;
			m_gestureManager.gameObject.SetActive( true );
			m_sLastMode = EQuestMode.eNONE;
			m_sLastView = CorrelationManager.EView.ePARTY;
			m_sLastChara = 0;
		}));
	}

	public EView GetCurrentView()
	{
		// Returns the EView whose toggle is the active one in toggle group 2, falling back to
		// party when none match.
		UIToggle toggle = UIToggle.GetActiveToggle(2);

		for (int i = 0; i < (int)CorrelationManager.EView.eMAX; i++)
		{
			if (toggle == m_toggle[i])
				return (CorrelationManager.EView)i;
		}
		return EView.ePARTY;
	}
	IEnumerator CheckObjectDestroy(  GameObject target, Action method )
	{
		while( target != null ) yield return 1;
		if( method != null )
		{
			method();
		}
	}

	void RegistAnimationIcon( CorrelationIcon info )
	{
		int view = (int)info.GetViewType();

		// Icons are appended, so they animate in the order setup finds them.
		m_animationObjectList[view].Add(info);
	}
	void RegistAnimationArrow(CorrelationArrow arrow)
	{
		// Inserts the arrow after the last queued icon that is one of its two ends, or at the end
		// if neither is queued. For example, with [iconA, iconB, arrowX] and an arrow joining A
		// and B, counter becomes 2, so it lands before arrowX.
		int view = (int)arrow.GetViewType();
		int counter = m_animationObjectList[view].Count;
		for (int i = 0; i < m_animationObjectList[view].Count;i++ )
		{
			if (m_animationObjectList[view][i].GetIconType() != CorrelationBase.EType.eICON)
			{
				continue;
			}
			//このアローの後ろに挿入
			if (m_animationObjectList[view][i].m_correlationId == arrow.m_fowardCharaId || m_animationObjectList[view][i].m_correlationId == arrow.m_backCharaId)
			{
				//順序は両方ある順番に依存する
				counter = i + 1;
			}
		}
		m_animationObjectList[view].Insert(counter, arrow);
	}

	bool CheckRegisted(CorrelationBase info,EView targetView)
	{
		// Matches on both item type and id within the target view's queue.
		return m_animationObjectList[(int)targetView].Any(x => x.GetIconType() == info.GetIconType() && x.m_correlationId == info.m_correlationId);
	}

	void Update()
	{
		// Input is off while a detail view or quest window is open, and for 10 frames after the
		// last multi-touch frame. The increment only runs when touchCount is at most 1: after a
		// pinch ends, counts 0 to 9 keep input off and the eleventh frame turns it on.
		bool enable = true;
		if( m_isDitail )
		{
			enable = false;
		}
		else if (m_isQuest )
		{
		    enable = false;
		}
		else if ( Input.touchCount > 1 || m_releaseCount++ < 10 )
		{
		    if (Input.touchCount > 1)
		    {
		        m_releaseCount = 0;
		    }
		    enable = false;
		}

		if (enable == m_prevStatus) return;
		m_prevStatus = enable ;
		// Pushed only when the state changes, so drag and tap are not reset every frame.
		SetDragActive( enable );
		SetTapActive( enable );
	}

	void OnPinch(PinchGesture gesture)
	{
		// Forwards the gesture to whichever view is active in the hierarchy, which is the selected
		// tab.
		foreach (CorrelationView view in m_correlationView)
		{
			if(view == null)
				continue;

			if (view.gameObject.activeInHierarchy == true)
			{
				view.OnPinch(gesture);
			}
		}
	}

	void OnTap()
	{
		foreach (CorrelationView view in m_correlationView)
		{
			if(view == null)
				continue;

			if (view.gameObject.activeInHierarchy )
			{
				view.OnTap();
			}
		}
	}

	public void SetTouchDisable(bool disable)
	{
		// The gesture object and the touch-blocking object are always switched in opposite
		// directions.
		m_gestureManager.gameObject.SetActive( ! disable );
		m_touchDisable.SetActive( disable );
	}

	public void SetActionActive(bool enable)
	{
		m_gestureManager.gameObject.SetActive(enable);
		SetDragActive(enable);
		SetTapActive(enable);
	}

	public void SetDragActive( bool enable )
	{
		foreach (CorrelationView view in m_correlationView)
		{
			if(view == null)
				continue;
			view.DragActive( enable );
		}
	}

	void SetTapActive( bool enable )
	{
		m_bTapEnable = enable;
	}

	void OnGUI()
	{
	}
}
