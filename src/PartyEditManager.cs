/*
 * Runs the party edit screen, which shows one page per party and keeps the edits in static members
 * so they survive a trip to the equip scene and back. On a fresh entry, Awake clones the saved
 * party list from GameStateManager into EditParty and reads each party's friend slot from
 * PlayerPrefs, defaulting to -1. On a return from equipment, it keeps the earlier edits instead.
 * Start places the party pages side by side around the selected party, and Update keeps the page
 * indicator in step with the centred page. ExitConfirm checks every page and then warns, asks to
 * save, or leaves; a save sends a formation request, and on success every page commits its edits
 * before the screen closes.
 */
using UnityEngine;

public class PartyEditManager : MonoBehaviour {

	public ScrollListArrow m_sArrow;
	public AnimationController m_sCharacterSelectAnim;

	#region エディットモード
	public enum EMode{
		eCHARA,		//!< キャラクターをセットするモード
		ePOSITION,	//!< 配置位置をいじる場合のモード
	}
	public EMode			m_eMode;
	#endregion

	public UIScrollView		m_sView;
	public UICenterOnChild	m_sCenter;
	public PageGrid			m_sPageGrid;
	public PartyEditEquipInfoList m_sEquipInfo;
	public UIToggle[]		m_sTabs;
	private PartyEditPartyInfo m_sCenterParty;
	private AnimationController m_sInOut;
	private PartyEditPartyInfo[] m_sPartyList;

	/// <summary>
	/// Set to false when returning from the equip scene; Start then reopens the equip list for
	/// EditPartyID and switches the tabs to it.
	/// </summary>
	private bool m_bDefaultSelectEdit = true;

	#region inter scene members
	private static int[] s_asFriendPosiList;
	public static int[] FriendPosiList{
		get{
			return s_asFriendPosiList;
		}
		set{
			s_asFriendPosiList = value;
		}
	}

	private static PartyInfoList s_sPartyList;
	public static PartyInfoList EditParty{
		get{
			return s_sPartyList;
		}
		set{
			s_sPartyList = value;
		}
	}

	private static int	s_iEditID;
	public static int EditPartyID{
		get{
			return s_iEditID;
		}
		set{
			s_iEditID = value;
		}
	}

	private static int s_iEditCharaID;
	public static int EditPartyCharaID{
		get{
			return s_iEditCharaID;
		}
		set{
			s_iEditCharaID = value;
		}
	}

	private static bool s_bGotoEquip;
	public static bool GotoEquip{
		get{
			return s_bGotoEquip;
		}
		set{
			s_bGotoEquip = value;
		}
	}

	#endregion

	#region Unity Interface
	void Awake(){
		if( !GotoEquip ){
			EditParty = GameStateManager.Party.Clone();
			EditPartyID = GameStateManager.MainParty;

			s_asFriendPosiList = new int[ GameStateManager.Party.list.Count ];
			for( int i = 0 ; i < s_asFriendPosiList.Length ; ++i ){
				// Keys are sFRIENDPOSI plus the 1-based party number, the same key
				// PartyEditPartyInfo.FRIEND_POS_KEY builds from m_iPartyID.
				s_asFriendPosiList[i] = PlayerPrefs.GetInt( GameDefine.sFRIENDPOSI + (i+1), -1 );
			}

			if(!GameStateManager.Tutorial.IsClear(ETutorial.eMAIN_MENU)){
				StartTutorial();
			}
		}
		else{
			m_bDefaultSelectEdit = false;
		}

		// Cleared on every Awake, so the next entry from anywhere other than GotoEquipScene
		// reloads from GameStateManager.
		GotoEquip = false;

		m_sInOut = gameObject.GetComponent<AnimationController>();
		m_sPartyList = gameObject.GetComponentsInChildren<PartyEditPartyInfo>();
	}

	void StartTutorial(){
		TutorialTipsWindowCommon win = TutorialTipsWindowCommon.Create();
		win.RegistPage("tutorial_023_00", 14);
		win.DispTutorial();
	}

	void Start () {
		UIGrid grid = m_sCenter.GetComponent<UIGrid>();

		int partyID = EditPartyID;

		// クエストに挑戦していた場合は、クエストに挑戦している編成のページへ
		if( QuestManager.IsProgress )
			partyID = QuestManager.PartyNo;

		float width = grid.cellWidth;
		for( int i = 0 ; i < m_sPartyList.Length ; ++i ){
			// The selected party sits at x = 0 and the others are offset by whole cells; for
			// example, with cellWidth 640 and partyID 2, party 3 goes to x = 640 and party 1 to x
			// = -640.
			Vector3 posi = new Vector3( (m_sPartyList[i].m_iPartyID - partyID) * width, 0.0f, 0.0f );
			m_sPartyList[i].transform.localPosition = posi;
		}

		// The grid is disabled so it does not reposition the children that were just placed by
		// hand.
		grid.enabled = false;

		m_sPageGrid.Init( m_sPartyList.Length );
		// PageGrid indices are 0-based, while party IDs start at 1.
		m_sPageGrid.Change( partyID - 1 );

		m_sArrow.Reset();

		if( !m_bDefaultSelectEdit ){
			for( int i = 0 ; i < m_sPartyList.Length ; ++i ){
				// Picks the page for EditPartyID as the centred party, which OnDispEquipList then
				// reads.
				if( m_sPartyList[i].m_iPartyID == EditPartyID ){
					m_sCenterParty = m_sPartyList[i];
				}

				// FriendPosiList is indexed by party ID minus 1.
				m_sPartyList[i].Init( EditParty.Find(m_sPartyList[i].m_iPartyID), FriendPosiList[ m_sPartyList[i].m_iPartyID - 1] );
			}

			OnDispEquipList();
			m_sTabs[0].value = false;
			m_sTabs[1].value = true;
		}
	}

	/// <summary>
	/// Redraws every page from its current PartyInfo, keeping each page's own friend slot, so
	/// main-party icons and buttons refresh after OnChangeMainParty.
	/// </summary>
	public void Reset(){
		PartyEditPartyInfo[] objs = gameObject.GetComponentsInChildren<PartyEditPartyInfo>();
		for( int i = 0 ; i < objs.Length; ++i ){
			objs[i].Init( objs[i].GetPartyInfo() );
		}
	}

	public void OnDispEquipList(){
		m_sEquipInfo.Init(m_sCenterParty, m_sCenterParty.GetPartyInfo());
	}

	void Update(){
		// centeredObject is null while nothing is centred; the indicator is only changed when the
		// centred page actually differs.
		if( null != m_sCenter.centeredObject ){
			PartyEditPartyInfo center = m_sCenter.centeredObject.GetComponent<PartyEditPartyInfo>();
			if( m_sCenterParty != center ){
				m_sCenterParty = center;
				m_sPageGrid.Change( center.m_iPartyID - 1 );
			}
		}
	}

	public void Blingin(){
		m_sInOut.PlayInAnimation();
	}
	
	public void Dismiss(){
		m_sInOut.PlayOutAnimation();
	}
	#endregion

	#region 装備シーンへの遷移
	public void GotoEquipScene(PartyEditPartyInfo party, PartyEditUnitInfo unit ){
		GotoEquipScene( party, unit.UnitID );
	}

	public void GotoEquipScene(PartyEditPartyInfo party, int unitID ){
		// A unitID of 0 or less is an empty slot, so the request is ignored.
		if( 0 < unitID ){
			GotoEquip = true;
			// Copies the unsaved edits into EditParty before leaving; Awake sees GotoEquip and
			// keeps them instead of reloading.
			UpdatePartyInfo();

			PartyCharaInfo chara = EditParty.GetChara( party.m_iPartyID, unitID );
			EditPartyCharaID = chara.cn;

			EditPartyID = party.m_iPartyID;

			GameStateManager.m_equipSlotNo = chara.no;
			GameStateManager.m_equipPartyNo = party.m_iPartyID;

			var menu = FindObjectOfType<HomeManager>();
			menu.OnPressEquip();
		}
	}
	#endregion


	#region 変更内容を保存するための関数
	public void UpdatePartyInfo(){
		for( int i = 0 ; i < m_sPartyList.Length ; ++i ){
			// Assumes that the child order in m_sPartyList matches the order of EditParty.list.
			EditParty.list[i] = m_sPartyList[i].GetPartyInfo();
		}
	}

	// 編成終了確認
	public void ExitConfirm(){
		// The checks below are shown in priority order: a missing main leader, then cost over,
		// then unsaved changes; exit happens only when none applies.
		bool is_change = false;
		for (int i = 0; i < m_sPartyList.Length; ++i) {
			if (m_sPartyList[i].IsChange) {
				is_change = true;
				break;
			}
		}

		bool is_cost_over = false;
		for( int i = 0 ; i < m_sPartyList.Length ; ++i ) {
			if( m_sPartyList[i].IsCostOver() ) {
				is_cost_over = true;
				break;
			}
		}

		// コストオーバーしているパーティがあった場合
		// インベントリー基準で装備チェック
		bool needChange = false;
		for (int i = 0; i < m_sPartyList.Length; ++i) {
			// Checks the saved parties, not the edited ones, to decide whether declining to save
			// may still close the screen.
			if (m_sPartyList [i].IsCostOverDefault ()) {
				needChange = true;
				break;
			}
		}

		// パーティが不正な場合
		bool is_enable_party = false;
		for (int i = 0; i < m_sPartyList.Length; ++i) {
			if (m_sPartyList [i].IsEnableParty () == false) {
				// Despite its name, this flag is true when some page reports an unusable party.
				is_enable_party = true;
				break;
			}
		}

		// リーダー未設定
		if (is_enable_party) {
			PopupManager.Create ("メインパーティのリーダーを設定してください。", null, ESEMenuKind.eWINDOW_OPEN);
		// コストオーバー
		} else if (is_cost_over) {
			PopupManager.Create ("コストオーバーしているパーティがあります。", null, ESEMenuKind.eWINDOW_OPEN);
		// 変更あり
		} else if (is_change) {
			PopupManager.CreateYesNo ("パーティ情報が変更されています。\r\n保存しますか？", (act) => {
				if (act == EAction.ePROGRESS) {
					SaveAllPartyInfo ();
				} else {
					// If a saved party is itself over cost, declining keeps the user here so it
					// gets fixed.
					if (!needChange) {
						// コストオーバーの解消を促すので、保存しない場合はパーティ編成を終了しない
						Exit ();
					}
				}
			});
		// 画面終了
		} else {
			Exit ();
		}
	}

	// パーティ情報を全て保存する
	// 代表以外もループさせて送信するため、変更のあるパーティのみ送信する
	void SaveAllPartyInfo(){
		APICharaPartyFormation api = new APICharaPartyFormation ();

		for( int i = 0 ; i < m_sPartyList.Length ; ++i ){
			// Only the pages that report a change are passed to the request.
			if( m_sPartyList[i].IsChange )
				api.Init( EditParty.main_no, m_sPartyList[i].GetFormationInfo() );
		}
		api.Result = SaveSuccessed;
		NetworkManager.Regist(api);
	}

	void SaveSuccessed(EAction act){
		if( act == EAction.ePROGRESS ){
			for ( int i = 0 ; i < m_sPartyList.Length ; ++i ){
				// Each page persists its friend slot and redraws.
				m_sPartyList[i].DecideFinish(act);
			}

			if( QuestManager.IsProgress ){
				// With a quest in progress, the quest switches to the party whose page is centred.
				QuestManager.PartyNo = m_sCenterParty.m_iPartyID;
			}

			Exit();
		}
	}

	// 編成画面終了
	void Exit(){
		var menu = FindObjectOfType<HomeManager_PartyEdit>();
		menu.OnPressBack();
	}
	#endregion
}
