/*
 * Works out which stage of the field-map tutorial the player is in from server tutorial flags,
 * cleared quest scenarios and two PlayerPrefs keys, then sets up the map UI for that stage. Start
 * computes the step once into m_step. It reports any stage that the step shows is finished, then
 * sets the current location and hides the blocked objects and launcher buttons. Later handlers
 * (animation end, map taps, opening the quest window) call GetStep again, show a message window
 * and show one guidance arrow through SetArrow.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// フィールドチュートリアルマネージャー
/// </summary>
public class FieldTutorialManager : MonoBehaviour
{
	// チュートリアル管理ステップ
	public enum EStep
	{
		/// <summary>
		/// GetStep returns eNONE when the first quest tutorial is not cleared, and TapLocation
		/// writes it into m_step once the treasure location is tapped.
		/// </summary>
		eNONE		= 0,

		eQuestEND1_2	= 10200,	// チュートリアルクエスト1終了時(宝箱を開けに行く)
		eTreasure		= 10201,	// 宝箱部分を開ける船

		eQuestEND2_1	= 20100,	// チュートリアルクエスト2終了時
		eQuestEND2_2	= 20200,	// チュートリアルクエスト2終了時
		eQuestEND2_3	= 20300,	// チュートリアルクエスト2終了時(パーティ編成に行く)
		ePartyEdit		= 20301,	// チュートリアルクエスト3に進む前の段階

		eQuestEND3_1	= 30100,	// チュートリアルクエスト3終了時
		eQuestEND3_2	= 30200,	// チュートリアルクエスト3終了時(パーティ編成直後)
		eFinish			= 30210,	// チュートリアル終了

		eEND		= 30300,	// 全部終了
	}

	#region 矢印
	/// <summary>
	/// Each value is an index into m_arrows, so the inspector array must be ordered eTREASURE,
	/// eHAIGA, eQUEST, eHOME; eMAX only counts the entries.
	/// </summary>
	private enum EArrow
	{
		eTREASURE	= 0,
		eHAIGA,
		eQUEST,
		eHOME,

		eMAX,
	}
	#endregion

	#region 定数
	const string PLAYER_PREFS_FIELD_TUTORIAL_KEY	= "FIELD_TUTORIAL_END";	// チュートリアルが終わったかどうか
	#endregion

	#region メンバ変数
	public TutorialMessageWindow	m_tutorialMessageWindow;	// チュートリアルメッセージ窓

	public FieldMapManager			m_mapManager;				// マップメネージャー
	public FieldMap_Object			m_checkPoint;				// チェックポイントでの待機地点
	public GameObject[]				m_arrows;					// 矢印

	public GameObject[]				m_disableObject;			// 宝箱を開けたり出来ない状態とするオブジェクト達

	/// <summary>
	/// Filled lazily by the m_instance getter.
	/// </summary>
	static FieldTutorialManager		_m_instance;				// 自分の実体

	/// <summary>
	/// Set once in Start from GetStep; the other handlers recompute the step instead of reading
	/// this field.
	/// </summary>
	public EStep					m_step = EStep.eNONE;		// 現在のステップ
	#endregion

	#region インスタンスの取得
	public static FieldTutorialManager m_instance
	{
		get
		{
			// Once the whole tutorial is finished the scene search is skipped, so the getter
			// returns null unless an instance was cached earlier.
			if (_m_instance == null && GetStep() != EStep.eEND)
			{
				_m_instance = FindObjectOfType<FieldTutorialManager>();
			}

			return _m_instance;
		}
	}
	#endregion

	#region クリアしたシナリオ番号取得
	/// <summary>
	/// Returns the highest scenario number the player has cleared in chapter 1 of the main quest
	/// for this section. It returns 0 when that quest is missing from master data, when the player
	/// has no record of it, or when no scenario is cleared. For example, scenarios 1 and 2 cleared
	/// and 3 not cleared gives 2.
	/// </summary>
	public static int GetClearScenario(int section)
	{

		int ret = 0;
		int chapter = 1;

		Master.QuestList quest = MasterData.Quest.list.FirstOrDefault(x => x.type == (int)QuestManager.EQuestType.eMain && x.section == section && x.chapter == chapter);
		if (quest == null)
		{
			return 0;
		}

		// Master data and player state are joined through the shared cn value.
		QuestInfo info = GameStateManager.Quest.list.FirstOrDefault(x => x.cn == quest.cn);
		if (info == null)
		{
			return 0;
		}

		foreach (QuestStatusInfo s in info.scenario)
		{
			if (s.clear == 0)
			{
				continue;
			}

			ret = Mathf.Max(ret, s.no);
		}

		return ret;
	}

	/// <summary>
	/// 宝をあける演出のチェック
	/// </summary>
	/// <param name="location">場所ID</param>
	public void OpenTreasure(int location)
	{
		// Once this flag reads as clear, GetStep moves past eQuestEND1_2.
		if (GameStateManager.Tutorial.IsClear(ETutorial.eMAIN_ITEM_GET) == false)
		{
			NetworkManager.TutorialClear(ETutorial.eMAIN_ITEM_GET, null);
		}
	}
	#endregion

	#region ステップの取得
	/// <summary>
	/// ステップの取得
	/// </summary>
	/// <returns>ステップ</returns>
	public static EStep GetStep()
	{
		// チュートリアル終了
		if (GameStateManager.Tutorial.IsClear(ETutorial.eMAIN_MIX))
		{
			// Checked first so that a finished tutorial short-circuits; the checks below follow
			// the flags in tutorial order, and the first uncleared flag decides the step.
			return EStep.eEND;
		}

		// チュートリアル1終了
		if(GameStateManager.Tutorial.IsClear(ETutorial.eMAIN_1ST_QUEST) == false)
		{
			Debug.Log("fieldmap_tutorial_warning_1");
			// ここには来ない
			return EStep.eNONE;
		}

		// チュートリアル2終了
		if(GameStateManager.Tutorial.IsClear(ETutorial.eMAIN_ITEM_GET) == false)
		{
			return EStep.eQuestEND1_2;
		}

		// チュートリアル3終了
		if(GameStateManager.Tutorial.IsClear(ETutorial.eMAIN_2ND_QUEST) == false)
		{
			// Within the second quest the step follows cleared scenarios: only scenario 1 cleared
			// gives eQuestEND2_1, scenarios up to 2 give eQuestEND2_2, and a result above 3 falls
			// to eEND.
			switch(GetClearScenario(2))
			{
			case 0:
				return EStep.eTreasure;
			case 1:
				return EStep.eQuestEND2_1;
			case 2:
				return EStep.eQuestEND2_2;
			case 3:
				// ここは来ない
				Debug.Log("fieldmap_tutorial_warning_2_3");
				return EStep.eQuestEND2_3;
			default:
				Debug.Log("fieldmap_tutorial_warning_end");
				return EStep.eEND;
			}
		}

		// 戦闘チュートリアル終わり
		if (GameStateManager.Tutorial.IsClear(ETutorial.eMAIN_MENU) == false)
		{
			// ワールドシーンにいってチェックポイントに行く前だった
			if (PlayerPrefs.HasKey("TUTORIAL_GOTO_WORLD") == true)
			{
				// Only the presence of the key matters, not its stored value.
				return EStep.ePartyEdit;
			}

			// チュートリアル3終わり時点
			return EStep.eQuestEND2_3;
		}

		// チュートリアル4終了
		if(GameStateManager.Tutorial.IsClear(ETutorial.eMAIN_3RD_QUEST) == false)
		{
			// The third quest follows the same pattern: no cleared scenario means the player is
			// still at party edit, and one cleared scenario gives eQuestEND3_1.
			switch(GetClearScenario(3))
			{
			case 0:
				return EStep.ePartyEdit;
			case 1:
				return EStep.eQuestEND3_1;
			case 2:
				// ここは来ない
				Debug.Log("fieldmap_tutorial_warning_3_2");
				return EStep.eQuestEND3_2;
			default:
				Debug.Log("fieldmap_tutorial_warning_end");
				return EStep.eEND;
			}
		}

		// 素材入手チュートリアル終了
		if(GameStateManager.Tutorial.IsClear(ETutorial.eMAIN_MIX) == false)
		{
			// The presence of this key moves the last stage to eFinish, which is the only step
			// where Start leaves m_disableObject active.
			if(PlayerPrefs.HasKey("TUTORIAL_MISSION_END"))
			{
				return EStep.eFinish;
			}

			// チュートリアル4終わり時点
			return EStep.eQuestEND3_2;
		}

		// ここには来ない
		Debug.Log("fieldmap_tutorial_warning_end");
		return EStep.eEND;
	}
	#endregion

	#region Unity関数
	// Use this for initialization
	void Start ()
	{
		m_step = GetStep();

		if(m_step == EStep.eEND)
		{
			return;
		}

		#region ステップチェック
		// Reaching these steps shows that the stage before them finished, so that flag is reported
		// if still uncleared; the callback is null, so nothing waits for the reply.
		switch(m_step)
		{
		case EStep.ePartyEdit:		// 戦闘チュートリアル終わりでワールドにいってしまったので戻ってくる
			if(GameStateManager.Tutorial.IsClear(ETutorial.eMAIN_MENU) == false)
			{
				NetworkManager.TutorialClear(ETutorial.eMAIN_MENU, null);
			}
			break;
		case EStep.eQuestEND2_3:	// チュートリアル3終わり
			if(GameStateManager.Tutorial.IsClear(ETutorial.eMAIN_2ND_QUEST) == false)
			{
				NetworkManager.TutorialClear(ETutorial.eMAIN_2ND_QUEST, null);
			}
			break;
		case EStep.eQuestEND3_2:	// チュートリアル4終わり
			if(GameStateManager.Tutorial.IsClear(ETutorial.eMAIN_3RD_QUEST) == false)
			{
				NetworkManager.TutorialClear(ETutorial.eMAIN_3RD_QUEST, null);
			}
			break;
		}
		#endregion

		#region 場所の設定
		// eQuestEND1_2 and eTreasure get their own locations; every other step, including eNONE,
		// uses 101, the location TapLocation accepts for the middle steps.
		switch(m_step)
		{
		case EStep.eQuestEND1_2:
			QuestManager.Location = 100;
			break;
		case EStep.eTreasure:
			QuestManager.Location = 1501;
			break;
		default:
			QuestManager.Location = 101;
			break;
		}

		if(m_step != EStep.eFinish)
		{
			foreach(GameObject go in m_disableObject)
			{
				go.SetActive(false);
			}
		}
		#endregion

		#region ランチャー
		TutorialLauncher(m_step);
		#endregion
	}
	#endregion

	#region ランチャー表示管理
	private void TutorialLauncher(EStep step)
	{
		if(step == EStep.eEND)
		{
			return;
		}

		// ランチャー
		LauncherManager launcher = FindObjectOfType<LauncherManager>();

		// Every step goes to the hide-everything branch except eQuestEND2_3 and eQuestEND3_2,
		// which keep the home button visible while the other three launcher items stay hidden.
		switch(step)
		{
			case EStep.eQuestEND1_2:		// 終了時(宝箱を開けに行く)
			case EStep.eTreasure:		// 宝箱部分を開ける船
			case EStep.ePartyEdit:		// 戦闘チュートリアル
			case EStep.eQuestEND2_1:		// 終了時
			case EStep.eQuestEND2_2:		// 終了時
			case EStep.eFinish:			// 終了
			default:
				launcher.SetDispObject(LauncherManager.ELauncherItem.eMENU, false);
				launcher.SetDispObject(LauncherManager.ELauncherItem.eUSERINFO, false);
				launcher.SetDispObject(LauncherManager.ELauncherItem.eLAUNCHER, false);
				launcher.SetDispObject(LauncherManager.ELauncherItem.eHOME, false);
				break;
			case EStep.eQuestEND2_3:		// 終了時
			case EStep.eQuestEND3_2:		// 終了時(パーティ編成に行く)
				launcher.SetDispObject(LauncherManager.ELauncherItem.eMENU, false);
				launcher.SetDispObject(LauncherManager.ELauncherItem.eUSERINFO, false);
				launcher.SetDispObject(LauncherManager.ELauncherItem.eLAUNCHER, false);
				launcher.SetDispObject(LauncherManager.ELauncherItem.eHOME, true);
				break;
			
		}
	}
	#endregion

	#region アニメーション終了時呼び出し
	/// <summary>
	/// アニメーション終了時呼び出し
	/// </summary>
	public void TutorialAnimationEnd()
	{
		// Reads the step anew rather than using m_step.
		EStep step = GetStep();

		System.Collections.Generic.List<string> messages = new System.Collections.Generic.List<string>();

		// メッセージの有無で番号を割り振る
		switch(step)
		{
		case EStep.eQuestEND1_2:	// 終了時(宝箱を開けに行く)
			// テキストの編集
			messages.AddRange(TextManager.Get(ETextType.tutorial, 9).Split());
			break;
		case EStep.eQuestEND2_3:	// 終了時(パーティ編成に行く)
			// テキストの編集
			messages.AddRange(TextManager.Get(ETextType.tutorial, 17).Split());
			SetArrow(EArrow.eHOME);	// 右上のメニュー
			m_tutorialMessageWindow.m_noClose = true;	
			break;
		case EStep.eQuestEND3_2:	// 終了時(パーティ編成に行く)
			// テキストの編集
			messages.AddRange(TextManager.Get(ETextType.tutorial, 32).Split());
			SetArrow(EArrow.eHOME);	// 右上のメニュー
			m_tutorialMessageWindow.m_noClose = true;	
			break;
		case EStep.eFinish:	// チュートリアル終了
			// テキストの編集
			messages.AddRange(TextManager.Get(ETextType.tutorial, 41).Split());
			break;
		}

		// With text, the arrow logic waits for the window's callback; with no text, as for
		// eTreasure or eQuestEND2_1, it runs at once.
		if(0 < messages.Count)
		{
			// チュートリアルメッセージ窓
			m_tutorialMessageWindow.Init(messages.ToArray(), () => {TutorialMessageEnd(step);});
		}
		else
		{
			TutorialMessageEnd(step);
		}
	}

	/// <summary>
	/// チュートリアルメッセージ終了時
	/// </summary>
	private void TutorialMessageEnd(EStep step)
	{
		// eFinish is the only case that does more than move arrows: it reports eMAIN_MIX, shows
		// again the user info and home buttons that TutorialLauncher hid, and calls Bllingin on
		// the launcher.
		switch(step)
		{
		case EStep.eTreasure:	// 宝箱部分を開ける船
		case EStep.ePartyEdit:	// 宝箱部分を開ける船
			SetArrow(EArrow.eHAIGA);	// ハイガに戻る矢印
			break;
		case EStep.eQuestEND1_2:	// 終了時
			SetArrow(EArrow.eTREASURE);	// 宝箱への矢印
			break;
		case EStep.eQuestEND2_1:	// 終了時
		case EStep.eQuestEND3_1:	// 終了時
			SetArrow(EArrow.eQUEST);	// クエスト矢印
			break;
		case EStep.eQuestEND2_3:	// 終了時
		case EStep.eQuestEND3_2:	// 終了時
			SetArrow(EArrow.eHOME);	// メニューに戻る矢印
			break;
		case EStep.eFinish:	// チュートリアル終了
			if(GameStateManager.Tutorial.IsClear(ETutorial.eMAIN_MIX) == false)
			{
				NetworkManager.TutorialClear(ETutorial.eMAIN_MIX, null);
			}

			// ランチャー
			{
				LauncherManager launcher = FindObjectOfType<LauncherManager>();
				launcher.SetDispObject(LauncherManager.ELauncherItem.eUSERINFO, true);
				launcher.SetDispObject(LauncherManager.ELauncherItem.eHOME, true);

				launcher.Bllingin();
			}

			break;
		}
	}
	#endregion
	#region マップをタッチされた時
	/// <summary>
	/// マップをタッチされた時の制御
	/// </summary>
	/// <param name="locationId">Location identifier.</param>
	public bool TapLocation(int locationId)
	{
		// Returns whether the tap is allowed for the current step. In eQuestEND1_2 only 1501
		// passes, and m_step becomes eNONE. In the middle steps only 101 passes, and it shows the
		// quest arrow. eFinish and eEND allow every location, while eNONE and eQuestEND3_2 refuse
		// all of them.
		switch(GetStep())
		{
		case EStep.eQuestEND1_2:
			if(locationId == 1501)
			{
				m_step = EStep.eNONE;
				return true;
			}
			return false;
		case EStep.eTreasure:
		case EStep.eQuestEND2_3:
		case EStep.ePartyEdit:
		case EStep.eQuestEND2_1:
		case EStep.eQuestEND2_2:
		case EStep.eQuestEND3_1:
			if(locationId == 101)
			{
				SetArrow(EArrow.eQUEST);	// クエスト矢印だす
				return true;
			}
			return false;
		case EStep.eFinish:
		case EStep.eEND:
			return true;
		}

		return false;
	}
	#endregion

	#region クエストをタッチされた時
	/// <summary>
	/// クエストのメニューを開いたとき
	/// </summary>
	public void OpenQuestWindow()
	{
		EStep step = GetStep();

		if(step == EStep.eEND)
		{
			return;
		}

		// The window is given no callback here, and the quest arrow is shown for every step except
		// eEND, even when no text was added.
		System.Collections.Generic.List<string> messages = new System.Collections.Generic.List<string>();

		// メッセージの有無で番号を割り振る
		switch(step)
		{
		case EStep.eTreasure:
			// テキストの編集
			messages.AddRange(TextManager.Get(ETextType.tutorial, 10).Split());
			break;
		case EStep.eQuestEND2_1:
			// テキストの編集
			messages.AddRange(TextManager.Get(ETextType.tutorial, 11).Split());
			break;
		}

		if(0 < messages.Count)
		{
			// チュートリアルメッセージ窓
			m_tutorialMessageWindow.Init(messages.ToArray(), null);
		}

		SetArrow(EArrow.eQUEST);	// クエスト矢印だす
	}
	#endregion

	#region 矢印をだす
	/// <summary>
	/// 矢印のモデルを動作とする
	/// </summary>
	/// <param name="arrow">モデルの種類</param>
	/// <param name="otherDisable">すでにいるものはあとかたづけするかどうか</param>
	private void SetArrow(EArrow arrow, bool otherDisable = true)
	{
		// すでにいるものはあとかたづけ
		if(otherDisable)
		{
			// With otherDisable left true every arrow is hidden first, so at most one is visible
			// after the call.
			foreach(GameObject go in m_arrows)
			{
				go.SetActive(false);
			}
		}

		// Indexes past the end of the array are skipped, so eMAX or a short inspector array shows
		// nothing.
		if((int)arrow < m_arrows.Length)
		{
			m_arrows[(int)arrow].SetActive(true);
		}
	}
	#endregion

	#region 空島最後の演出終了確認
	/// <summary>
	/// 空島最後の演出終了確認
	/// </summary>
	private IEnumerator CheckFieldAnimationEnd()
	{
		// 演出中なら待機
		while(m_mapManager.IsAnimationPlaying)
		{
			// Yields once per frame until the map animation stops, then runs the message flow for
			// the current step.
			yield return 1;
		}

		TutorialAnimationEnd();
	}
	#endregion
}
