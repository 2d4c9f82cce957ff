using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AvailableGachaManagerのアイテム表示クラス.
/// </summary>
public class GachaItemList : MonoBehaviour {
	/// <summary>
	/// 横スクロール可能な旨を示す矢印.
	/// </summary>
	public ScrollListArrow m_sScrollArrow;
	/// <summary>
	/// ラインナップ表示ボタン用GameObjectのプレハブ.
	/// </summary>
	public GameObject m_goLineupPrefab;
	/// <summary>
	/// ガチャ情報ウィンドウ.
	/// </summary>
	public GachaPickupWindow m_sPickupWindow;

	/// <summary>
	///　アイテム.バナー用テクスチャ.
	/// </summary>
	public UITexture m_sBunner;
	/// <summary>
	/// バナーの横幅を合わせるべく使っているUIGrid.
	/// </summary>
	public UIGrid m_sInfoGrid;
	/// <summary>
	/// トグル.
	/// </summary>
	public UIToggle m_sToggle;

	/// <summary>
	/// 残りのプレイ可能回数.
	/// </summary>
	public UILabel m_sRemain;
	/// <summary>
	/// プレイに利用するアイテムのリスト.
	/// </summary>
	public List<PriceList> m_vPriceList;
	/// <summary>
	/// 価格グリッド.
	/// </summary>
	public UIGrid m_sPriceGrid;
	/// <summary>
	/// プレハブ.
	/// </summary>
	public GameObject m_goPrefab;
	/// <summary>
	/// スクロール時中央にあるオブジェクト.
	/// </summary>
	public UICenterOnChild m_sCenterBanner;
	/// <summary>
	/// 現在ページ表示用.
	/// </summary>
	public PageGrid m_sPage;

	/// <summary>
	/// ページ移動管理用.
	/// </summary>
	private GameObject m_goCenterObject;
	/// <summary>
	/// アイテムをまとめて扱うのに利用する.
	/// </summary>
	private List<GameObject> m_vList = new List<GameObject>();

	/// <summary>
	/// ガチャマネージャー管理クラス.
	/// </summary>
	protected GachaManager m_sManager;

	/// <summary>
	/// ガチャ情報.
	/// </summary>
	private Master.GachaInfo m_sInfo;
	/// <summary>
	/// 価格情報.
	/// </summary>
	private Master.PriceInfo m_sPrice;
	/// <summary>
	/// 選択している価格のインデックス.
	/// </summary>
	private int m_iPriceIndex;

	/// <summary>
	/// ラインナップボタンタイミング検知.
	/// </summary>
	public void OnDispLineup() {
		// The pickup window shows the lineup of whichever gacha Init last stored.
		m_sPickupWindow.Init(m_sInfo);
	}

	/// <summary>
	/// 初回Update前処理.
	/// </summary>
	protected virtual void Awake() {
		m_sManager = FindObjectOfType<GachaManager> ();
	}
	
	/// <summary>
	/// 無効化.
	/// </summary>
	public void Disable() {
		m_sToggle.gameObject.SetActive(false);
		gameObject.SetActive (false);
	}

	/// <summary>
	/// ガチャ選択時.
	/// </summary>
	public void SelectTab() {
		m_sToggle.value = true;
	}

	/// <summary>
	/// 有効になった時.
	/// </summary>
	void OnEnable() {
		// The banner grid is repositioned on every enable, because layout done while inactive may
		// be wrong.
		m_sInfoGrid.Reposition();
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="info">ガチャ情報.</param>
	public virtual void Init(Master.GachaInfo info) {
		gameObject.SetActive (true);
		m_sToggle.gameObject.SetActive (true);
		m_sInfo = info;
		m_sPrice = MasterData.Price.Find (m_sInfo.price_cn);
		AttachAssetBundleTexture.Set (m_sBunner, m_sInfo.icon_path);
		// The banner is the first page; each pickup card added after it becomes another page.
		m_vList.Add (m_sBunner.gameObject.transform.parent.gameObject);
		//　ピックアップ装備の処理
		if (info.lineup != null && info.lineup.pickup != null) {
			for (int i = 0; i < info.lineup.pickup.equip.Length; i++) {
				int cn = info.lineup.pickup.equip [i].cn;
				GameObject go = Util.InstantiateInChildren (m_goLineupPrefab, m_sInfoGrid.transform);
				GachaLineup l = go.GetComponent<GachaLineup> ();
				l.Init (cn);
				// Names are zero-padded so that the grid's name sort keeps the pickup cards in
				// master-data order.
				go.name = "0020" + i.ToString ("D3");
				m_vList.Add (go);
			}
		}

		// The grid is laid out before the arrow resets, so the arrow sees the final content width.
		m_sInfoGrid.Reposition ();
		if (null != m_sScrollArrow) {
			m_sScrollArrow.Reset ();
		}
		Reset ();
	}

	/// <summary>
	/// The page indicator needs the full page list, so this runs only after Init has added all
	/// pages.
	/// </summary>
	public void PageInit() {
		// With no pages the indicator and the center tracking are left alone.
		if (0 < m_vList.Count) {
			m_sPage.Init (m_vList.Count);
			m_goCenterObject = m_vList [0];
			Reset ();
		}
	}

	/// <summary>
	/// 毎フレーム処理.
	/// </summary>
	private void Update() {
		// The page indicator changes only when a different object settles in the center.
		if (null != m_sCenterBanner.centeredObject) {
			if (m_goCenterObject != m_sCenterBanner.centeredObject) {
				m_sPage.Change (m_vList.IndexOf (m_sCenterBanner.centeredObject));
				m_goCenterObject = m_sCenterBanner.centeredObject;
			}
		}
		// The banner is marked changed every frame so that NGUI redraws it.
		m_sBunner.MarkAsChanged ();
	}

	/// <summary>
	/// リセット.
	/// </summary>
	public void Reset() {
		// Reset can run before Init, for example from the manager's Reset, so it does nothing
		// until a price is known.
		if (null == m_sPrice) {
			return;
		}
		for (int i = 0; i < m_vPriceList.Count; i++) {
			m_vPriceList [i].sButton.gameObject.SetActive (false);
		}
		int res = 0;
		// Only slots that have a matching price item are set up; any extra slots stay hidden.
		for (int j = 0; j < m_vPriceList.Count && j < m_sPrice.item.Length; j++) {
			int n = GameStateManager.GetInventoryItemNum(m_sPrice.item [j].cn);
			AttachAssetBundleTexture.Set (m_vPriceList [j].sPriceIcon, GameStateManager.GetItemIconTexturePath(m_sPrice.item [j].cn, false));
			m_vPriceList [j].sPriceCount.text = "×" + m_sPrice.item [j].count;
			// A button is enabled only if the owned count covers one draw's cost.
			m_vPriceList [j].sButton.isEnabled = m_sPrice.item [j].count <= n;
			m_vPriceList [j].sButton.onClick.Clear ();
			EventDelegate ev = new EventDelegate (this, "OnBuyButton");
			EventDelegate.Parameter p = ev.parameters [0];
			p.value = j;
			m_vPriceList [j].sButton.onClick.Add (ev);
			UIPlayTween tween = m_vPriceList[j].sButton.GetComponent<UIPlayTween>();
			if(tween) {
				// The button's tween is disabled so that clicks open the confirm dialog without
				// playing its animation.
				tween.enabled = false;
			}
			m_vPriceList [j].sButton.gameObject.SetActive(true);

			// Affordable draws are added per item; for example 10 owned at a cost of 5 gives 2.
			res += (n / m_sPrice.item [j].count);
		}
		m_sRemain.text = "あと" + res + "回引けます";
		m_sPriceGrid.repositionNow = true;
	}

	/// <summary>
	/// 購入ボタン.
	/// </summary>
	/// <param name="index">引数.</param>
	private void OnBuyButton(int index) {
		// The index is stored before the limit check, so the callback uses the index of the most
		// recent click.
		m_iPriceIndex = index;
		GameStateManager.CheckCreatePresentLimitPopup((EAction limitAct) => {
			if (limitAct == EAction.eCANCEL) {
				return;
			}
			GachaConfirm c = FindObjectOfType<GachaConfirm>();
			c.Init (m_sInfo, m_sPrice.item [m_iPriceIndex]);
		});
	}
}
