using UnityEngine;

/// <summary>
/// AvailableGachaManagerのアイテム共通クラス.
/// </summary>
public class GachaItemBase : MonoBehaviour {
	/// <summary>
	/// 通知バッジ表示用のUILabel.
	/// </summary>
	public UILabel m_sBadge;
	/// <summary>
	/// タブ表示用UIToggle.
	/// </summary>
	public UIToggle m_sToggle;
	/// <summary>
	/// アイテムのバナー用テクスチャ.
	/// </summary>
	public UITexture m_sBanner;
	/// <summary>
	/// 残りプレイ回数表示用UILabel.
	/// </summary>
	public UILabel m_sRemain;
	/// <summary>
	/// ガチャ情報表示ラベル.
	/// </summary>
	public UILabel m_sSaleInfo;

	/// <summary>
	/// ガチャ情報.
	/// </summary>
	protected Master.GachaInfo m_sInfo;
	/// <summary>
	/// ガチャで利用するアイテムの情報.
	/// </summary>
	protected Master.PriceInfo m_sPrice;

	/// <summary>
	/// ガチャマネージャー管理クラス.
	/// </summary>
	protected GachaManager m_sManager;

	/// <summary>
	/// 無料で引ける回数.
	/// </summary>
	protected int m_iRemain;
	/// <summary>
	/// 無料で引ける回数を公開.
	/// </summary>
	public int Remain{get{return m_iRemain;}}

	/// <summary>
	/// 初回起動時処理.
	/// </summary>
	protected virtual void Awake() {
		// Each item looks up the one manager in the scene so a finished draw can call back into
		// Lottery.
		m_sManager = FindObjectOfType<GachaManager> ();
		if (null != m_sBadge) {
			// The badge starts hidden and is shown only once Reset finds at least one free draw.
			m_sBadge.transform.parent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// トグル情報更新.
	/// </summary>
	/// <param name="tabName">タブ名</param>
	/// <param name="highlight">ハイライトするか否か.</param>
	/// <param name="tgl">トグルのUIToggle</param>
	/// <param name="fellowActiveObject">同時に有効にするGameObject</param>
	public void ChangeToggle(string tabName, bool highlight, UIToggle tgl, GameObject fellowActiveObject) {
		// Remember whether the toggle was active, because it is turned on for setup and put back
		// to that state at the end.
		bool a = tgl.gameObject.activeSelf;
		m_sToggle = tgl;
		m_sToggle.gameObject.SetActive (true);
		UIToggledObjects u = m_sToggle.GetComponent<UIToggledObjects> ();
		// The toggle may be reused for another gacha, so the objects it switches are replaced, not
		// appended to.
		u.activate.Clear ();
		u.activate.Add (transform.parent.gameObject);
		if (null != fellowActiveObject) {
			u.activate.Add (fellowActiveObject);
		}
		UILabel l = m_sToggle.GetComponentInChildren<UILabel> ();
		Transform bk = Util.FindOfName (m_sToggle.transform, "obj");
		l.text = tabName;
		if (highlight) {
			// Highlighted tabs get a brighter red label; the background "obj" child, if present,
			// is shown only when highlighted.
			l.color = new Color (0.80784315f, 0f, 0f);
		} else {
			l.color = new Color (0.20784314f, 0f, 0f);
		}
		if (null != bk) {
			bk.gameObject.SetActive (highlight);
		}
		m_sToggle.gameObject.SetActive (a);
	}

	/// <summary>
	/// 無効化.
	/// 期間外の場合に呼ばれる.
	/// </summary>
	public void Disable() {
		m_sToggle.gameObject.SetActive (false);
		gameObject.SetActive (false);
	}

	/// <summary>
	/// ガチャ選択時.
	/// </summary>
	public void SelectTab() {
		// Setting the toggle value makes NGUI switch to this tab and show the objects in its
		// activate list.
		m_sToggle.value = true;
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="info">ガチャ情報.</param>
	public virtual void Init(Master.GachaInfo info) {
		gameObject.SetActive (true);
		m_sToggle.gameObject.SetActive (true);
		m_sInfo = info;
		// The price entry holds the items and amounts a draw can consume; Reset reads it, so it
		// must be set first.
		m_sPrice = MasterData.Price.Find (m_sInfo.price_cn);
		AttachAssetBundleTexture.Set (m_sBanner, info.icon_path);

		// Reset runs last so that it sees the new info and price.
		Reset ();
	}

	/// <summary>
	/// リセット.
	/// </summary>
	public virtual void Reset() {
	}

	/// <summary>
	/// 購入ボタン.
	/// </summary>
	/// <param name="cn">購入アイテムのCN.</param>
	/// <param name="use_cn">使用するアイテムのCN.</param>
	/// <param name="count">使用するアイテムの数.</param>
	public virtual void Buy(int cn, int use_cn, int count) {
		// The manager starts the draw animation only on the ePROGRESS action; other actions do
		// nothing here.
		NetworkManager.GachaLottery (cn, use_cn, count, (EAction action) => {
			if (action == EAction.ePROGRESS) {
				m_sManager.Lottery();
			}
		});
	}
}
