/*
 * Manages one party page on the edit screen: the PartyInfo being edited, its grid of unit slots,
 * and which slot shows the friend. Init redraws the slots, the leader ability, the remaining-count
 * text and the buttons, and sets the change flag by comparing against the saved party, the
 * main-party status and the stored friend slot. In eCHARA_SET mode, tapping a slot opens unit
 * selection; ChangePosition enters eMOVE_POSI, and the next tap swaps two slots before ResetMode
 * returns. The cost checks compare equipment cost with the character's capacity plus any unexpired
 * extension. Friend-slot changes are mirrored into PartyEditManager.FriendPosiList and
 * PlayerPrefs.
 */
using UnityEngine;

public class PartyEditPartyInfo : MonoBehaviour {

	#region 外部
	public int					m_iPartyID;
	public PartyEditLeaderChange	m_sChangeLeaderWindow;			//!< リーダー変更画面を呼び出すための変数
	public GameObject			m_goMovePosiBoard;				//!< 表示位置を変更する場合のポップアップ
	public UILabel				m_sPartyDetail;					//!< 編成の説明テキスト
	public UILabel				m_sLeaderAbillity;				//!< リーダーアビリティテキスト
	public UILabel				m_sLeaderAbillityDetail;		//!< リーダーアビリティ詳細テキスト
	public UIButton				m_sResetButton;					//!< パーティリセットボタン
	public UIButton				m_sLeaderChangeButton;			//!< リーダー変更ボタン
	public UIButton				m_sMainPartyButton;				//!< メインパーティ設定ボタン
	public GameObject			[]m_agoMainpartyIcon;			//!< メインパーティ表示アイコン( ON /OFF )
	#endregion

	#region 内部
	#region ヒエラルキー
	public PartyEditUnitInfo[]	m_asGrid;
	#endregion


	#region モード
	public enum EMode{
		eCHARA_SET,			//!< キャラクターをセットする時のモード
		eMOVE_POSI,			//!< キャラクターの表示位置を変更する時のモード
	}
	EMode				m_eMode		= EMode.eCHARA_SET;			//!< 現在の編成のモード
	#endregion

	PartyEditUnitInfo	m_sSelectObj;							//!< 選択しているオブジェクト
	PartyInfo			m_sPartyInfo;
	#endregion

	bool				m_bChange;								//!< 変更があるかないか
	public bool IsChange{
		get{ return m_bChange; }
	}
	bool				m_bMain;								//!< メインパーティかどうか

	int					m_iFriendPosi	= -1;					//!< フレンドの位置

	public bool IsExtendPeriod(string expireString){
		// An extension counts only when the expire string is non-null and
		// CheckCloseDate(expireString, true) returns false.
		return (expireString != null && GameStateManager.CheckCloseDate(expireString, true) == false);
	}

	// 便利系関数
	public bool IsEnableParty(){
		// A party is usable when slot number 1 (the leader) holds a character; without a leader,
		// only a non-main party passes.
		foreach (var chara in m_sPartyInfo.chara) {
			if (chara.no == 1 && chara.cn > 0) {
				return true;
			}
		}
		return m_bMain ? false : true;
	}

	// デフォルト（inventory）装備でコストオーバーしてないかチェック
	public bool IsCostOverDefault(){
		// Reads the saved party from GameStateManager rather than the edited one.
		PartyInfo party = GameStateManager.Party.Find (m_iPartyID);
		foreach (var chara in party.chara) {
			// For example, cost 12 against equip_capa 10 with an unexpired extend of 3 gives
			// capacity 13, which is not over; if the extension has expired, capacity stays 10 and
			// the party is over.
			int cost = GameStateManager.GetCost (chara.equip);
			UserCharacterInfo ifo = UserCharacterInfo.Find (chara.cn);
			// Characters without user data are skipped rather than counted as over.
			if (ifo == null) {
				continue;
			}
			
			int capa = ifo.equip_capa;
			
			int extend = IsExtendPeriod (ifo.m_userData.extend_expire) ? ifo.m_userData.extend : 0;
			capa += extend;
			
			if (cost > capa) {
				return true;
			}
		}
		return false;
	}

	public bool IsCostOver(){
		// Runs the same rule over the edited party.
		foreach (var chara in m_sPartyInfo.chara) {
			int cost = GameStateManager.GetCost (chara.equip);
			UserCharacterInfo ifo = UserCharacterInfo.Find (chara.cn);
			if (ifo == null) {
				continue;
			}

			int capa = ifo.equip_capa;

			int extend = IsExtendPeriod( ifo.m_userData.extend_expire ) ? ifo.m_userData.extend : 0;
			capa += extend;
			
			if (cost > capa) {
				return true;
			}
		}
		return false;
	}

	// PartyCharaInfo を引数に取る場合
	public bool IsCostOver( PartyCharaInfo info ){
		// Applies the same cost-versus-capacity rule to a single character.
		int cost = GameStateManager.GetCost( info.equip );
		UserCharacterInfo ifo = UserCharacterInfo.Find( info.cn );
		int capa = ifo.equip_capa;

		int extend = IsExtendPeriod( ifo.m_userData.extend_expire ) ? ifo.m_userData.extend : 0;
		capa += extend;

		if( cost > capa ){
			return true;
		}
		return false;
	}
	#region 便利系関数
	/// <summary>
	/// The key is sFRIENDPOSI plus this party's ID, matching the key PartyEditManager.Awake reads.
	/// </summary>
	string FRIEND_POS_KEY{ get{ return GameDefine.sFRIENDPOSI + m_iPartyID; } }
	#endregion
	#region 外部イベント
	// パーティ編成を確定する関数{{{
	void Decide(){
		int count = 0;
		// Only slots whose cn is above 0 count as filled; an empty party is rejected with a popup
		// before any request is sent.
		for( int i = 0 ; i < m_sPartyInfo.chara.Count ; ++i ){
			if( 0 < m_sPartyInfo.chara[i].cn ){
				count++;
			}
		}

		if( 0 >= count ){
			PopupManager.Create("キャラが一人も配置されていません。", null, ESEMenuKind.eWINDOW_OPEN );
			return;
		}

		// フォーメーション送信{{{
		APICharaPartyFormation api = new APICharaPartyFormation();
		// Sends this party's formation together with the saved main-party number.
		api.Init( GameStateManager.Party.main_no, GetFormationInfo() );
		api.Result = DecideFinish;
		NetworkManager.Regist( api );
		// }}}
	}
	/** @brief パーティ編成を確定する関数の通信後コールバック{{{
	  *  @param act	アクションの値
	  */
	public void DecideFinish( EAction act ){
		if( act == EAction.ePROGRESS ){
			// フレンドとして表示するものを更新
			PlayerPrefs.SetInt( FRIEND_POS_KEY, m_iFriendPosi );
			PlayerPrefs.Save();
			PartyEditManager.FriendPosiList[m_iPartyID - 1] = m_iFriendPosi;

			Init(m_sPartyInfo);
		}
	}
	// }}}
	/** @brief パーティ情報のリセット{{{
	  */
	public void Reset(){
		// When there is no party yet, builds an empty one numbered by this page, with leader_no 1.
		if( null == m_sPartyInfo ){
			m_sPartyInfo = new PartyInfo();
			m_sPartyInfo.leader_no = 1;
			m_sPartyInfo.no = m_iPartyID;
			m_sPartyInfo.chara = new System.Collections.Generic.List<PartyCharaInfo>();
		}

		// The main party keeps its leader (number 1) because it must not lose it; any other party
		// is emptied completely.
		if( m_bMain ){
			PartyCharaInfo chara = m_sPartyInfo.GetCharaFromNo( 1 );
			m_sPartyInfo.Clear();
			m_sPartyInfo.chara.Add( chara );
		}
		else{
			m_sPartyInfo.Clear();
		}

		Init(m_sPartyInfo);
	}
	// }}}
	/** @brief 所属キャラクターの入れ替え位置の変更用の呼び出し関数{{{
	  *  @param select	選択しているユニット
	  */
	public void ChangePosition( PartyEditUnitInfo select ){
		// A first call enters move mode: slots switch to swap display, the reset and leader
		// buttons are disabled, and every UIScrollView is disabled so the pages cannot scroll
		// mid-swap.
		switch( m_eMode ){
		case EMode.eCHARA_SET:	// キャラセット時の処理
			// モードをパーティの表示位置を入れ替えるモードに変更
			m_eMode = EMode.eMOVE_POSI;

			for( int i = 0 ; i < m_asGrid.Length ; ++i ){
				m_asGrid[i].SetChangePosition();
			}

			select.Select();
			m_sSelectObj = select;

			m_sPartyDetail.text = "キャラの位置を変更できます";

			m_goMovePosiBoard.SetActive( true );
			m_sResetButton.isEnabled = false;
			m_sLeaderChangeButton.isEnabled = false;
			UIScrollView[] scroll_views = GameObject.FindObjectsOfType<UIScrollView>();
			foreach (UIScrollView v in scroll_views) {
				v.enabled = false;
			}

			break;
		// ポジション変更時の処理
		case EMode.eMOVE_POSI:
			// When the friend is being moved, the slots swap and the friend takes the target
			// index; for example, moving the friend from 4 to 7 leaves the friend at 7.
			if( m_sSelectObj.IsFriend ){
				int tmp = select.Index;
				m_sPartyInfo.ChangePositionFromPosi( m_iFriendPosi, select.Index );
				m_iFriendPosi = tmp;
			}
			else{
				// When a member is dropped onto the friend's slot, the friend moves to the
				// member's old index; for example, a member at 2 dropped on the friend at 5 sends
				// the friend to 2.
				if( select.Index == m_iFriendPosi ){
					m_iFriendPosi = m_sSelectObj.Index;
				}
				m_sPartyInfo.ChangePosition( m_sSelectObj.UnitID, select.Index );
			}

			// Mirrored into the static list so the position survives a scene change before saving.
			PartyEditManager.FriendPosiList[m_iPartyID -1] = m_iFriendPosi;

			ResetMode();
			break;
		}
	}
	// }}}
	/** @brief 状態異常等の説明画面を表示する用の関数{{{
	  */
	public void OnDispRefrain(){
		PartyEditSelectUnit win = FindObjectOfType<PartyEditSelectUnit>();
		win.Init(this);
	}
	// }}}
	/** @brief ユニットの選択確定時に呼ばれる関数{{{
	  *  @param select	選択されたキャラクター
	  */
	public void OnSelectUnit( PartyEditUnitInfo select ){
		// In move mode this performs the same swap as ChangePosition; otherwise it opens the unit
		// selection window for the tapped slot.
		switch( m_eMode ){
		case EMode.eCHARA_SET:	// キャラ選択モードの場合
			PartyEditSelectUnit win = FindObjectOfType<PartyEditSelectUnit>();
			win.Init(select, this);
			break;
		case EMode.eMOVE_POSI:	// 表示位置変更モードの場合
			if( m_sSelectObj.IsFriend ){
				int tmp = select.Index;
				m_sPartyInfo.ChangePositionFromPosi( m_iFriendPosi, select.Index );
				m_iFriendPosi = tmp;
			}
			else{
				if( select.Index == m_iFriendPosi ){
					m_iFriendPosi = m_sSelectObj.Index;
				}
				m_sPartyInfo.ChangePosition( m_sSelectObj.UnitID, select.Index );
			}

			PartyEditManager.FriendPosiList[m_iPartyID -1] = m_iFriendPosi;

			ResetMode();
			break;
		}
	}
	#endregion

	#region 内部関数
	// キャラチェンジ時の画面の作り直し{{{
	void InitCharaChange(){
		Init( m_sPartyInfo );

		for( int i = 0 ; i < m_asGrid.Length ; ++i ){
			m_asGrid[i].SetChangeChara();
		}

		m_sSelectObj = null;
		m_eMode = EMode.eCHARA_SET;
	}
	// }}}
	// モードをリセットする関数{{{
	void ResetMode(){
		// Undoes everything ChangePosition disabled, including the scroll views, and then redraws.
		m_sSelectObj = null;
		m_eMode = EMode.eCHARA_SET;

		m_goMovePosiBoard.SetActive( false );
		m_sResetButton.isEnabled = true;
		m_sLeaderChangeButton.isEnabled = true;
		UIScrollView[] scroll_views = GameObject.FindObjectsOfType<UIScrollView>();
		foreach (UIScrollView v in scroll_views) {
			v.enabled = true;
		}

		Init(m_sPartyInfo);
	}
	// }}}
	#region GUI Event Handler
	// ボタンのイベント処理 {{{
	/** @brief リーダー変更ボタン押下時の処理{{{
	  */
	public void OnChangeLeader(){
		m_sChangeLeaderWindow.Init( this );
	}
	//}}}
	/** @brief 装備画面に移動するための処理の呼び出し用関数{{{
	  *  @param unit	現在選択しているユニットのオブジェクト
	  */
	public void OnEquip( PartyEditUnitInfo unit ){
		PartyEditManager manager = FindObjectOfType<PartyEditManager>();
		manager.GotoEquipScene( this, unit );
	}
	public void OnEquip( int UnitID ){
		PartyEditManager manager = FindObjectOfType<PartyEditManager>();
		manager.GotoEquipScene( this, UnitID );
	}
	//}}}
	#endregion
	#endregion
	#region 各種アクセサ
	public FormationInfo GetFormationInfo(){
		FormationInfo info = new FormationInfo();
		info.party_no = m_sPartyInfo.no;
		info.leader_no = m_sPartyInfo.leader_no;
		info.chara = new System.Collections.Generic.List<FormationInfo.CharaInfo>();
		for (int i = 0; i < m_sPartyInfo.chara.Count; i++) {
			info.chara.Add (new FormationInfo.CharaInfo(
				m_sPartyInfo.chara [i].no,
				m_sPartyInfo.chara [i].cn,
				m_sPartyInfo.chara [i].behavior,
				m_sPartyInfo.chara [i].position,
				m_sPartyInfo.chara [i].equip));
		}
		return info;
	}
	#endregion

	void Start(){
		// Gives each slot its index and a back reference before Init fills them.
		for( int i = 0 ; i < m_asGrid.Length ; ++i ){
			m_asGrid[i].Index = i;
			m_asGrid[i].Party = this;
		}

		// Loads from the static edit copy; the friend list is indexed by party ID minus 1.
		Init( PartyEditManager.EditParty.Find(m_iPartyID), PartyEditManager.FriendPosiList[m_iPartyID - 1] );
	}


	// 情報の初期化
	public void Init( PartyInfo info ){
		// Keeps the current friend slot.
		Init( info, m_iFriendPosi );
	}

	public void Init( PartyInfo info, int friendPosi ){
		m_sPartyInfo = info;

		for (int i=0; i<m_agoMainpartyIcon.Length; i++){
			m_agoMainpartyIcon[i].SetActive(false);
		}

		// Main status comes from EditParty.main_no, so changing it and calling the manager's Reset
		// updates every page.
		m_bMain = m_iPartyID == PartyEditManager.EditParty.main_no;

		// Icon 0 marks the main party; icon 1 marks the others.
		int index = m_bMain ? 0 : 1;
		m_agoMainpartyIcon[index].SetActive(true);

		for( int i = 0 ; i < m_asGrid.Length ; ++i ){
			m_asGrid[i].Empty();
		}
		
		m_sLeaderAbillity.text = "未修得";
		m_sLeaderAbillityDetail.text =  string.Empty;
		int count = 0;
		if ( null != m_sPartyInfo) {
			for( int i = 0 ; i < m_sPartyInfo.chara.Count ; ++i ){
				if( 0 >= m_sPartyInfo.chara[i].cn ){continue;}

				count++;

				int position = m_sPartyInfo.chara[i].position;
				// A character's position indexes m_asGrid directly.
				m_asGrid[ position ].Init( m_sPartyInfo.chara[i].cn, m_sPartyInfo.chara[i].equip, m_sPartyInfo.chara[i].no );

				// Number 1 is the leader; the ability text stays "未修得" if any of the three lookups
				// finds nothing.
				if( 1 == m_sPartyInfo.chara[i].no ){
					CharaInfo chara = GameStateManager.CharaList.Find( m_sPartyInfo.chara[i].cn );
					if( null != chara ){
						Master.CharaInfo master = MasterData.Chara.Find( chara.cn );
						if( null != master ){
							Master.AbilityInfo ability = MasterData.Ability.FindLeaderAbility( master.ability );
							if( null != ability ){
								GameStateManager.SetAbillityText( m_sLeaderAbillity,ability.name, ability.type );
								m_sLeaderAbillityDetail.text = ability.detail;
							}
						}
					}
				}
			}
		}

		// A party holds 4 characters; for example, 3 filled slots show "あと1人".
		m_sPartyDetail.text = "あと" + (4 - count) + "人登録できます";

		for( int i = 0 ; i < m_asGrid.Length ; ++i ){
			m_asGrid[i].ResetMode();
		}
		// With 4 members, every slot without a unit is disabled.
		if( 4 <= count ){
			for( int i = 0 ; i < m_asGrid.Length ; ++i ){
				if( 0 >= m_asGrid[i].UnitID ){
					m_asGrid[i].Disable();
				}
			}
			m_sPartyDetail.text = "これ以上はキャラを登録できません";
		}

		// The friend slot must be resolved before InitFriend indexes the grid with it.
		SetFriendPosi( friendPosi );
		m_asGrid[ m_iFriendPosi ].InitFriend();

		// The change flag is recomputed only when a saved party exists; otherwise the previous
		// value is kept.
		PartyInfo defaultParty = GameStateManager.Party.Find( m_iPartyID );
		if( null != defaultParty ){
			bool isSame = defaultParty.Compare( m_sPartyInfo );
			if (m_bMain) {
				isSame = isSame && GameStateManager.Party.main_no == m_iPartyID;
			} else {
				isSame = isSame && GameStateManager.Party.main_no != m_iPartyID;
			}
			isSame = isSame && (m_iFriendPosi == PlayerPrefs.GetInt (FRIEND_POS_KEY));
			bool isChange = !isSame;
			m_sResetButton.isEnabled = false;
			int characount = 0;
			foreach(var c in m_sPartyInfo.chara){
				if( 0 < c.cn ){ characount++; }
			}
			if (m_bMain) {
				// The main party needs more than one member to reset, because Reset keeps its
				// leader.
				m_sResetButton.isEnabled = 1 < characount;
			} else {
				m_sResetButton.isEnabled = 0 < characount;
			}

			m_bChange = isChange;
		}

		// Changing the leader needs at least two entries in chara.
		m_sLeaderChangeButton.isEnabled = 1 < m_sPartyInfo.chara.Count;
	}


	// メインパーティに設定する
	public void OnChangeMainParty(){
		// Changes only the edited copy; the manager's Reset then redraws every page with its new
		// main status.
		PartyEditManager.EditParty.main_no = m_iPartyID;
		PartyEditManager manager = FindObjectOfType<PartyEditManager>();
		manager.Reset();
	}


	// 現在の情報を返す
	public PartyInfo GetPartyInfo(){
		return m_sPartyInfo;
	}

	public void SetFriendPosi( int friendPosi ){
		m_iFriendPosi = friendPosi;
		// A stored non-negative slot is kept as it is.
		if( 0 <= m_iFriendPosi ){
			return;
		}

		// Searches for a slot whose UnitID is below 0, column by column (index = row*3 + column).
		// Because break leaves only the inner loop, a later column overwrites the choice, so the
		// result is the topmost free slot of the rightmost column that has one.
		for( int j = 0 ; j < 3 ; ++j ){
			for( int i = 0 ; i < 3 ; ++i ){
				int index = i * 3 + j;
				if( 0 > m_asGrid[index].UnitID ){
					m_iFriendPosi = index;
					break;
				}
			}
		}

		// Written to PlayerPrefs without Save; DecideFinish calls Save after a successful commit.
		PlayerPrefs.SetInt( FRIEND_POS_KEY, m_iFriendPosi );
		PartyEditManager.FriendPosiList[m_iPartyID -1] = m_iFriendPosi;
	}
}
