/*
 * Coordinates the gacha screen. It chooses which gacha items and tabs appear from master data,
 * keeps the free-play badge and the mission counter current, and runs the draw presentation. Init
 * only sets up toggles, price info and the badge. CreateList, reached once through Open,
 * initialises each enabled item and selects tabs. When a purchase reports progress,
 * GachaItemBase.Buy calls Lottery, which stores the response, refreshes counts and starts the step
 * machine. Update then advances that machine through the out animation, tap wait, get effect and
 * unlock popups before restoring the UI.
 */
using UnityEngine;

/// <summary>
/// ガチャ管理クラス.
/// </summary>
public class GachaManager : MonoBehaviour {
	/// <summary>
	/// ショップ管理クラス.
	/// </summary>
	public ShopManager m_sShopManager;
	/// <summary>
	/// ガチャ演出管理クラス.
	/// </summary>
	public GachaEffectManager m_sGetEffect;
	/// <summary>
	/// アニメーション.
	/// </summary>
	public Animation m_sAnimation;
	/// <summary>
	/// ガチャ全体のUIに対するアニメーション制御コンポーネント.
	/// </summary>
	public AnimationController m_sAllUI;
	/// <summary>
	/// 演出中のタップ受付用オブジェクト.
	/// </summary>
	public GameObject m_goTouchScreen;
	/// <summary>
	/// 通常ガチャ.
	/// </summary>
	public GachaItemNormal m_sNormalGacha;
	/// <summary>
	/// イベントガチャ.
	/// </summary>
	public GachaItemNormal m_sEventGacha;
	/// <summary>
	/// チャレンジガチャ.
	/// </summary>
	public GachaItemChal m_sChalGacha;
	/// <summary>
	/// 開催地ガチャ.
	/// </summary>
	public GachaItemList m_sCountryGacha;
	/// <summary>
	/// 期間限定プレミアムガチャ.
	/// </summary>
	public GachaItemList m_sPremiamEventGacha;
	/// <summary>
	///ガチャ回数制限があるものにだけ表示.
	/// </summary>
	public GachaPriceInfo m_sPremiamPriceInfo;
	/// <summary>
	/// ガチャ回数制限があるものにだけ表示.
	/// </summary>
	public GachaPriceInfo m_sNormalPriceInfo;
	/// <summary>
	/// 期間限定プレミアムガチャ用グループ.
	/// </summary>
	public GameObject m_goPremiamEvent;
	/// <summary>
	/// 通常ガチャ用グループ.
	/// </summary>
	public GameObject m_goNormalEvent;
	/// <summary>
	/// 無料で引ける回数のバッジ.
	/// </summary>
	public UILabel m_sFreeBadge;
	/// <summary>
	/// 通常ステップ管理.
	/// </summary>
	private EStep m_eStep;
	/// <summary>
	/// ランチャー管理.
	/// </summary>
	private LauncherManager m_sLauncher;
	/// <summary>
	/// ガチャ獲得SE.
	/// </summary>
	private GameObject m_goStaySound;
	/// <summary>
	/// 取得情報.
	/// </summary>
	private ResponseGet m_sGetInfo;
	/// <summary>
	/// 初期化フラグ.
	/// </summary>
	private bool m_bInit;

	/// <summary>
	/// キャンペーン開催中のPopupGachaMissionです
	/// </summary>
	public PopupGachaMission m_popupMission;
	/// <summary>
	/// フッターのボタンのRootオブジェクト
	/// </summary>
	public GameObject m_missionButtonRoot;
	/// <summary>
	/// ミッション残り回数テキスト
	/// </summary>
	public UILabel m_missionRest;
	/// <summary>
	/// フッターのボタンのRootオブジェクト
	/// </summary>
	public GameObject m_missionButtonRootEvent;
	/// <summary>
	/// ミッション残り回数テキスト
	/// </summary>
	public UILabel m_missionRestEvent;

	/// <summary>
	/// 無料ガチャチケットタブリスト.
	/// </summary>
	public UIToggle[] m_asFreeGachaToggleList;
	/// <summary>
	/// 無料ガチャ消費アイコンリスト.
	/// </summary>
	public GameObject[] m_agoFreeGachaPriceList;

	/// <summary>
	/// 期間中キャンペーンを表示するか検討して表示します
	/// </summary>
	public void InitMission() {
		// With no mission data, the footer button is hidden and the method returns before
		// mission[0] is read; the popup is not initialised in that case.
		if (MasterData.Gacha.mission == null || MasterData.Gacha.mission.Length <= 0) {
			m_missionButtonRoot.SetActive (false);
			return;
		}
		m_missionButtonRoot.SetActive (true);
		// Only the first mission entry is ever shown.
		var cMission = MasterData.Gacha.mission[0];
		var mission = GameStateManager.GachaStatus.FindMission(cMission.cn);
		var res = 0;
		if (mission != null) {
			// Remaining plays equal threshold minus progress, so threshold 10 with counter 7 gives
			// 3. A missing status entry counts as no progress, so the full threshold is used.
			res = cMission.condition.threshold - mission.counter;
		}
		else {
			res = cMission.condition.threshold;
		}
		// Both counters hide when res is zero or negative, for example when the counter has passed
		// the threshold.
		m_missionRest.gameObject.SetActive (0 < res);
		m_missionRestEvent.gameObject.SetActive (0 < res);
		if (0 < res) {
			m_missionRest.text = "あと" + res.ToString () + "回";
			m_missionRestEvent.text = m_missionRest.text;
		}
		m_popupMission.Init(cMission, mission, res);
	}

	/// <summary>
	/// 通常の起動時.
	/// </summary>
	private void Start () {
		// Until Init or CreateList decides what is enabled, the badge and both event groups stay
		// hidden.
		m_sFreeBadge.transform.parent.gameObject.SetActive (false);
		m_goPremiamEvent.SetActive (false);
		m_goNormalEvent.SetActive (false);
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Init() {
		// Hides all five items and their toggles. Init never calls an item's Init, so this pass
		// only assigns toggles, registers price info and sets the badge.
		m_sNormalGacha.Disable ();
		m_sEventGacha.Disable ();
		m_sChalGacha.Disable ();
		m_sCountryGacha.Disable ();
		m_sPremiamEventGacha.Disable ();
		m_goPremiamEvent.SetActive (false);
		m_goNormalEvent.SetActive (false);
		int free = 0;
		// tab indexes m_asFreeGachaToggleList from 1. Each event or challenge gacha takes the next
		// toggle, so an event followed by a challenge uses toggles 1 and 2.
		int tab = 1;
		int i;
		for (i = 0; i < MasterData.Gacha.list.Length; i++) {
			Master.GachaInfo info = MasterData.Gacha.list [i];

			if (!GameStateManager.CheckGachaEnable (info)) {
				continue;
			}
			switch((EGachaKind)info.type) {
			// 無料チケット計算処理.
			case EGachaKind.eEVENT:
				// The static GetRemain is used because no item has been initialised at this point.
				free += GachaItemNormal.GetRemain (info);
				{
					// The event tab is labelled with highlight and paired with price object 2; the
					// challenge tab below is not highlighted and uses price object 1.
					m_sEventGacha.ChangeToggle("イベント", true, m_asFreeGachaToggleList [tab], m_agoFreeGachaPriceList [2]);
					m_sNormalPriceInfo.Regist(info);
					m_goNormalEvent.SetActive (true);
				}
				tab++;
				break;
			case EGachaKind.ePREMIAM:
				m_sPremiamPriceInfo.Regist(info);
				break;
			case EGachaKind.eWHALE:
				break;
			case EGachaKind.eNORMAL:
				free += GachaItemNormal.GetRemain (info);
				m_sNormalPriceInfo.Regist(info);
				break;
			case EGachaKind.eCHALLENGE:
				m_sChalGacha.ChangeToggle("チャレンジ", false, m_asFreeGachaToggleList [tab], m_agoFreeGachaPriceList [1]);
				m_sNormalPriceInfo.Regist(info);
				tab++;
				break;
			case EGachaKind.ePREMIAM_EVENT:
				m_sPremiamPriceInfo.Regist(info);
				m_goPremiamEvent.SetActive(true);
				break;
			default:
				break;
			}
		}

		// Both price infos are initialised only after every enabled gacha has been registered.
		m_sPremiamPriceInfo.Init ();
		m_sNormalPriceInfo.Init ();
		m_sFreeBadge.transform.parent.gameObject.SetActive (0 < free);
		m_sFreeBadge.text = free.ToString ();
		InitMission ();
	}

	/// <summary>
	/// ガチャ表示.
	/// </summary>
	public void Open() {
		// m_bInit is set at the end of CreateList, so Open builds the list only once; later
		// refreshes go through Reset.
		if (!m_bInit) {
			CreateList();
		}
	}

	/// <summary>
	/// リスト作成.
	/// </summary>
	public void CreateList() {
		m_sNormalGacha.Disable ();
		m_sEventGacha.Disable ();
		m_sChalGacha.Disable ();
		m_sCountryGacha.Disable ();
		m_sPremiamEventGacha.Disable ();
		m_goPremiamEvent.SetActive (false);
		m_goNormalEvent.SetActive (false);
		int free = 0;
		// These defaults pick the normal and premium tabs. Each is replaced when an enabled event
		// or premium event gacha is found, so those tabs take precedence.
		EGachaKind premiamEv = EGachaKind.ePREMIAM;
		EGachaKind ev = EGachaKind.eNORMAL;
		for (int i = 0; i < MasterData.Gacha.list.Length; i++) {
			Master.GachaInfo info = MasterData.Gacha.list [i];
			// Null list entries are logged and skipped instead of failing the whole build.
			if (info == null) {
				Debug.LogWarning("ガチャデータがない");
				continue;
			}
			if (!GameStateManager.CheckGachaEnable (info)) {
				continue;
			}
			EGachaKind kind = (EGachaKind)info.type;
			switch(kind) {
				// 無料チケット計算処理.
			case EGachaKind.eEVENT:
				m_sEventGacha.Init (info);
				// Remain is read right after Init, which has just run Reset on that item, so it
				// reflects the current inventory.
				free += m_sEventGacha.Remain;
				m_goNormalEvent.SetActive (true);
				ev = kind;
				break;
			case EGachaKind.ePREMIAM:
				m_sCountryGacha.Init (info);
				break;
			case EGachaKind.eWHALE:
				break;
			case EGachaKind.eNORMAL:
				m_sNormalGacha.Init (info);
				free += m_sNormalGacha.Remain;
				break;
			case EGachaKind.eCHALLENGE:
				m_sChalGacha.Init (info);
				break;
			case EGachaKind.ePREMIAM_EVENT:
				m_sPremiamEventGacha.Init (info);
				m_goPremiamEvent.SetActive(true);
				premiamEv = kind;
				break;
			default:
				break;
			}
		}
		// One tab is selected for the normal group and one for the premium group.
		SelectTab (ev);
		SelectTab (premiamEv);
		m_sFreeBadge.transform.parent.gameObject.SetActive (0 < free);
		m_sFreeBadge.text = free.ToString ();
		m_sEventGacha.Reset ();
		// PageInit sizes the page indicator from the banner and lineup entries collected during
		// Init, and does nothing if none were collected.
		m_sCountryGacha.PageInit ();
		m_sPremiamEventGacha.PageInit ();
		m_bInit = true;
	}

	/// <summary>
	/// タブ選択.
	/// </summary>
	/// <param name="kind">種類.</param>
	private void SelectTab(EGachaKind kind) {
		switch (kind) {
		case EGachaKind.eEVENT:
			m_sEventGacha.SelectTab ();
			break;
		case EGachaKind.ePREMIAM:
			m_sCountryGacha.SelectTab ();
			break;
		case EGachaKind.eWHALE:
			break;
		case EGachaKind.eNORMAL:
			m_sNormalGacha.SelectTab ();
			break;
		case EGachaKind.eCHALLENGE:
			m_sChalGacha.SelectTab ();
			break;
		case EGachaKind.ePREMIAM_EVENT:
			m_sPremiamEventGacha.SelectTab ();
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// 抽選開始.
	/// </summary>
	public void Lottery() {
		// The response is captured now because the step machine later reads its equip, modifier
		// and item lists.
		m_sGetInfo = GameStateManager.ResData.get;
		m_sLauncher = FindObjectOfType<LauncherManager> ();
		if (null != m_sLauncher) {
			m_sLauncher.Dismiss ();
		}
		m_sAllUI.PlayOutAnimation ();
		// Update waits in eDISMISS until the out animation finishes.
		m_eStep = EStep.eDISMISS;
		// Counts are refreshed at once because the draw has consumed items.
		Reset ();
		m_sShopManager.Reset ();
	}

	/// <summary>
	/// リセット.
	/// </summary>
	public void Reset() {
		// This overload finds only active children, so items hidden by Disable keep their previous
		// counts.
		GachaItemBase[] gachas = gameObject.GetComponentsInChildren<GachaItemBase> ();
		foreach (GachaItemBase g in gachas) {
			g.Reset ();
		}
		// GachaItemList does not derive from GachaItemBase, so the two list items are reset
		// separately; each returns early if it has no price data.
		m_sCountryGacha.Reset ();
		m_sPremiamEventGacha.Reset ();
		int free = 0;
		// As in CreateList, only the normal and event gachas count toward the free badge.
		free += m_sNormalGacha.Remain;
		free += m_sEventGacha.Remain;
		m_sFreeBadge.transform.parent.gameObject.SetActive (0 < free);
		m_sFreeBadge.text = free.ToString ();

		InitMission ();

		m_sNormalPriceInfo.UpdateInfo ();
		m_sPremiamPriceInfo.UpdateInfo ();
	}

	/// <summary>
	/// 毎フレーム処理.
	/// </summary>
	private void Update () {
		switch(m_eStep) {
		case EStep.eDISMISS:
			// After the out animation, the idle loop plays, the effect receives the obtained
			// equipment and supporters with the present lists, the tap catcher is shown and the
			// looping SE starts.
			if (m_sAllUI.IsOutAnimationEnd ()) {
				m_sAnimation.Play (m_sAnimation.GetClip ("gacha_stay_loop").name);
				m_eStep = EStep.eTAP_WAIT;
				m_sGetEffect.Set (m_sGetInfo.equip, m_sGetInfo.modifier, GameStateManager.GetPresentEquipList (), GameStateManager.GetPresentModifierList (), null);
				m_goTouchScreen.SetActive (true);
				m_goStaySound = Sound_Manager.SE.PlaySE (ESEMenuKind.eGACHA_DECIDE, true);
			}
			break;
		case EStep.eTAP_WAIT:
			// A tap hides the catcher, plays the tap animation and stops the looping sound.
			if (Util.IsTapScreen ()) {
				m_goTouchScreen.SetActive (false);
				m_sAnimation.Play (m_sAnimation.GetClip ("gacha_tap").name);
				m_eStep = EStep.eBOUND;
				if (m_goStaySound != null) {
					Destroy (m_goStaySound);
				}
			}
			break;
		case EStep.eBOUND:
			// eBOUND lasts one frame: it starts the get effect and moves straight on.
			m_sGetEffect.PlayStart (true, true);
			m_eStep = EStep.ePOPUP;
			break;
		case EStep.ePOPUP:
			if (m_sGetEffect.IsEnd ()) {
				// 演出で表示するアイテム以外の解放アイテム通知を作成
				var ignoreUnlockIndex = m_sGetEffect.IgnoreUnlock;
				// ignoreUnlock is passed by ref, so unlocks already shown by the effect are left
				// out of these messages.
				var unlockMessages = UnlockManager.FindUnlockMessagesByGetItemList (m_sGetInfo.item, ref ignoreUnlockIndex);
				// The step moves to ePOPUP_WAIT before the popups are created so later frames do
				// nothing; the callback resumes at eCARD once the popups close.
				m_eStep = EStep.ePOPUP_WAIT;
				PopupManager.CreateByList (unlockMessages.ToArray (), () => {
					m_eStep = EStep.eCARD;
				});
			}
			break;
		case EStep.ePOPUP_WAIT:
			break;
		case EStep.eCARD:
			if (null != m_sLauncher) {
				// eCARD restores the launcher and the UI, hides the effect and returns to eNONE,
				// which stops the machine.
				m_sLauncher.Bllingin ();
			}
			m_sAllUI.PlayInAnimation ();
			m_sGetEffect.gameObject.SetActive(false);
			m_eStep = EStep.eNONE;
			break;
		}
	}

	/// <summary>
	/// ガチャの状態.
	/// </summary>
	private enum EStep {
		/// <summary>
		/// Update takes no action in eNONE or ePOPUP_WAIT; both are idle states.
		/// </summary>
		eNONE,
		eDISMISS,
		eTAP_WAIT,
		eBOUND,
		ePOPUP,
		ePOPUP_WAIT,
		eCARD,
	}
}
