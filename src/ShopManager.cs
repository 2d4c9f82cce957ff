/*
 * Runs the shop and gacha screen. Before the scene loads, callers set the static s_ fields to pick
 * which window and tab open first; Start copies them into instance fields and clears them, loads
 * the salesperson model, and asks the server for shop data and then purchase history. Once history
 * arrives, the gacha and item shop lists are built and the opening window tween plays. Every
 * frame, Update places the model once its asset bundle is ready. After TradeEquip, Update also
 * steps through a sequence: hide the UI, play the acquisition effect, then show the UI again.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopManager : MonoBehaviour
{
	public enum EInitDispKind
	{
		eTOP = 0,
		eGACHA,
		eSHOP,
		eMAX
	}

	public enum EInitDispTab
	{
		eTOP = 0,
		eGACHA_PAYMENT,
		eGACHA_NORMAL,
		eSHOP,
		eMAX
	}

	/// <summary>
	/// Gacha catalog number to open on when s_eInitDisp is eGACHA. InitQueryParam reads it once and
	/// then resets it to 0.
	/// </summary>
	public static int s_iInitGachaCn;

	/// <summary>
	/// When s_eInitDisp is eSHOP, this indexes both m_sItemShop and the shop window's tab toggles,
	/// so it must be valid for both arrays.
	/// </summary>
	public static int s_iInitShopTab;

	/// <summary>ショップ起動ウィンドウ指定</summary>
	public static EInitDispKind s_eInitDisp = EInitDispKind.eTOP;

	/// <summary>ウィンドウ開始タブ指定</summary>
	private EInitDispTab m_eInitDisp;

	/// <summary>ショップ起動タブ指定</summary>
	private int m_iInitTabIndex;

	public GameObject m_goLive2DRenderTarget;

	// Use this for initialization
	void Start()
	{
		// InitQueryParam must run first, because InWindow, reached later through the network
		// callbacks, uses the m_eInitDisp and m_iInitTabIndex it fills in.
		InitQueryParam();
		Init();
		DownloadStart();
	}

	/// <summary>
	/// 引数で指定されている起動ウィンドウ、表示ウィンドウ情報を設定
	/// </summary>
	private void InitQueryParam()
	{
		switch (s_eInitDisp) {
		case EInitDispKind.eGACHA:
			{
				Master.GachaInfo info = MasterData.Gacha.Find(s_iInitGachaCn);
				List<int> disableEventGacha = new List<int>();
				if (null != GameStateManager.EventData) {
					disableEventGacha = GameStateManager.EventData.GetDisableEventGacha(GameStateManager.GetServerNow());
				}

				// A disabled gacha leaves m_eInitDisp at eTOP, so the top menu stays visible and
				// no window opens.
				if (!GameStateManager.CheckGachaEnable(info)) {
					break;
				}

				// The kind picks the window and tab. For example, eCHALLENGE opens the normal
				// gacha window on tab 1, and ePREMIAM_EVENT opens the payment window on tab 1.
				// eWHALE sets nothing and behaves like eTOP.
				EGachaKind gachaKind = (EGachaKind)info.type;
				switch (gachaKind) {
				case EGachaKind.eEVENT://イベントガシャ
					m_eInitDisp = EInitDispTab.eGACHA_NORMAL;
					m_iInitTabIndex = 2;
					break;
				case EGachaKind.ePREMIAM:
					m_eInitDisp = EInitDispTab.eGACHA_PAYMENT;
					m_iInitTabIndex = 0;
					break;
				case EGachaKind.eWHALE:
					break;
				case EGachaKind.eNORMAL:
					m_eInitDisp = EInitDispTab.eGACHA_NORMAL;
					m_iInitTabIndex = 0;
					break;
				case EGachaKind.eCHALLENGE:
					m_eInitDisp = EInitDispTab.eGACHA_NORMAL;
					m_iInitTabIndex = 1;
					break;
				case EGachaKind.ePREMIAM_EVENT:
					m_eInitDisp = EInitDispTab.eGACHA_PAYMENT;
					m_iInitTabIndex = 1;
					break;
				}
				break;
			}
		case EInitDispKind.eSHOP:
			m_eInitDisp = EInitDispTab.eSHOP;
			m_iInitTabIndex = s_iInitShopTab;
			break;
		}
		// The static request is used up here, so a later visit with no new request opens on the
		// top menu.
		s_eInitDisp = EInitDispKind.eTOP;
		s_iInitGachaCn = 0;
		s_iInitShopTab = 0;

		if (m_eInitDisp != EInitDispTab.eTOP) {
			m_goTopMenu.SetActive(false);
		}
	}

	public GachaEffectManager m_sGetEffect;
	public TutorialMessageWindow m_sTutorialMsg;
	public AnimationController m_sAllUI;

	private GameObject m_goCashShop;
	public ItemShopManager[] m_sItemShop;
	public GachaManager	m_sGacha;
	public GameObject m_goMan;
	private GameObject m_goManModel;

	[System.Serializable]
	public class WindowShop
	{
		public UIPlayTween m_inTween;
		public UIToggle[] m_TabList;
	}

	/// <summary>
	/// Indexed by (int)EInitDispTab and sized to eMAX, so each window kind has its own slot.
	/// </summary>
	public WindowShop[] m_windowList = new WindowShop[(int)EInitDispTab.eMAX];

	private enum EStep
	{
		eNONE = 0,
		eDISMISS,
		eBOUND,
		eCARD,
	}
	/// <summary>
	/// Update moves this through eDISMISS, eBOUND, eCARD and back to eNONE. TradeEquip starts the
	/// sequence.
	/// </summary>
	EStep m_eStep = EStep.eNONE;

	/// <summary>
	/// 指定されているウィンドウ、タブに従ってアニメーションを再生する
	/// </summary>
	void InWindow()
	{
		switch (m_eInitDisp) {
		case EInitDispTab.eSHOP:
			m_sItemShop[m_iInitTabIndex].Open();
			// Plays the window's OnClick tweens directly, so the window opens as if its button had
			// been pressed.
			PlayEnableOnClickTween(m_windowList[(int)EInitDispTab.eSHOP].m_inTween.gameObject);

			// All toggles are turned off first so that only the requested tab ends up selected.
			for (int i = 0; i < m_windowList[(int)m_eInitDisp].m_TabList.Length; i++) {
				m_windowList[(int)m_eInitDisp].m_TabList[i].value = false;
			}
			m_windowList[(int)m_eInitDisp].m_TabList[m_iInitTabIndex].value = true;
			break;
		case EInitDispTab.eGACHA_PAYMENT:
		case EInitDispTab.eGACHA_NORMAL:
			m_sGacha.Open();
			PlayEnableOnClickTween(m_windowList[(int)m_eInitDisp].m_inTween.gameObject);

			for (int i = 0; i < m_windowList[(int)m_eInitDisp].m_TabList.Length; i++) {
				m_windowList[(int)m_eInitDisp].m_TabList[i].value = false;
			}
			m_windowList[(int)m_eInitDisp].m_TabList[m_iInitTabIndex].value = true;
			break;
		}
	}

	/// <summary>
	/// 有効なクリック起動のTweenを再生する
	/// </summary>
	private void PlayEnableOnClickTween(GameObject tweenBase)
	{
		// Only tweens that are enabled and set to the OnClick trigger are played. Other
		// UIPlayTween components on the same object are left alone.
		foreach (UIPlayTween tween in tweenBase.GetComponents<UIPlayTween>()) {
			if (!tween.enabled) { continue; }
			if (tween.trigger != AnimationOrTween.Trigger.OnClick) { continue; }
			tween.Play(true);
		}
	}


	public UILabel m_sSalesPersonName;
	public Animation m_sAnimation;
	public GameObject m_goTopMenu;
	void Init()
	{
		HomeManagerBase baseInstance = FindObjectOfType<HomeManagerBase>() as HomeManagerBase;
		if (null != baseInstance) {
			// When the home screen closes the shop, OnClose runs and releases the menu voices.
			baseInstance.CloseEvent = OnClose;
		}

		// Requests the model bundle. DispMan creates the model once AssetBundleManager.Get returns
		// it, and the render target stays hidden until then.
		AssetBundleManager.Load("adv/model/live2D_Model_1009", null);
		if (null != m_sAnimation) {
			m_sAnimation.Play(m_sAnimation.GetClip("18_bazaar_obj_in").name);
		}
		m_goLive2DRenderTarget.SetActive(false);
		m_sSalesPersonName.text = "ティーン・アズチューナ";
	}

	/// <summary>
	/// ショップリストの取得
	/// </summary>
	private void DownloadStart()
	{
		NetworkManager.GetShopData(ReceiveShopList);
	}

	private void ReceiveShopList(EAction result)
	{
		// A destroyed Unity object compares equal to null, so a response that arrives after
		// leaving the scene is ignored.
		if (null == this) { return; }
		// データ取得完了
		if (EAction.ePROGRESS != result) { return; }
		// Purchase history is requested only after the shop data has loaded with ePROGRESS.
		NetworkManager.ShopHistory(ReceiveHistory);
	}

	/// <summary>
	/// ショップ購入履歴の取得
	/// 
	/// </summary>
	/// <param name="result"></param>
	private void ReceiveHistory(EAction result)
	{
		// This runs whatever the result is. The lists are built before InWindow so the window
		// opens with its contents ready.
		CreateList();
		// On the first visit, the shop tutorial is marked cleared on the server and tutorial text
		// 28 is shown.
		if (!GameStateManager.Tutorial.IsClear(ETutorial.eSUB_SHOP)) {
			NetworkManager.TutorialClear(ETutorial.eSUB_SHOP);
			string[] text = TextManager.GetSplit(ETextType.tutorial, 28);
			m_sTutorialMsg.Init(text);
		}

		InWindow();
	}

	void OnClose()
	{
		Sound_Manager.VO.ReleaseMenuVo(Sound_VO.EMenuVo.eMARIAROSE);
		Sound_Manager.VO.ReleaseMenuVo(Sound_VO.EMenuVo.eBAZAAR);
	}

	// Update is called once per frame
	void Update()
	{
		// Called every frame so the model appears as soon as its bundle is available.
		DispMan();

		switch (m_eStep) {
			case EStep.eNONE:
				break;
			case EStep.eDISMISS:
				// The effect is loaded with the received equipment and modifiers only after the
				// UI's out-animation has finished.
				if (m_sAllUI.IsOutAnimationEnd()) {
					m_sGetEffect.Set(GameStateManager.ResData.get.equip, GameStateManager.ResData.get.modifier, GameStateManager.GetPresentEquipList(), GameStateManager.GetPresentModifierList(), null);
					m_eStep = EStep.eBOUND;
				}
				break;
			case EStep.eBOUND:
				// eBOUND lasts a single frame: it starts the effect and moves straight on to
				// waiting for it to end.
				m_sGetEffect.PlayStart(true, false);
				m_eStep = EStep.eCARD;
				break;
			case EStep.eCARD:
				// When the effect finishes, it is hidden, the UI slides back in, and the launcher
				// is told.
				if (m_sGetEffect.IsEnd()) {
					m_sGetEffect.gameObject.SetActive(false);
					m_sAllUI.PlayInAnimation();
					m_eStep = EStep.eNONE;

					LauncherManager manager = FindObjectOfType<LauncherManager>();
					if ( null != manager ) {
						manager.Bllingin();
					}
				}
				break;
		} 
	}

	// リストの作成
	private void CreateList()
	{
		m_sGacha.Init();
        foreach(var item in m_sItemShop)
        {
            item.Init();
        }

		Sound_Manager.VO.PlayBazaarVo(EVoiceBazaarKind.eBAZAAR_IN, false);

        // m_goMan is activated before DispMan so the model is created under an active parent.
        m_goMan.SetActive(true);
        DispMan();
    }

	public void OnOpenCashWindow()
	{
		// The cash popup is created once and then reused. Layer 12 is applied on every open, and
		// the tweens are reset so the entrance animation replays.
		if (null == m_goCashShop) {
			m_goCashShop = Instantiate(Resources.Load("UI/Common/PopupShopCash")) as GameObject;
			Util.SetLayerRecursively(m_goCashShop, 12);
		}
		m_goCashShop.SetActive(true);
		Util.SetLayerRecursively(m_goCashShop, 12);

		UITweenReset[] resets = m_goCashShop.GetComponentsInChildren<UITweenReset>();
		foreach (UITweenReset reset in resets) {
			reset.ResetTween(true);
		}
	}

	public void DispMan()
	{
		// Does nothing once the model exists. Parenting keeps the world position, so the prefab's
		// local position and scale are copied back onto the new instance.
		if (null == m_goManModel) {
			Object[] prefab = AssetBundleManager.Get("adv/model/live2D_Model_1009");
			if (null != prefab) {
				// Instantiate して子にもたせる
				GameObject parent = prefab[0] as GameObject;
				GameObject inst = Instantiate(prefab[0]) as GameObject;
				inst.transform.parent = m_goMan.transform;
				m_goManModel = inst;
				m_goManModel.transform.localPosition = parent.transform.localPosition;
				m_goManModel.transform.localScale = parent.transform.localScale;

				m_goLive2DRenderTarget.SetActive(true);
			}
		}
	}

	private void UpdateInfo()
	{
        // Refreshes every item shop list and the gacha.
        foreach (var item in m_sItemShop)
        {
            item.Reset();
        }
		m_sGacha.Reset();
	}

	public void Reset()
	{
	}

    // ショップ情報看板へ戻る
	public void TradeEquip()
	{
		// Starts the sequence that Update continues: the launcher is dismissed and the UI plays
		// its out-animation before the effect runs.
		LauncherManager manager = FindObjectOfType<LauncherManager>();
		if (null != manager) {
			manager.Dismiss();
		}

		// 装備の退場
		m_sAllUI.PlayOutAnimation();
		m_eStep = EStep.eDISMISS;
		Reset();
	}
}
