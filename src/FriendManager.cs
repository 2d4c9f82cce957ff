/*
 * Runs the friend screen. Start shows the player's own code, resets the map panel, and requests
 * the assist status and the friend list; their callbacks fill the map panel and build two card
 * lists, one for friends and one for received requests. Every approve, reject or reject-all goes
 * to the server with UpdateList as its callback, so each change rebuilds both lists from the fresh
 * response. Each frame, the card centered in an active scroll view decides which character model
 * is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendManager : MonoBehaviour {

	public GameObject m_goLoadingIcon;
	public MenuCharaModel m_sModel;
	public GameObject m_goModelRoot;
	public TutorialMessageWindow m_sTutorialMsg;


	public FriendSearch m_sFriendSearch;

	public UILabel m_sFriendLimit;
	public UILabel m_sRequestLimit;
	public UILabel m_sFriendCode;

	public ListInfo m_sFriendInfo = new ListInfo();
	public ListInfo m_sRequestInfo = new ListInfo();
	public GameObject m_goRequestNum;
	public GameObject m_goAllRejectButton;
	public FriendMapSetWindow m_sMap;


	/// <summary>
	/// Holds the last friend-list response. CreateList reads it, so it must be set before
	/// CreateList runs.
	/// </summary>
	private FriendInfo m_sFriendList;

	private FriendListItem m_sSelectObject = null;

	// Use this for initialization
	void Start ()
	{
		m_sFriendCode.text = GameStateManager.User.inv_code;

		m_sMap.InitMap();

		NetworkManager.AssistStatus (new APIResult (UpdateMap));
		NetworkManager.FriendList (new APIResult (UpdateList));

		m_sFriendInfo.sAnimation.PlayInAnimation ();
	}

	void UpdateMap(EAction result)
	{
		m_sMap.SetMap();
	}
	void UpdateList (EAction result)
	{
		// On the first visit the friend tutorial is recorded as cleared and its pages are shown.
		// This happens before the result is checked, so it appears even when the list request
		// fails. Blank pages from the two text entries are dropped.
		if (!GameStateManager.Tutorial.IsClear (ETutorial.eSUB_FRIEND)) {
			NetworkManager.TutorialClear (ETutorial.eSUB_FRIEND);
			List<string> texts = new List<string> ();
			string[] splitText = TextManager.GetSplit ( ETextType.tutorial , 26 );
			for (int i = 0; i < splitText.Length; ++i){
				if ( !string.IsNullOrEmpty (splitText [i])){
					texts.Add (splitText [i]);
				}
			}
			splitText = TextManager.GetSplit ( ETextType.tutorial , 27 );
			for (int i = 0; i < splitText.Length; ++i){
				if ( !string.IsNullOrEmpty (splitText [i])){
					texts.Add (splitText [i]);
				}
			}
			m_sTutorialMsg.Init ( texts.ToArray() );
		}
		// Only a successful response replaces the stored list and rebuilds the cards.
		if (result != EAction.ePROGRESS) { return; }
		m_sFriendList = GameStateManager.ResData.friend;
		CreateList ();
	}

	void CreateList ()
	{
		// Unity's overloaded equality makes a destroyed component equal null, so a response that
		// arrives after the screen is gone builds nothing.
		if (null == this) { return; }

		for (int i = 0; i < m_sFriendInfo.vList.Count; i++) {
			// Destroy only takes effect at the end of the frame, so each old card is detached
			// first; the grid layout and RejectAll's child search below then no longer see it.
			m_sFriendInfo.vList [i].transform.parent = null;
			GameObject.Destroy (m_sFriendInfo.vList [i].gameObject);
		}
		m_sFriendInfo.vList.Clear ();
		for (int i = 0; i < m_sRequestInfo.vList.Count; i++) {
			m_sRequestInfo.vList [i].transform.parent = null;
			GameObject.Destroy (m_sRequestInfo.vList [i].gameObject);
		}
		m_sRequestInfo.vList.Clear ();

		FriendInfo friendList = m_sFriendList; // 一時保存
		foreach (var item in friendList.list) {
			// eREQUEST and eBLOCK entries are skipped, eFRIEND entries go to the friend list and
			// eREECIVE entries go to the request list. Values that match no case are ignored.
			EFriendState state = (EFriendState)item.correlation;
			switch (state) {
			case EFriendState.eREQUEST:
				// リクエスト一覧に表示しない
				break;
			case EFriendState.eFRIEND:
				// フレンドリスト
				GameObject friendListObj = GameObject.Instantiate (m_sFriendInfo.goListItem) as GameObject;
				friendListObj.SetActive (true);
				FriendListItem friendScr = friendListObj.GetComponent<FriendListItem> ();
				friendScr.Init (item);

				friendListObj.transform.parent = m_sFriendInfo.sGrid.transform;
				friendListObj.transform.localScale = Vector3.one;
				m_sFriendInfo.vList.Add (friendScr);
				break;
			case EFriendState.eBLOCK:
				// 使わない
				break;
			case EFriendState.eREECIVE:
				// リクエスト中
				GameObject requestListObj = GameObject.Instantiate (m_sRequestInfo.goListItem) as GameObject;
				requestListObj.SetActive (true);
				FriendListItem requestScr = requestListObj.GetComponent<FriendListItem> ();
				requestScr.Init (item);

				requestListObj.transform.parent = m_sRequestInfo.sGrid.transform;
				requestListObj.transform.localScale = Vector3.one;
				m_sRequestInfo.vList.Add (requestScr);
				break;
			}
		}

		// リクエスト一覧
		if (friendList.recieve != null && friendList.recieve.list != null) {
			foreach (var item in friendList.recieve.list) {

				GameObject requestListObj = GameObject.Instantiate (m_sRequestInfo.goListItem) as GameObject;
				requestListObj.SetActive (true);
				FriendListItem requestScr = requestListObj.GetComponent<FriendListItem> ();
				requestScr.Init (item);

				requestListObj.transform.parent = m_sRequestInfo.sGrid.transform;
				requestListObj.transform.localScale = Vector3.one;
				m_sRequestInfo.vList.Add (requestScr);
			}
		}

		// The grid is enabled just long enough to lay out the cards; Reposition below then sets
		// their final positions and disables it again.
		m_sRequestInfo.sGrid.enabled = true;
		m_sRequestInfo.sGrid.Reposition ();
		m_sRequestInfo.sScroll.ResetPosition ();
		m_sRequestInfo.goEmptyText.SetActive (0 >= m_sRequestInfo.vList.Count);
		m_sRequestInfo.goSelectFrame.SetActive (0 < m_sRequestInfo.vList.Count);
		m_goAllRejectButton.SetActive (0 < m_sRequestInfo.vList.Count);

		m_sFriendInfo.sGrid.enabled = true;
		m_sFriendInfo.sGrid.Reposition ();
		m_sFriendInfo.sScroll.ResetPosition ();
		m_sFriendInfo.goEmptyText.SetActive( 0 >= m_sFriendInfo.vList.Count );
		m_sFriendInfo.goSelectFrame.SetActive( 0 < m_sFriendInfo.vList.Count );

		Reposition( m_sRequestInfo );
		Reposition( m_sFriendInfo );

		m_sFriendInfo.sListCenter.Recenter ();
		m_goRequestNum.SetActive ( 0 < m_sRequestInfo.vList.Count );
		UILabel label = m_goRequestNum.GetComponentInChildren<UILabel> ();
		if (label) {
			label.text = m_sRequestInfo.vList.Count.ToString ();
		}

		// Shown as count over the server limit, e.g. 12 friends with a limit of 30 gives 12/30.
		m_sFriendLimit.text = m_sFriendInfo.vList.Count + "/" + GameStateManager.ResData.friend.limit;
		m_sRequestLimit.text = m_sRequestInfo.vList.Count.ToString();
	}
	void Reposition( ListInfo info )
	{
		// Cards are laid out in one row that starts one cell in, e.g. with a cell width of 200
		// three cards sit at x 200, 400 and 600. The grid is then disabled so that its own layout
		// does not move them again.
		float cellWidth = info.sGrid.cellWidth;
		for (int i = 0; i < info.vList.Count; i++) {
			Vector3 newPosition = new Vector3 ((i + 1) * cellWidth, 0.0f, 0.0f);
			info.vList [i].transform.localPosition = newPosition;
		}
		info.sGrid.enabled = false;
	}
	public void Search ()
	{
		m_sFriendSearch.Search ();
	}
	public void Approval( int userID )
	{
		NetworkManager.FriendHandshake ( userID, new APIResult (UpdateList));
	}
	public void Reject( int userID )
	{
		NetworkManager.FriendReject (userID, new APIResult (UpdateList));
	}
	public void RejectAll()
	{
		// The IDs come from the cards under the request grid, so they match what CreateList last
		// built.
		FriendListItem[] scr = m_sRequestInfo.sGrid.GetComponentsInChildren<FriendListItem> ();
		int[] ids = new int[scr.Length];
		for (int i = 0; i < scr.Length; ++i){
			ids [i] = scr [i].UserID;
		}
		NetworkManager.FriendReject (ids, new APIResult (UpdateList));
	}

	public void OnClipboard()
	{
		ClipboardHelper.clipBoard = m_sFriendCode.text;
	}

	void Update()
	{
		// When both scroll views are active, the request list is handled last and settles the
		// model state for the frame.
		if (m_sFriendInfo.sScroll.isActiveAndEnabled) {
			UpdateChara (m_sFriendInfo);
		}
		if (m_sRequestInfo.sScroll.isActiveAndEnabled) {
			UpdateChara (m_sRequestInfo);
		}

	}
	void UpdateChara( ListInfo list )
	{
		// An empty list clears the selection and hides the model, its root and the loading icon.
		if (0 >= list.vList.Count) {
			m_sSelectObject = null;
			m_sModel.gameObject.SetActive (false);
			m_goModelRoot.SetActive (false);
			m_goLoadingIcon.SetActive (false);
			return;
		}

		if (null != list.sListCenter.centeredObject) {
			m_sModel.gameObject.SetActive (true);
			GameObject obj = list.sListCenter.centeredObject;
			FriendListItem info = obj.GetComponent<FriendListItem> ();
			// The model is rebuilt only when the centered card changes, not on every frame.
			if (m_sSelectObject != info) {
				m_sSelectObject = info;
				if (null != m_sSelectObject) {

					// The equip type of the main weapon sets the model's weapon. With no such
					// master entry, the character's default weapon type is used.
					EEquipmentType eType = EEquipmentType.eSWORD;
					Master.EquipInfo equipInfo = MasterData.Equip.Find( m_sSelectObject.Info.chara.equip.wpn_m.cn );
					if ( equipInfo != null ) {
						eType = GameUtil.EquipTypeToEquipmentType( (EEquipType)equipInfo.type );
					} else {
						eType = GameStateManager.GetDefaultWeaponEquipType( m_sSelectObject.Info.chara.cn );
					}
					// Model IDs go in slot order: main weapon, sub weapon, head, body, then the
					// two accessories.
					int[] equipModelIDs = new int[6];
					equipModelIDs[ 0 ] = GameStateManager.GetEquipModelId( m_sSelectObject.Info.chara.equip.wpn_m );
					equipModelIDs[ 1 ] = GameStateManager.GetEquipModelId( m_sSelectObject.Info.chara.equip.wpn_s );
					equipModelIDs[ 2 ] = GameStateManager.GetEquipModelId( m_sSelectObject.Info.chara.equip.head );
					equipModelIDs[ 3 ] = GameStateManager.GetEquipModelId( m_sSelectObject.Info.chara.equip.body );
					equipModelIDs[ 4 ] = GameStateManager.GetEquipModelId( m_sSelectObject.Info.chara.equip.acce1 );
					equipModelIDs[ 5 ] = GameStateManager.GetEquipModelId( m_sSelectObject.Info.chara.equip.acce2 );

					m_sModel.SetCharaID ( m_sSelectObject.Info.chara.cn );
					m_sModel.SetWeapon( eType );
					m_sModel.CreateCharaModel ( equipModelIDs );
					m_sModel.SetLayer (LayerMask.NameToLayer ("Chara"));
				}
			}
		}
		// The model root is hidden while a detail window is open, and the loading icon stays up
		// until the model reports that it has loaded.
		DetailFriend detail = GameObject.FindObjectOfType<DetailFriend> ();
		m_goModelRoot.SetActive (null == detail);
		m_goLoadingIcon.SetActive (!m_sModel.m_charaModel.IsLoad);
	}

	[Serializable]
	public class ListInfo
	{
		public GameObject goEmptyText;
		public GameObject goListItem;
		public GameObject goSelectFrame;
		public UIGrid sGrid;
		public AnimationController sAnimation;
		public UIScrollView sScroll;
		public ScrollReseter sReseter;
		public List<FriendListItem> vList = new List<FriendListItem>();
		public UICenterOnChild sListCenter;
		
	}

}
