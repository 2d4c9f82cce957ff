using System;
using System.Collections.Generic;
public class DataPath {
	public string asset { get; set; }
	public string api { get; set; }
}
public class ResponseData {
    /// <summary>
    /// [ 応答情報: サーバー情報 ]
    /// </summary>
    public ServerStatus server { get; set; }
    /// <summary>
    /// [ 応答情報: セッション情報 ]
    /// </summary>
    public SessionInfo session { get; set; }
    /// <summary>
    /// [ 応答情報: 加護ボーナス情報 ]
    /// </summary>
    public BenedictionInfo benediction { get; set; }

    /// <summary>
    /// [ 応答情報: サーバーからクライアントへのデバッグ情報 ]
    /// </summary>
    public ResponseDebug dbg { get; set; }
    /// <summary>
    /// [ 応答情報: API情報 ]
    /// </summary>
    public ResponseAPI api { get; set; }
    /// <summary>
    /// [ 応答情報: ポップアップ情報 ]
    /// </summary>
    public DispPopupInfoList popup { get; set; }
    /// <summary>
    /// [ 応答情報: ユーザー情報 ]
    /// </summary>
    public UserInfo user { get; set; }
    /// <summary>
    /// [ 応答情報: フレンド情報 ]
    /// </summary>
    public FriendInfo friend { get; set; }
    /// <summary>
    /// [ 応答情報: インベントリー情報 ]
    /// </summary>
    public InventoryInfo inventory { get; set; }
    /// <summary>
    /// [ 応答情報: プレゼントリスト ]
    /// </summary>
    public PresentInfoList present { get; set; }
    /// <summary>
    /// [ 応答情報: キャラクター一覧情報 ]
    /// </summary>
    public CharaInfoList chara { get; set; }
    /// <summary>
    /// [ 応答情報: パーティー一覧情報 ]
    /// </summary>
    public PartyInfoList party { get; set; }
    /// <summary>
    /// [ 応答情報: クエスト情報 ]
    /// </summary>
    public QuestInfoList quest { get; set; }
    /// <summary>
    /// [ 応答情報: API獲得情報 ]
    /// </summary>
    public ResponseGet get { get; set; }

    /// <summary>
    /// [ マスターデータ ]
    /// </summary>
    public ResponseMaster master { get; set; }

	/// <summary>
	/// [ 応答情報: リソース情報 ]
	/// </summary>
	public DataPath path { get; set; }
    /// <summary>
    /// [ 応答情報: 広告拾ったよリンク情報 ]
    /// </summary>
    public NoticeInfoList notice { get; set; }
    /// <summary>
    /// [ 応答情報: 活動値情報 ]
    /// </summary>
    public ResponseEvent actv { get; set; }
    /// <summary>
    /// [ 応答情報: バディモード情報 ]
    /// </summary>
    public AssistInfo assist { get; set; }
    /// <summary>
    /// [ 応答情報: ログインボーナス情報 ]
    /// </summary>
    public LoginBonus loginbonus { get; set; }
    /// <summary>
    /// [ 応答情報: 星見情報 ]
    /// </summary>
    public LocationStampList location { get; set; }
    /// <summary>
    /// [ 応答情報: 神盃情報 ]
    /// </summary>
    public TreasureInfoList treasure { get; set; }
    /// <summary>
    /// [ 応答情報: 満願ガチャ情報 ]
    /// </summary>
    public GachaStatusInfo gacha { get; set; }
    /// <summary>
    /// [ 応答情報: チュートリアル情報 ]
    /// </summary>
    public TutorialInfoList tutorial { get; set; }
    /// <summary>
    /// [ 応答情報: のばらレイド情報 ]
    /// </summary>
    public Master.RaidInfo raid { get; set; }
    /// <summary>
    /// [ 応答情報: 汎用URL一覧 ]
    /// </summary>
    public URLInfoList url { get; set; }
    /// <summary>
    /// [ 応答情報: 押しボンブースト情報 ]
    /// </summary>
    public BoostInfo boost { get; set; }
    /// <summary>
    /// [ 応答情報： 商品管理用情報 ]
    /// </summary>
    public PurchaseInfoList purchase { get; set; }
    /// <summary>
    /// [ 応答情報: 放置引き取りリクエスト情報 ]
    /// </summary>
    public MissionState mission { get; set; }

	/// <summary>
	/// [ 応答情報: TIPS情報 ]
	/// </summary>
	public TipsList tips { get; set; }

	/// <summary>
	/// [ 獲得報酬率 ]
	/// </summary>
	public int rate { get; set; }

	/// <summary>
	/// [ 装備可能な進化元情報 ]
	/// </summary>
	public EquipEvolutionCheckiInfo stone { get; set; }

	/// <summary>
	/// ショップ購入履歴情報
	/// </summary>
	public ShopHistory shop_history { get; set; }

	/// <summary>
	/// ランキング情報
	/// </summary>
	public RankingInfoList ranking { get; set; }

	/// <summary>
	/// Missing user or lock info means no account error.
	/// </summary>
	private bool AccountError() {
		if (user == null) return false;
		if (user.account_lock == null) return false;
		var state = (EAccountLock)user.account_lock.type;
		switch (state) {
		case EAccountLock.eNONE:	break;
		case EAccountLock.eINFINITY: break;
		case EAccountLock.eLIMIT:
			break;
		}
		return false;
	}
	/// <summary>
	/// A missing session section counts as an error. Any status present returns false.
	/// </summary>
	private bool SessionError() {
		if (session == null) return (true);
		var state = (ESessionState)session.status;
		switch (state) {
		case ESessionState.eSUCCESS:// セッション成立
				break;
		case ESessionState.eRESET:// セッションリセット
				break;
		case ESessionState.eSES_ERROR:
				break;
		case ESessionState.eERROR:
				break;
		}
		return (false);
	}
	/// <summary>
	/// A missing server section counts as an error. Any mode present returns false.
	/// </summary>
	private bool ServerModeError() {
		if (server == null) return (true);
		var state = (EServerState)server.mode;
		switch (state) {
			case EServerState.eSTOP:// サーバー停止中
				break;
			case EServerState.eSTOP2:// 利用不可能
				break;
			case EServerState.eMAINTENANCE:// メンテナンス中
				break;
			case EServerState.eAPPLYING:// アップデート申請中
				break;
			case EServerState.eLIMITED:// 利用制限中
				break;
			case EServerState.eOPEN:// 通常
				break;
		}
		return (false);
	}
	/// <summary>
	/// A missing api section counts as an error. Any status present returns false.
	/// </summary>
	private bool APIError() {
		if (api == null) return (true);
		var state = (EAPIState)api.status;
		switch (state) {
		case EAPIState.eERROR:// エラー
			break;
		case EAPIState.eSUCCESS:// 正常
			break;
		case EAPIState.eUNDEFINED:// 未定義
			break;
		}
		return (false);
	}
	/// <summary>
	/// True only when at least one popup is queued.
	/// </summary>
	public bool IsDispPopup() { return ((popup != null) && (popup.list != null) && (0 < popup.list.Count)); }
	/// <summary>
	/// ignoreSession skips only the session check. The other three checks still run.
	/// </summary>
	public bool IsError(bool ignoreSession) { return (ServerModeError() || (!ignoreSession && SessionError()) || APIError() || AccountError()); }

	/// <summary>
	/// ポップアップデータ登録
	/// </summary>
	/// <param name="title"></param>
	/// <param name="content"></param>
	/// <param name="actType"></param>
	/// <param name="action"></param>
	public void AddPopup(string title, string content, int actType, int action = -1) {
		// A negative action means the button repeats actType.
		if (action < 0) action = actType;
		// Creates the list on first use, so popups added earlier in the same response are kept.
		if (popup == null) {
			popup = new DispPopupInfoList();
			// リスト
			popup.list = new List<DispPopupInfo>();
		}
		var info = new DispPopupInfo();
		// タイトル
		info.title = title;
		// 表示メッセージ
		info.message = content;
		// アクションタイプ
		info.type = actType;
		// 表示タイミング
		info.timing = 0;
		// ボタンx1
		info.button = new List<DispPopupButtonInfo>();
		// ボタン情報
		var button = new DispPopupButtonInfo();
		// アクション番号
		button.action = action;
		// ボタンテキスト
		button.name = "はい";
		// Always exactly one button, labelled with a fixed yes text.
		info.button.Add(button);

		// 追加
		popup.list.Add(info);
	}
}
