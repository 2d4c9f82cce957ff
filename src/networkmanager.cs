/*
 * Runs every server call of the game through one queue on a MonoBehaviour singleton that is
 * created when first needed. Each static endpoint method builds an API request object, attaches
 * the caller's APIResult callback and enqueues it through Add. Only the head of the queue is sent,
 * by a NetworkRequest component whose coroutine hands the response to Receive. Receive shows the
 * response's popups one at a time, with PopupDecide recording each choice and calling Receive
 * again. Finish then runs the head's callback, removes the head and starts the next entry. Some
 * popup choices (cancel, open URL, back to title) also empty the rest of the queue.
 */
using Network;
using UnityEngine;
using System.Collections.Generic;
using System;

public class NetworkManager : MonoBehaviour {
	#region 各メソッド
	/// <summary>
	/// Backing field for Instance. Both the Instance getter and Awake assign it.
	/// </summary>
	static private NetworkManager s_sIntance = null;

	/// <summary>
	/// Creates a GameObject named "NetworkManager" with this component on the first access. Every
	/// later access returns the same component. The static endpoints below all go through this
	/// getter, so calling any of them is enough to create the manager.
	/// </summary>
	static public NetworkManager Instance{get{
				if(null == s_sIntance){
			GameObject obj = new GameObject (){ name = "NetworkManager" };
			s_sIntance = obj.AddComponent<NetworkManager> ();
				}
		return s_sIntance;
		}}
	
	/// <summary>
	/// Passes straight through to m_iCounter on the singleton, so reading or writing it also
	/// creates the manager if it does not exist yet.
	/// </summary>
	static public int SessionCounter{get{return Instance.m_iCounter;}set{Instance.m_iCounter = value;}}
	
	/// <summary>
	/// AddComponent in Instance runs Awake at once, so the field already points here when the
	/// getter returns. A NetworkManager placed in a scene is registered the same way.
	/// </summary>
	void Awake(){
		s_sIntance = this;
	}

	/// <summary>
	/// The component that is sending the queue head right now. A non-null value means a request is
	/// in flight, and Add uses that to decide whether to start sending.
	/// </summary>
	private NetworkRequest m_sReq;
	/// <summary>
	/// The outcome of the current response: eNONE until Receive or a popup choice sets it. Finish
	/// passes it to the callback and switches on it.
	/// </summary>
	private EAction m_eAction;
	/// <summary>
	/// Index of the next popup to handle in the current response's popup list. Request resets it to
	/// 0 and PopupDecide advances it.
	/// </summary>
	private int m_iProgress;
	private int m_iCounter;
	/// <summary>
	/// Set only here, and passed to every NetworkRequest.Send call.
	/// </summary>
	private bool m_bIgnoreSession = true;
	/// <summary>
	/// FIFO of pending requests. Index 0 is the one being sent, and it stays in the list until
	/// Finish removes it.
	/// </summary>
	List<APIBase> m_vRequestQueue = new List<APIBase>();
	
	/// <summary>
	/// Backs the static Cancel. It only drops queued entries and never stops a send that has
	/// already started.
	/// </summary>
	private void _Cancel(){
		if(null != m_sReq)
		{
			for(int i = m_vRequestQueue.Count - 1; 1 < i; i--){
				m_vRequestQueue.RemoveAt(i);
			}
		}
		else
		{
			// Nothing is in flight, so the whole queue is dropped.
			m_vRequestQueue.Clear();
		}
	}
	
	/// <summary>
	/// The entry point for every endpoint. It appends the request and starts sending only when
	/// idle. While a request is in flight, the new one waits until Finish reaches it.
	/// </summary>
	public void Add(APIBase api){
		Debug.Log(ELogType.eNETWORK, "通信リクエスト -> " + api.GetType());
		m_vRequestQueue.Add(api);
		// When a send is already running, Finish calls Request once the current head completes, so
		// the new entry is not lost.
		if(null == m_sReq){
			Request();
		}
	}

	/// <summary>
	/// Sends the current head. The queue must not be empty. Add and Finish only call this after
	/// checking that.
	/// </summary>
	private void Request(){
		// When the head needs a session and IsLogined is false, a login is put at index 0 so it is
		// sent first. After that, IsLogined sees the queued login and returns true, so the check
		// does not insert a second login for the next head.
		if(!m_vRequestQueue[0].IsIgnoreSession && !IsLogined())
		{
			Debug.Log(ELogType.eNETWORK, "未ログイン、あるいはセッション切れしているので再ログインします");
			// The original head moves to index 1. It is sent after the login finishes and Finish
			// calls Request again.
			m_vRequestQueue.Insert(0, new APIUserLogin());
		}
		m_iProgress = 0;
		m_eAction = EAction.eNONE;
		// Each send gets a fresh component, and Finish destroys it. Receive uses this reference to
		// tell an in-flight request from an idle queue.
		m_sReq = gameObject.AddComponent<NetworkRequest>();
		// The coroutine runs on this manager, not on m_sReq. Receive is the callback that
		// continues the flow once the response is in.
		StartCoroutine(m_sReq.Send(m_vRequestQueue[0], Receive, m_bIgnoreSession));
	}
	
	// 通信完了受け取り
	protected void Receive(ResponseData dt){
		//  ポップアップ表示
		if (dt.IsDispPopup()) {
			// Popups are handled one per call, in list order. Example with two popups, where the
			// first has timing 0 and the second timing 3: the first is shown, the user's choice
			// goes to PopupDecide (progress becomes 1), the second is skipped as ePROGRESS
			// (progress becomes 2), and then the list is used up and Finish runs.
			if(dt.popup.list.Count > m_iProgress)
			{
				// Only timing 0 entries are shown here. Any other timing is treated as an
				// automatic ePROGRESS, which replaces whatever choice an earlier popup stored.
				if (dt.popup.list [m_iProgress].timing == 0) {
		            switch (dt.popup.list [m_iProgress].type) {
		            // Type 1 gets the AP recovery popup instead of the generic one built from the
		            // entry. Both report their choice to PopupDecide.
		            case 1:
		                //回復ポップアップだよぉ
		                PopupManager.CreateRecoverAP (PopupDecide, ESEMenuKind.eALEAT);
		                break;
		            default:
		                PopupManager.Create (dt.popup.list [m_iProgress], PopupDecide);
		                break;
		            }
				} else {
					// Calls PopupDecide directly so the progress counter advances exactly as it
					// would after a shown popup.
					PopupDecide(EAction.ePROGRESS);
				}
			}
			else
			{
				// Every popup has been handled. m_eAction holds the last choice, and Finish acts
				// on it.
				Finish();
			}
		}
		// ポップアップなければ、そのまま続行
		else
		{
			// A plain response with no popups counts as success, so Finish runs with ePROGRESS.
			if(m_eAction == EAction.eNONE)
			{
				m_eAction = EAction.ePROGRESS;
			}
			// リトライの結果は通信開始されているのでここにくるのおかしい
			else if(m_eAction == EAction.eRETRY)
			{
				Request();
				return;
			}
			Finish();
		}
	}
	
	// ポップアップで選択された時
	protected void PopupDecide(EAction result){
		// The chosen action is stored before re-entering Receive, so the next popup or Finish sees
		// it.
		m_eAction = result;
		m_iProgress ++;
		// Receive is re-entered with GameStateManager.ResData rather than with the response object
		// it got earlier.
		Receive(GameStateManager.ResData);
	}
	
	// 終了処理
	protected void Finish(){
		
		// 許可
		if(null != m_sReq)
		{
			// The callback runs before the head is removed and while m_sReq is still set. A
			// request the callback adds is therefore only queued, and the Request call at the end
			// of Finish starts it.
			if(null != m_vRequestQueue[0].Result){m_vRequestQueue[0].Result(m_eAction);}
			Destroy(m_sReq);
			// Removing the head is what moves the queue forward. The next entry becomes index 0
			// for Request.
			m_vRequestQueue.RemoveAt(0);
			m_sReq = null;
		}
		
		// 各ボタン処理開始
		switch(m_eAction)
		{
		// The listed choices need nothing beyond the callback already invoked above, except those
		// that clear the queue below.
		case EAction.eDISP:
			break;
		case EAction.ePROGRESS:
			break;
		// Cancel, open URL and title drop every remaining request, so the count check below finds
		// nothing to send.
		case EAction.eCANCEL:
			m_vRequestQueue.Clear();
			break;
		// The failed head has already been removed above, so this case only logs. The entries
		// queued after it continue.
		case EAction.eRETRY:
			Debug.Log("通信失敗");
			break;
		case EAction.eOPENURL:
			m_vRequestQueue.Clear();
			break;
		case EAction.ePURCHASE:
			break;
		// Also asks for a change to the logo scene, without the queued requests that were just
		// dropped.
		case EAction.eTITLE:
			m_vRequestQueue.Clear();
			SceneChanger.Request(ESceneID.eLOGO,false);
			break;
		}
		
		// 処理が残っていたら
		if(0 < m_vRequestQueue.Count)
		{
			Request();
		}
	}

	/// <summary>
	/// Counts as logged in when the most recent response carries a session, or when an APIUserLogin
	/// is already queued anywhere. Only the exact type counts, because the check compares with
	/// typeof, not with is.
	/// </summary>
	protected bool IsLogined(){
		// 直近の通信が成功してるなら大丈夫
		if(null != GameStateManager.ResData.session){
			return true;
		}
		// Scans the whole queue, including the in-flight head, so a login that has been queued but
		// not yet sent also counts.
		for(int i=0;m_vRequestQueue.Count > i;i++){
			if(typeof(APIUserLogin) == m_vRequestQueue[i].GetType()){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Includes the in-flight head, so IsExec stays true until the final Finish removes it.
	/// </summary>
	public int RequestNum{get{return m_vRequestQueue.Count;}}
	#endregion
	
	#region エンドポイント
	//-------------------------------------
	// 通信に関して
	//-------------------------------------
	// リクエストキャンセル
	static public void Cancel(){
		Instance._Cancel();
	}
	
	// リクエストに挿入
	static public void Regist(APIBase api){
		Instance.Add(api);
	}
	
	// 通信中かどうか
	static public bool IsExec(){
		return Instance.RequestNum > 0;
	}
	
	// AP回復
	static public void RecoveryAP(int cn, APIResult ev=null){
		APIUserRecoveryAP api = new APIUserRecoveryAP();
		api.Init(cn);
		api.Result=ev;
		Instance.Add(api);
	}
	
	// シリアルコード送信
	static public void Serialcode(string cid,string start,APIResult ev=null){
		APICampaignSerialcodeInput api = new APICampaignSerialcodeInput();
		// Sends the campaign id and start value together with a fixed third argument. The
		// URL-scheme overload below uses the same third argument.
		api.Init(cid,start,"＠なんかいれーや");
		api.Result=ev;
		Instance.Add(api);
	}
	
	// ミッションリスト
	static public void MissionList(APIResult ev=null){
		APIMissionStatus api = new APIMissionStatus();
		api.Result=ev;
		Instance.Add(api);
	}
	
	// ミッションクリア
	static public void MissionAccomplish(int cn,APIResult ev=null){
		APIMissionAccomplish api = new APIMissionAccomplish();
		api.Init(cn);
		api.Result=ev;
		Instance.Add(api);
	}
	
	// チュートリアルのフラグ
	static public void TutorialClear(ETutorial kind, APIResult ev=null){
		APITutorialRegist api = new APITutorialRegist();
		api.Set((int)kind);
		api.Result=ev;
		Instance.Add(api);
	}
	
	// チュートリアル取得
	static public void TutorialList(APIResult ev=null){
		APITutorialList api = new APITutorialList();
		api.Result=ev;
		Instance.Add(api);
	}
	
	// シリアルコード送信
	static public void Serialcode(string scheme,APIResult ev=null){
		
		scheme = scheme.Replace("chaos.atom://?",string.Empty);
		string[] temp = scheme.Split("&"[0]);
		
		// With fewer than two '&'-separated parts, nothing is sent and only a warning is logged.
		if (2>temp.Length) {
			Debug.LogWarning("スキームが不正");
			return;
		}
		
		string cid = string.Empty;
		string serial = string.Empty;
		// Each part splits on '=' into key and value. Parts whose key is not "cid" or "serial" are
		// ignored. A key that is missing leaves its value as string.Empty, and a key that repeats
		// keeps the last value.
		foreach(var i in temp){
			string[] val = i.Split("="[0]);
			if(0 == val[0].CompareTo("cid")){
				cid = val[1];
			}
			if(0 == val[0].CompareTo("serial")){
				serial = val[1];
			}
		}
		
		APICampaignSerialcodeInput api = new APICampaignSerialcodeInput();
		api.Init(cid,serial,"＠なんかいれーや");
		api.Result=ev;
		Instance.Add(api);
	}
	
	// スポットに立ち寄ったとき
	static public void VisitLocation(int world,int region,int area,int loc,APIResult ev=null)
	{
		APILocationStamp api = new APILocationStamp();
		api.Init(world,region,area,loc);
		api.Result=ev;
		Instance.Add(api);
		
	}
	
	// 宝箱取得
	static public void GetTreasureList(APIResult ev=null){
		APITreasureList api = new APITreasureList();
		api.Result=ev;
		Instance.Add(api);
	}
	
	// 開封依頼
	static public void GetTreasure(int cn,APIResult ev=null){
		APITreasureOpen api = new APITreasureOpen();
		api.Init(cn);
		api.Result=ev;
		Instance.Add(api);
	}
	
	// 立ち寄ったスポットの一覧
	static public void GetVisitLocationList(APIResult ev=null)
	{
		APILocationList api = new APILocationList();
		api.Result=ev;
		Instance.Add(api);
	}
	
	// ログイン情報取得
	static public void LoginBonusStat(APIResult ev=null){
		
		APILoginBonusStatus api = new APILoginBonusStatus();
		api.Result = ev;
		Instance.Add(api);
		
	}
	
	// ログインボーナス受取
	static public void LoginBonusCollect(APIResult ev=null){
		
		APILoginBonusCollect api = new APILoginBonusCollect();
		api.Result = ev;
		Instance.Add(api);
		
	}
	
	// ガチャる
	static public void GachaLottery(int cn,int use,int count = 1,APIResult ev=null){
		APIGachaLot api = new APIGachaLot();
		api.Init(cn,use,count);
		api.Result = ev;
		Instance.Add(api);
	}
	
	//　特効薬を買う
	static public void Benediction(int cn,int grade,int item,int count, APIResult ev=null){
		APIBenedictionBuy api = new APIBenedictionBuy();
		api.Init(cn,grade,item,count);
		api.Result = ev;
		Instance.Add(api);
	}
	
	// 購入データ取得
	static public void GetPurchaseList(APIResult ev=null){
		// Queuing UserLogin first puts a login ahead of this request in FIFO order. From then on,
		// IsLogined sees the queued login, so later endpoints skip this branch. The same pattern
		// repeats in the endpoints below.
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIPurchaseMaster api = new APIPurchaseMaster();
		api.Result = ev;
		Instance.Add(api);
	}
	
	// 購入報告した
	static public void PurchaseCommit(int cn,string receipt,string signature,APIResult ev=null){
		APIPurchaseCommit api = new APIPurchaseCommit();
		api.Init(cn,receipt,signature);
		api.Result = ev;
		Instance.Add(api);
	}
	
	static public void PurchaseCommit(int cn,string receipt,APIResult ev=null){
		APIPurchaseCommit api = new APIPurchaseCommit();
		// For receipts without a signature, this overload sends string.Empty as the signature.
		api.Init(cn,receipt,string.Empty);
		api.Result = ev;
		Instance.Add(api);
	}
	
	// サーバーの状態見る
	static public void ServerStatus(APIResult ev=null){
		APIServerStatus api = new APIServerStatus();
		api.Result = ev;
		Instance.Add(api);
	}
	
	// ユーザーチェック
	static public void UserCheck(APIResult ev=null){
		APIUserCheckAccount api = new APIUserCheckAccount();
		api.Result = ev;
		Instance.Add(api);
	}
	// ユーザー登録
	static public void UserCreate(APIResult ev=null){
		APIUserCreate api = new APIUserCreate();
		api.Result = ev;
		Instance.Add(api);
	}
	// ユーザーログイン
	static public void UserLogin(APIResult ev=null){
		APIUserLogin api = new APIUserLogin();
		api.Result = ev;
		// Result is set before Init here, while most endpoints set it after. Init takes no
		// arguments.
		api.Init();
		Instance.Add(api);
	}
	// ユーザーの名前更新
	static public void UserNameUpdate(string handleName,APIResult ev=null){
		APIUserNameUpdate api = new APIUserNameUpdate();
		api.Init(handleName);
		api.Result = ev;
		Instance.Add(api);
	}
	// ヒーローの名前更新
	static public void HeroNameUpdate(string handleName,APIResult ev=null){
	}
	
	// ユーザー引継ぎ通知
	static public void UserTransfer(string code,string pass, APIResult ev=null){
		APIUserTransfer api = new APIUserTransfer();
		api.Init(code,pass);
		api.Result = ev;
		Instance.Add(api);
	}
	
	// ユーザー引継ぎのﾊﾟｽﾜｰﾄﾞ設定
	static public void UserTransferPassword(string pass,string re,APIResult ev=null){
		APIUserTransferPassword api = new APIUserTransferPassword();
		api.Init(pass,re);
		api.Result = ev;
		Instance.Add(api);
	}

	// 誕生日設定
	static public void SetBirth(string year,string month,APIResult ev=null){
		APIUserBirthdayUpdate api = new APIUserBirthdayUpdate();
		api.Init(year,month);
		api.Result = ev;
		Instance.Add(api);
	}

	// 購入できるかどうかチェック
	static public void PurchaseCheck(int cn,APIResult ev=null){
		APIPurchaseCheckLimitAction api = new APIPurchaseCheckLimitAction();
		api.Init(cn);
		api.Result = ev;
		Instance.Add(api);
	}

	// ユーザーのステータス状況取得
	static public void UserStatus(APIResult ev=null){
		APIUserStatus api = new APIUserStatus();
		api.Result = ev;
		Instance.Add(api);
	}

	// 指定したマスターデータ取得
	static public void GetMasterData(EMasterData[] list,APIResult ev=null){
		
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		
		APIMasterData api = new APIMasterData();
		api.Init(list);
		api.Result = ev;
		Instance.Add(api);
	}
	
	// 指定したマスターデータ取得
	static public void GetMasterData(EMasterData data,APIResult ev=null){
		
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		
		APIMasterData api = new APIMasterData();
		api.Init(new EMasterData[]{data});
		api.Result = ev;
		Instance.Add(api);
	}
	
	// 全部取得
	static public void GetMasterDataAll(APIResult ev=null){
		
		// Fills the array with every integer from 0 up to the member count. Example: 3 members
		// give {0,1,2}. This covers every member only when the enum's values run from 0 without
		// gaps.
		int len = Enum.GetValues(typeof(EMasterData)).Length;
		EMasterData[] val = new EMasterData[len];
		
		for(int i=0;val.Length>i;i++){
			val[i]=(EMasterData)i;
		}
		
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		
		APIMasterData api = new APIMasterData();
		api.Init(val);
		api.Result = ev;
		Instance.Add(api);
	}
	
	// ショップ系のマスターデータ取得
	static public void GetShopData(APIResult ev=null){
		
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		
		APIMasterData api = new APIMasterData();
		// Requests exactly the three shop, gacha and price tables, in a single master-data call.
		api.Init(new EMasterData[]{EMasterData.eSHOP,EMasterData.eGACHA,EMasterData.ePRICE});
		api.Result = ev;
		Instance.Add(api);
	}

	// サポートバインド設定
	static public void SetReward(int cn,APIResult ev=null){

		if(!Instance.IsLogined())
		{
			UserLogin();
		}

		APIAssistBind api = new APIAssistBind();
		api.Set(cn);
		api.Result = ev;
		Instance.Add(api);
	}

	// クエスト一覧
	static public void QuestList(APIResult ev=null){

		if(!Instance.IsLogined())
		{
			UserLogin();
		}

		APIQuestList api = new APIQuestList();
		api.Result = ev;
		Instance.Add(api);
	}

	// バトル用の設定とるぞ
	static public void QuestStart(int cn,int no,APIResult ev=null){
		
		if(!Instance.IsLogined())
		{
			UserLogin();
		}

		APIQuestStart api = new APIQuestStart();
		api.Init(cn,no);
		api.Result=ev;
		Instance.Add(api);
	}

	// クエスト完了を通知する
	static public void QuestFinish(int cn,int no,FavParamList list,APIResult ev=null){
		
		if(!Instance.IsLogined())
		{
			UserLogin();
		}

		APIQuestFinish api = new APIQuestFinish();
		api.Init(cn,no,list);
		api.Result=ev;
		Instance.Add(api);
	}
	
	// バトル開始を通知する
	static public void BattleStart(int cn,int no,int party,int assist,int npc,APIResult ev=null){
		
		if(!Instance.IsLogined())
		{
			UserLogin();
		}

		APIBattleStart api = new APIBattleStart();
		api.Init(cn,no,party,assist,npc);
		api.Result=ev;
		Instance.Add(api);
	}
	
	// バトル完了を通知する
	static public void BattleFinish(int cn,int no,int party,int assist,int npc,FavParamList fav = null,DropInfo drop = null,UseInfo use = null,System.Collections.Generic.List<int> achievement = null,APIResult ev=null, int clearTime = 0, int wave = 0){
		
		if(!Instance.IsLogined())
		{
			UserLogin();
		}

		APIBattleFinish api = new APIBattleFinish();
		api.Init(cn,no,party,assist,npc,fav,drop,use,achievement,clearTime,wave);
		api.Result=ev;
		Instance.Add(api);
	}

	static public void BattleFinishMission(int cn, int no, int enemyCount, List<BattleMissionEnemyInfo> enemyList, int dropCount, int herbCount, int panaceaCount, int flickCount, int skillCount, List<BattleMissionChainInfo> chainList, int weakAttackCount, int shieldDefenceCount, int shieldBreakCount, int jumpAttackCount, List<BattleMissionConditionInfo> conditionList,APIResult ev=null)
	{
		
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		
		APIBattleFinishMission api = new APIBattleFinishMission();
		api.Init(cn, no, enemyCount, enemyList, dropCount, herbCount, panaceaCount, flickCount, skillCount, chainList, weakAttackCount, shieldDefenceCount, shieldBreakCount, conditionList, jumpAttackCount);
		api.Result = ev;
		Instance.Add(api);
	}

	static public void BattleContinue(int cn,int no,int party, int item, APIResult ev=null, int clearTime = 0, int wave = 0, int use_benediction = 0){
		
		if(!Instance.IsLogined())
		{
			UserLogin();
		}

		APIBattleContinue api = new APIBattleContinue();
		api.Init(cn,no,party, item, null, clearTime, wave, use_benediction);
		api.Result=ev;
		Instance.Add(api);
	}
	
	static public void BattleGiveup(int cn,int no,int party, APIResult ev=null, int clearTime = 0, int wave = 0){
		
		if(!Instance.IsLogined())
		{
			UserLogin();
		}

		APIBattleGiveup api = new APIBattleGiveup();
		api.Init(cn,no,party, null,null, clearTime, wave);
		api.Result=ev;
		Instance.Add(api);
	}

	// キャラの装備を設定
	static public void Equip(int partyID, int charaID,CharaEquipInfo equip,APIResult ev=null){

		if(!Instance.IsLogined())
		{
			UserLogin();
		}

		// Reads the stored party and character from GameStateManager.Party, so that state must
		// already hold this party and character.
		PartyInfo party = GameStateManager.Party.Find(partyID);
		PartyCharaInfo info = party.GetChara (charaID);

		APICharaPartyFormationSwitch api = new APICharaPartyFormationSwitch();
		// Keeps the character's slot number, party position and behavior from the stored data and
		// replaces only the equipment.
		api.Equip(partyID,info.no,charaID,party.GetCharaPosi(charaID),info.behavior,equip);
		api.Result = ev;
		Instance.Add(api);
	}

	// 記憶拡張
	static public void EquipCapacityExtend(int charaID, int itemID, APIResult ev=null)
	{
		if(!Instance.IsLogined())
		{
			UserLogin();
		}

		APICharaEquipCapacityExtend api = new APICharaEquipCapacityExtend();
		api.Init(charaID, itemID);
		api.Result = ev;
		Instance.Add(api);
	}

	// 装備に対するカスタム
	static public void EquipProtect(long id,bool protect,APIResult ev=null)
	{
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		
		APIInventoryCustodyEquip api = new APIInventoryCustodyEquip();
		api.Init(id,protect);
		api.Result = ev;
		Instance.Add(api);
	}

	// 装備に対するカスタム
	static public void SaveMyset(int charaID, CharaEquipTemplate template, APIResult ev=null)
	{
		if (!Instance.IsLogined()) {
			UserLogin();
		}

		APICharaEquip api = new APICharaEquip ();
		api.Set (charaID,template);
		api.Result = ev;

		Instance.Add (api);
	}

	// キャラクターのAI更新
	static public void SetAI(int charaID, int aiType, APIResult ev=null)
	{
		if(!Instance.IsLogined())
		{
			UserLogin();
		}

		APICharaBehavior api = new APICharaBehavior();
		api.Init(charaID, aiType);
		api.Result = ev;
		Instance.Add(api);
	}

	// キャラ編成の設定をオートにするか
	static public void SwitchEnableAI(int partyID, int charaID, bool enable,APIResult ev=null){
		// Turns the bool into 1 or 0 and forwards it to the int overload, which sends it in the
		// behavior position.
		SwitchEnableAI (partyID, charaID, enable ? 1 : 0,ev);
	}

	// キャラ編成の設定をオートにするか
	static public void SwitchEnableAI(int partyID, int charaID, int enable,APIResult ev=null)
	{
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		PartyInfo party = GameStateManager.Party.Find(partyID);
		PartyCharaInfo info = party.GetChara (charaID);
		
		APICharaPartyFormationSwitch api = new APICharaPartyFormationSwitch();
		// The mirror of Equip: the stored equipment is kept, and the enable value takes the place
		// of the behavior.
		api.Equip(partyID,info.no,charaID,party.GetCharaPosi(charaID),enable,info.equip);
		api.Result = ev;
		Instance.Add(api);
	}
	
	// キャラ編成変更
	static public void ModifyEnableAI(PartyInfoList info, APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		
		// A single request object collects one Equip entry per character of every party, so the
		// whole formation goes out in one call.
		APICharaPartyFormationSwitch api = new APICharaPartyFormationSwitch();
		for(int i = 0; i < info.list.Count; i++)
		{
			for(int j = 0; j < info.list[i].chara.Count; j++)
			{
				PartyInfo party = info.list[i];
				api.Equip(party.no, party.chara[j].no, party.chara[j].cn,
				          party.GetCharaPosi(party.chara[j].cn), party.chara[j].behavior, party.chara[j].equip);
			}
		}
		api.Result = ev;
		Instance.Add(api);
	}
	
	// メインパーティ変更
	static public void SetMainParty(int partyID, APIResult ev=null)
	{
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APICharaPartyFormationSwitch_MainpParty api = new APICharaPartyFormationSwitch_MainpParty();
		api.Init(partyID);
		api.Result = ev;
		Instance.Add(api);
	}
	
	// 装備トレードモード登録
	static public void UpdateEquipSet(int charaID, CharaEquipTemplate tmp, APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APICharaEquip api = new APICharaEquip();
		api.Set(charaID, tmp);
		api.Result = ev;
		Instance.Add(api);
	}

	// 装備トレードモード登録
	static public void UpdateEquipSet(int charaID, CharaEquipTemplate[] tmp, APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APICharaEquip api = new APICharaEquip();
		api.Set(charaID, tmp);
		api.Result = ev;
		Instance.Add(api);
	}
	
	// キャラ一覧の取得
	static public void CharaList(APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APICharaList api = new APICharaList();
		api.Result = ev;
		Instance.Add(api);
	}
	
	// パーティ一覧の取得
	static public void PartyList(APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APICharaPartyList api = new APICharaPartyList();
		api.Result = ev;
		Instance.Add(api);
	}

	// プレゼント一覧の取得
	static public void GetPresentList(int ofs, int limit, APIResult ev=null)
	{
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIPresentList api = new APIPresentList();
		api.Init(ofs, limit);
		api.Result = ev;
		Instance.Add(api);
	}
	
	// プレゼントを開封
	static public void PresentOpen(long id, APIResult ev=null)
	{
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIPresentOpen api = new APIPresentOpen();
		api.Init(id);
		api.Result = ev;
		Instance.Add(api);
	}
	
	static public void PresentOpenMulti(int limit, EPresentType[] filter=null, APIResult ev=null)
	{
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIPresentOpenMulti api = new APIPresentOpenMulti();
		api.Init(limit, filter);
		api.Result = ev;
		Instance.Add(api);
	}
	
	// 友達一覧
	static public void FriendList(APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		var api = new APIFriendList();
		api.Result = ev;
		Instance.Add(api);
	}
	
	// 友達検索
	static public void FriendSearch(string code,APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}

		APIFriendSearch api = new APIFriendSearch();
		api.Result = ev;
		api.Init(code);
		Instance.Add(api);
	}

	// 友達申請に対するレスポンス OK
	static public void FriendHandshake(int target,APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIFriendHandshake api = new APIFriendHandshake();
		api.Result = ev;
		api.Init(target);
		Instance.Add(api);
	}
	
	// 友達申請に対するレスポンス OK
	static public void FriendHandshake(int[] target,APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIFriendHandshake api = new APIFriendHandshake();
		api.Result = ev;
		api.Init(target);
		Instance.Add(api);
	}

	// 友達申請
	static public void FriendRequest(int target,APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIFriendRequest api = new APIFriendRequest();
		api.Result = ev;
		api.Init(target);
		Instance.Add(api);
	}
	
	// 友達申請
	static public void FriendRequest(int[] target,APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIFriendRequest api = new APIFriendRequest();
		api.Result = ev;
		api.Init(target);
		Instance.Add(api);
	}

	// 友達申請に対するレスポンス 拒否
	static public void FriendReject(int target,APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIFriendRefuse api = new APIFriendRefuse();
		api.Result = ev;
		api.Init(target);
		Instance.Add(api);
	}
	
	// 友達申請に対するレスポンス 拒否
	static public void FriendReject(int[] target,APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIFriendRefuse api = new APIFriendRefuse();
		api.Result = ev;
		api.Init(target);
		Instance.Add(api);
	}
	
	// 友達ブロック
	static public void FriendBlock(int[] target,APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIFriendBlock api = new APIFriendBlock();
		api.Result = ev;
		api.Init(target);
		Instance.Add(api);
	}

	// インベントリ一覧
	static public void InventoryListAll(APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIInventoryListAll api = new APIInventoryListAll();
		api.Result = ev;
		Instance.Add(api);
	}
	
	// インベントリ一覧 アイテム
	static public void InventoryListItem(APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIInventoryListItem api = new APIInventoryListItem();
		api.Result = ev;
		Instance.Add(api);
	}
	
	// インベントリ一覧 装備
	static public void InventoryListEquip(APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIInventoryListEquip api = new APIInventoryListEquip();
		api.Result = ev;
		Instance.Add(api);
	}

	// 装備売却
	static public void InventorySellEquip(InventoryEquipInfo[] list,APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIInventoryVendEquip api = new APIInventoryVendEquip();
		api.Init(list);
		api.Result = ev;
		Instance.Add(api);
	}
	
	// 装備売却
	static public void InventorySellEquip(InventoryEquipInfo info,APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIInventoryVendEquip api = new APIInventoryVendEquip();
		api.Init(new InventoryEquipInfo[]{info});
		api.Result = ev;
		Instance.Add(api);
	}

	// アイテム売却
	static public void InventorySellItem(InventoryItemInfo[] list,APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIInventoryVendItem api = new APIInventoryVendItem();
		api.Init(list);
		api.Result = ev;
		Instance.Add(api);
	}
	
	// アイテム売却
	static public void InventorySellItem(InventoryItemInfo info,APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIInventoryVendItem api = new APIInventoryVendItem();
		api.Init(new InventoryItemInfo[]{info});
		api.Result = ev;
		Instance.Add(api);
	}
	
	// 素材売却
	static public void InventorySellMaterial(InventoryMaterialInfo[] list,APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIInventoryVendMaterial api = new APIInventoryVendMaterial();
		api.Init(list);
		api.Result = ev;
		Instance.Add(api);
	}
	
	// 素材売却
	static public void InventorySellMaterial(InventoryMaterialInfo info,APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIInventoryVendMaterial api = new APIInventoryVendMaterial();
		api.Init(new InventoryMaterialInfo[]{info});
		api.Result = ev;
		Instance.Add(api);
	}

	// 修正石売却
	static public void InventorySellModifier(InventoryModifier[] list,APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIInventoryVendModifier api = new APIInventoryVendModifier();
		api.Init(list);
		api.Result = ev;
		Instance.Add(api);
	}
	
	// 修正石売却
	static public void InventorySellModifier(InventoryModifier info,APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIInventoryVendModifier api = new APIInventoryVendModifier();
		api.Init(new InventoryModifier[]{info});
		api.Result = ev;
		Instance.Add(api);
	}

	// アイテムアクション
	static public void UseItemAction(string action, int cn, APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIUseItemAction api = new APIUseItemAction();
		api.Result = ev;
		api.Init(action, cn);
		Instance.Add(api);
	}
	
	// アイテム使った通知
	static public void InventoryUseItem(int cn,int count = 1, APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIInventoryUseItem api = new APIInventoryUseItem();
		api.Result = ev;
		api.Init(cn,count);
		Instance.Add(api);
	}
	
	// 装備昇魔通知
	static public void InventoryComposeEquipAbility(int cn,int stone, APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIInventoryComposeEquipAbility api = new APIInventoryComposeEquipAbility();
		api.Result = ev;
		api.Init(cn,stone);
		Instance.Add(api);
	}
	
	// 装備進化リクエスト
	static public void InventoryComposeEquipEvolutionCheck(long baseID, int result, int recipe, APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIInventoryComposeEquipEvolutionCheck api = new APIInventoryComposeEquipEvolutionCheck();
		api.Result = ev;
		api.Init(baseID, result, recipe);
		Instance.Add(api);
	}
	
	// 装備進化リクエスト
	static public void InventoryComposeEquipEvolution(long baseID, int result, int recipe, bool lv_reset, APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIInventoryComposeEquipEvolution api = new APIInventoryComposeEquipEvolution();
		api.Result = ev;
		api.Init(baseID, result, recipe, lv_reset);
		Instance.Add(api);
	}

	// 装備修正石による変更リクエスト
	static public void InventoryModifierEquip(long equip_id, int modifier_cn, APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIInventoryModifierEquip api = new APIInventoryModifierEquip();
		api.Result = ev;
		api.Init(equip_id, modifier_cn);
		Instance.Add(api);
	}
	
	// 鍛錬リクエスト
	static public void InventoryComposeEquipForge(long id, long[] comps, APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		APIInventoryComposeEquipForge api = new APIInventoryComposeEquipForge();
		api.Result = ev;
		api.Init(id, comps);
		Instance.Add(api);
	}

	// ショップ交換履歴取得
	static public void ShopHistory(APIResult ev=null){
		
		// Unlike most endpoints, the shop, URL, raid, assist, notice, tips, trade and ranking
		// calls do no explicit login check. They rely on the IsIgnoreSession check in Request.
		APIShopHistory api = new APIShopHistory();
		api.Result = ev;
		Instance.Add(api);
	}
	
	// ショップ交換
	static public void ShopBuyItem(int cn,int use,APIResult ev=null){
		
		APIShopBuy api = new APIShopBuy();
		api.Result = ev;
		api.Init(cn, use);
		Instance.Add(api);
	}
	
	// ガチャと交換でつかうURLリスト取得
	static public void GetURLList(APIResult ev=null){
		APIURLList api = new APIURLList();
		api.Result = ev;
		Instance.Add(api);
	}
	
	// イベントリストの取得の通知
	static public void EventList(APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		
		APIEventList api = new APIEventList();
		api.Result = ev;
		Instance.Add(api);
	}
	
	// ガチャステータス取得
	static public void GachaStatus(APIResult ev=null){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		
		APIGachaStatus api = new APIGachaStatus();
		api.Result = ev;
		Instance.Add(api);
	}
	
	// レイド一覧
	static public void RaidList(APIResult ev=null){
		APIRaidList api = new APIRaidList();
		api.Result = ev;
		Instance.Add(api);
	}
	
	// レイドスタート
	static public void RaidBattleStart(int id,int sp,int party,int assist,APIResult ev=null){
		APIRaidBattleStart api = new APIRaidBattleStart();
		api.Result = ev;
		api.Init(id,sp,party,assist);
		Instance.Add(api);
	}
	
	// レイド終了
	static public void RaidBattleFinish(int id, int damage, bool defeat, int party, int assist, FavParamList fav = null, UseInfo use = null, APIResult ev=null){
		APIRaidBattleFinish api = new APIRaidBattleFinish();
		api.Result = ev;
		// The bool defeat becomes 1 or 0 before it is passed to Init.
		api.Init(id, damage, defeat ? 1 : 0, party, assist, fav, use);
		Instance.Add(api);
	}
	
	
	// レイドの報酬をもらう
	static public void RaidReward(int id, APIResult ev=null){
		APIRaidRewardCheck api = new APIRaidRewardCheck();
		api.Result = ev;
		api.Init(id,null);
		Instance.Add(api);
	}

	/// <summary>
	/// ゲスト使用可能フレンドを問い合わせる
	/// </summary>
	static public void AssistList(APIResult ev=null)
	{
		APIAssistCandidate api = new APIAssistCandidate();
		api.Result=ev;
		Instance.Add(api);
	}

	/// <summary>
	/// 登録したサポートを一覧で問い合わせる
	/// </summary>
	static public void AssistCollect(APIResult ev=null)
	{
		APIAssistCollect api = new APIAssistCollect();
		api.Result=ev;
		Instance.Add(api);
	}

	/// <summary>
	/// サポートの残日数を問い合わせる
	/// </summary>
	static public void AssistStatus(APIResult ev=null)
	{
		APIAssistStatus api = new APIAssistStatus();
		api.Result=ev;
		Instance.Add(api);
	}

	/// <summary>
	/// お知らせを問い合わせる
	/// </summary>
	static public void NoticeList(APIResult ev=null)
	{
		APINoticeList api = new APINoticeList();
		api.Result=ev;
		Instance.Add(api);
	}

	/// <summary>
	/// 自分のサーバーのパスを問い合わせる
	/// </summary>
	static public void ServerPath(APIResult ev=null)
	{
		APIServerPath api = new APIServerPath();
		api.Result=ev;
		Instance.Add(api);
	}

	/// <summary>
	/// TIPSリスト
	/// </summary>
	static public void TipsList(APIResult ev=null)
	{
		APITipsList api = new APITipsList();
		api.Result=ev;
		Instance.Add(api);
	}


	/// <summary>
	/// 素材交換レート
	/// </summary>
	static public void TradeRate(APIResult ev=null)
	{
		APIInventoryTradeRate api = new APIInventoryTradeRate();
		api.Result=ev;
		Instance.Add(api);
	}

	/// <summary>
	/// 素材交換実行
	/// </summary>
	static public void TradeCommit(int useNum, APIResult ev=null)
	{
		APIInventoryTradeCommit api = new APIInventoryTradeCommit();
		api.Init(useNum);
		api.Result=ev;
		Instance.Add(api);
	}
	
	/// <summary>
	/// ランキングリスト
	/// </summary>
	static public void RankingList(int cn, APIResult ev=null)
	{
		APIRankingList api = new APIRankingList();
		// The two numeric arguments after cn are fixed here and cannot be set by callers.
		api.Init(cn, 100, 50);
		api.Result = ev;
		Instance.Add(api);
	}
	
	/// <summary>
	/// 申請
	/// </summary>
	static public void RankingReward(int cn, APIResult ev=null)
	{
		APIRankingReward api = new APIRankingReward();
		api.Init(cn);
		api.Result = ev;
		Instance.Add(api);
	}
	
	/// <summary>
	/// デバック用ポップアップ 
	/// </summary>
	static public void DebugPopup(){
		if(!Instance.IsLogined())
		{
			UserLogin();
		}
		// No Result is set, so Finish skips the callback for this request. Only the popups in its
		// response take effect.
		APIDebugPopup api = new APIDebugPopup();
		Instance.Add(api);
	}
	
	#endregion
}
