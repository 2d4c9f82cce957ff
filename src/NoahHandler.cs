/*
 * Bridges the Noah SDK to the game: a persistent MonoBehaviour connects on Start and on resume,
 * suspends on pause and closes on destroy, and receives the SDK's result callbacks as JSON
 * strings. Each callback decodes a Hashtable, parses its integer result and maps it through
 * Noah.ConvertResultState. Only OnConnect and OnCommit act on the result. A successful connect
 * triggers the pending commit while m_bCommit is set, and failures of either are retried through
 * the static counter m_retry that both share.
 */
using System;
using System.Collections;
using UnityEngine;
using NoahUnity;

/// <summary>
/// Noahハンドラ.
/// </summary>
public class NoahHandler : MonoBehaviour, NoahUnity.NoahHandlerInterface {

	//デバッグ
	public static bool noahDebug = false;
	
	public static GameObject m_sendObj = null;
	/// <summary>
	/// True while the action still waits for a commit; set by Start and on resume, cleared when a
	/// commit succeeds or its retries run out, and read by OnConnect to decide whether to commit
	/// after connecting.
	/// </summary>
	public static bool m_bCommit = false;
	/// <summary>
	/// Retry count shared by connect and commit failures; it climbs from 0 to 3 and is reset to 0
	/// on success, on giving up, on Start and on resume.
	/// </summary>
	public static int m_retry = 0;
	
	//チョコ接続
	public static bool m_sendGUID = false;
	
	/// <summary>
	/// The app_name.
	/// </summary>
	public static string app_name = string.Empty;
	/// <summary>
	/// The consumer_key.
	/// </summary>
	public static string consumer_key = "YOUR_CONSUMER_KEY";
	/// <summary>
	/// The secret_key.
	/// </summary>
	public static string secret_key = "YOUR_SECRET_KEY";
	/// <summary>
	/// The action_id.
	/// </summary>
	public static string action_id = "YOUR_ACTION_ID";
	
	public static void SetSendObj(GameObject obj) {
		m_sendObj = obj;
	}
	
	/// <summary>
	/// DontDestroyOnLoad keeps the handler and its callbacks alive across scene loads; the object
	/// is renamed to a fixed name whatever it was called in the scene.
	/// </summary>
	public void Awake() {
		DontDestroyOnLoad(this.transform.gameObject);
		this.gameObject.name = "Noah";
	}
	
	/// <summary>
	/// Debug mode is set before connecting so it applies to the connection; m_bCommit is raised so
	/// the first successful OnConnect commits action_id.
	/// </summary>
	public void Start() {
		//noahに手動でデバグ
		Noah.Instance.SetDebugMode( noahDebug );
		//noahに接続
		Noah.Instance.Connect( consumer_key , secret_key , action_id );
		
		m_bCommit = true;
		m_retry = 0;
	}
	
	/// <summary>
	/// flag true means the app is being paused, so the banner is closed and the SDK suspended; on
	/// false the SDK resumes and reconnects, and the flag and counter are reset so the action is
	/// committed again after a successful connect.
	/// </summary>
	public void OnApplicationPause(bool flag) {
		if( flag ) {
			//ポーズ時に広告を消す
			Noah.Instance.CloseBanner();
			
			//noahをポーズ状態かつ、deleagateをクリア
			Noah.Instance.Suspend();
		}
		else {
			//復帰時はコネクト処理
			Noah.Instance.Resume();
			//noahに接続
			Noah.Instance.Connect( consumer_key , secret_key , action_id );
			//カウント初期化
			m_bCommit = true;
			m_retry = 0;
			//接続用IDを送信リクエスト
			m_sendGUID = true;
		}
	}
	
	/// <summary>
	/// Suspends before closing, the same suspend step used on pause.
	/// </summary>
	public void OnDestroy() {
		//noahをポーズ状態に
		Noah.Instance.Suspend();
		//noahを閉じる
		Noah.Instance.Close();
	}
	public void On15minutes() {}
	
	//Noahハンドラ
	public void OnCommit( string arg ) {
		// A string that does not decode to a JSON object gives null and the callback returns; a
		// missing result key makes ToString throw, and a non-numeric result makes Int32.Parse
		// throw FormatException.
		Hashtable json = NewJSON.JsonDecode( arg ) as Hashtable;
		if ( json == null )
			return;
		
		//JSON
		string result = json["result"].ToString();			// コミット結果
		// The retry commits the action_id echoed in the response, not the static action_id.
		string act_id = json["action_id"].ToString();
		
		//結果
		switch (Noah.ConvertResultState(Int32.Parse(result))) {
		case Noah.ResultState.Failed:		// アクセス失敗
		case Noah.ResultState.ErrorAtNoah : // Noahサーバーのトラブルで失敗
			
			// Retries at most three times: failures seen with m_retry at 0, 1 and 2 recommit and
			// raise it to 3; the next failure stops, clears m_bCommit and resets the counter.
			if ( m_retry < 3 ) {
				// 再接続
				Noah.Instance.Commit( act_id );
				m_retry++;
				Debug.Log( "Commit Noah Retry : " + m_retry );
			}
			else {
				// 送信中止
				m_bCommit = false;
				m_retry = 0;
				Debug.Log( "Commit Noah Retry END " );
			}
			break;
		case Noah.ResultState.Succeed:		// コミット成功
			// Clearing the flag keeps later successful connects from committing again.
			m_bCommit = false;
			m_retry = 0;
			break;
		// An action still in process changes neither the flag nor the counter.
		case Noah.ResultState.ActionInProcess:	// 処理中
			break;
		}
		
		Debug.Log ("OnCommit Noah : " + Noah.ConvertResultState(Int32.Parse(result)));
	}
    
	public void OnConnect( string arg ) {
		Hashtable json = NewJSON.JsonDecode( arg ) as Hashtable;
		if ( json == null )
			return;
		
		//JSON
		string result = json["result"].ToString();			// 接続結果
		
		// 結果
		switch (Noah.ConvertResultState(Int32.Parse(result))) {
        case Noah.ResultState.Failed:		// アクセス失敗
		case Noah.ResultState.ErrorAtNoah : // Noahサーバーのトラブルで失敗
			// Uses the same budget as OnCommit: up to three reconnect attempts counted in the
			// shared m_retry.
			if ( m_retry < 3 ) {
				Noah.Instance.Connect( consumer_key , secret_key );
				m_retry++;
				Debug.Log( "OnConnect Retry : " + m_retry );
			}
			else {
				// Giving up only resets the counter; m_bCommit stays set, so the commit still
				// happens after the next successful connect, such as the one made on resume.
				m_retry = 0;
			}
			break;
        case Noah.ResultState.Succeed:		// 接続成功
			//リトライチェック
			if ( m_bCommit == true ) {
				// Commits only while a commit is pending; the counter is reset afterwards so the
				// commit's own failures get a fresh three retries.
				Noah.Instance.Commit( action_id );
				//noahでつなげる
				if( GameStateManager.NOAHID > 0 && GameStateManager.UserID > 0 ) {
					// The user id is sent as the GUID only when both GameStateManager.NOAHID and
					// UserID are positive.
					Noah.Instance.SetGUID( GameStateManager.UserID.ToString() );
				}
				m_retry = 0;
			}
			break;
		}
		
		Debug.Log ("OnConnect Noah : " + Noah.ConvertResultState(Int32.Parse(result)));
	}
	
	/// <summary>
	/// Decodes and classifies the result, but no case changes any state; the same holds for the
	/// point, GUID, purchase, banner, review, reward, offer and shop callbacks that follow.
	/// </summary>
	public void OnDelete( string arg ) {
		Hashtable json = NewJSON.JsonDecode( arg ) as Hashtable;
		if ( json == null )
			return;
		
		//JSON
		string result = json["result"].ToString();			// 結果
		
		//結果
		switch (Noah.ConvertResultState(Int32.Parse(result))) {
		case Noah.ResultState.Failed:		// アクセス失敗
		case Noah.ResultState.ErrorAtNoah : // Noahサーバーのトラブルで失敗
			break;
		case Noah.ResultState.Succeed:		// 成功
			break;
		} 
	}
	
	public void OnGetPoint( string arg ) {
		Hashtable json = NewJSON.JsonDecode( arg ) as Hashtable;
		if ( json == null )
			return;
		
		//JSON
		string result = json["result"].ToString();			// 結果
		// The point key is read before the switch, so a response without it throws even though the
		// result branches take no action.
		string point = json["point"].ToString();
		
		//結果
		switch (Noah.ConvertResultState(Int32.Parse(result))) {
		case Noah.ResultState.Failed:		// アクセス失敗
		case Noah.ResultState.ErrorAtNoah : // Noahサーバーのトラブルで失敗
			break;
		case Noah.ResultState.Succeed:		// 成功
			break;
		}
	}
	
	public void OnGUID( string arg ) {
		Hashtable json = NewJSON.JsonDecode( arg ) as Hashtable;
		if ( json == null )
			return;
		
		//JSON
		string result = json["result"].ToString();			// 結果
		
		//結果
		switch (Noah.ConvertResultState(Int32.Parse(result))) {
		case Noah.ResultState.Failed:		// アクセス失敗
		case Noah.ResultState.ErrorAtNoah : // Noahサーバーのトラブルで失敗
			break;
		case Noah.ResultState.Succeed:		// 成功
			break;
		}
		
		Debug.Log("OnGUID Noah : " + Noah.ConvertResultState(Int32.Parse(result)));
	}
	
	public void OnPurchased( string arg ) {
		Hashtable json = NewJSON.JsonDecode( arg ) as Hashtable;
		if ( json == null )
			return;
		
		//JSON
		string result = json["result"].ToString();				// 結果
		string goods_count = json["goods_count"].ToString();
		
		//結果
		switch (Noah.ConvertResultState(Int32.Parse(result))) {
		case Noah.ResultState.Failed:		// アクセス失敗
		case Noah.ResultState.ErrorAtNoah : // Noahサーバーのトラブルで失敗
			break;
		case Noah.ResultState.Succeed:		// 成功
			break;
		}
	}
	
	public void OnUsedPoint( string arg ) {
		Hashtable json = NewJSON.JsonDecode( arg ) as Hashtable;
		if ( json == null )
			return;
		
		//JSON
		string result = json["result"].ToString();			// 結果
		string point = json["point"].ToString();
		
		//結果
		switch (Noah.ConvertResultState(Int32.Parse(result))) {
		case Noah.ResultState.Failed:		// アクセス失敗
		case Noah.ResultState.ErrorAtNoah : // Noahサーバーのトラブルで失敗
			break;
		case Noah.ResultState.Succeed:		// 成功
			break;
		case Noah.ResultState.ExcessiveCommit:	// 連続でコミット防止
			break;
		case Noah.ResultState.NoDelegate:		// delegateメソッドがない
			break;
		}
	}
	
	//Delegate方式で追加
	public void OnBannerView( string arg ) {
		Hashtable json = NewJSON.JsonDecode( arg ) as Hashtable;
		if ( json == null )
			return;
		
		//JSON
		string result = json["result"].ToString();			// 結果
		
		//結果
		switch (Noah.ConvertResultState(Int32.Parse(result))) {
		case Noah.ResultState.Failed:		// アクセス失敗
		case Noah.ResultState.ErrorAtNoah : // Noahサーバーのトラブルで失敗
			break;
		case Noah.ResultState.Succeed:		// 表示成功
			break;
		case Noah.ResultState.ActionCreateInvalid:	// 制限時間前と判定された
			break;
		case Noah.ResultState.NoAd:		// 表示出来る広告がない
			break;
		case Noah.ResultState.OfferSuccessAction:	//インセンティブあり
			break;
		}
		
		Debug.Log("OnBannerView Noah : " + Noah.ConvertResultState(Int32.Parse(result)));
	}
	
	public void OnReview( string arg ) {
		Hashtable json = NewJSON.JsonDecode( arg ) as Hashtable;
		if ( json == null )
			return;
		
		//JSON
		string result = json["result"].ToString();			// 結果
		
		//結果
		switch (Noah.ConvertResultState(Int32.Parse(result))) {
		case Noah.ResultState.Failed:		// アクセス失敗
		case Noah.ResultState.ErrorAtNoah : // Noahサーバーのトラブルで失敗
			break;
		case Noah.ResultState.Succeed:		// 表示成功
			break;
		case Noah.ResultState.ActionCreateInvalid:	// 制限時間前と判定された
			break;
		case Noah.ResultState.NoAd:		// 表示出来る広告がない
			break;
		}
	}
	public void OnRewardView( string arg ) {
		Hashtable json = NewJSON.JsonDecode( arg ) as Hashtable;
		if ( json == null )
			return;
		
		//JSON
		string result = json["result"].ToString();			// 結果
		
		//結果
		switch (Noah.ConvertResultState(Int32.Parse(result))) {
		case Noah.ResultState.Failed:		// アクセス失敗
		case Noah.ResultState.ErrorAtNoah : // Noahサーバーのトラブルで失敗
			break;
		case Noah.ResultState.Succeed:		// 表示成功
			break;
		}
	}
	public void OnOffer( string arg ) {
		Hashtable json = NewJSON.JsonDecode( arg ) as Hashtable;
		if ( json == null )
			return;
		
		//JSON
		string result = json["result"].ToString();			// 結果
		// Results other than Succeed and NoAd pass through the switch untouched, since it has no
		// default.
		switch (Noah.ConvertResultState(Int32.Parse(result))) {
		case Noah.ResultState.Succeed:		// 成功
			break;
		case Noah.ResultState.NoAd:		// 表示出来る広告がない
			break;
		}
	}
	public void OnShop( string arg ) {
		Hashtable json = NewJSON.JsonDecode( arg ) as Hashtable;
		if ( json == null )
			return;
		
		//JSON
		string result = json["result"].ToString();			// 結果
		
		switch (Noah.ConvertResultState(Int32.Parse(result))) {
		case Noah.ResultState.Succeed:		// 成功
			break;
		case Noah.ResultState.NoAd:		// 表示出来る広告がない
			break;
		}
	}
	
	public void NoahBannerWallViewControllerDidFnish( string arg ) {
		//noIADを押して閉じるボタンをタッチして閉じるイベントが発生した場合に通知されます
	}
	
	public void NoahOfferViewControllerDidDisappear( string arg ) {
		//notifyShopが閉じたタイミング
	}

} // NoahHandler
