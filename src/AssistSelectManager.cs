/*
 * Builds a horizontally scrolling list of assist candidates for the current quest section and
 * shows a 3D model of whichever entry the list is centered on. Start opens the panel through
 * Blingin and then calls Init. Init destroys the old items and lets SetAssistList pick the
 * candidate source from the battle's assist pattern and store it in QuestManager.AssistList. It
 * then sorts that list and creates one prefab per entry. Update polls the centered entry each
 * frame and rebuilds the model only when it changes; UpdateList fetches the list again over the
 * network and reruns Init.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Master;

public class AssistSelectManager : MonoBehaviour {
	public AnimationController m_sAnimCtrl;
	public GameObject m_goListItemPrefab;
	public PartySelectManager m_sPartySelectManager;
	public UILabel m_sFriendBonus;
	public UILabel m_sGuestBonus;
	public UILabel m_sTopInfomation;
	public UISprite m_sFriendBonusIcon;
	public UISprite m_sGuestBonusIcon;
	public UICenterOnChild m_sListCenter;

	public GameObject m_goLoadingIcon;

	public MenuCharaModel m_sModel;
	public GameObject m_goModelRoot;

	/// <summary>
	/// Items created by Init, in the same order as the sorted QuestManager.AssistList; Init
	/// destroys and clears them before it rebuilds.
	/// </summary>
	List<AssistSelectItem>	m_vListItem = new List<AssistSelectItem>();

	/// <summary>
	/// Entry last seen at the list center; Update compares against it so that InitModel runs only
	/// when the centered entry changes.
	/// </summary>
	AssistSelectItem m_sSelectAssist = null;

	void Start () {
		Blingin();
		Init();
	}
	
	/// <summary>
	/// Returns an empty list when the battle, its assist or its guest array is missing or empty.
	/// Guests whose NPC lookup returns null are skipped, so the result can be shorter than the
	/// guest array.
	/// </summary>
	List<AssistCandidateUserInfo> GetNPC(BattleInfo battle) {
		List<AssistCandidateUserInfo> info_list = new List<AssistCandidateUserInfo>();

		if(battle == null || battle.assist == null || battle.assist.guest == null || battle.assist.guest.Length <= 0) {
			return info_list;
		}

		foreach(BattleAssist.AssistGuest guest in battle.assist.guest) {
			BattleNPC npc = MasterData.Quest.FindNPC(guest.cn);
			if(npc == null) { continue; }

			AssistCandidateUserInfo info = new AssistCandidateUserInfo();
			info.bind_status = npc.bind_status;
			info.type = 3;
			info.correlation = 0;
			info.container = new ContainerInfo();
			info.user = new AssistUser();
			info.user.id = npc.cn;
			info.user.last_access = GameStateManager.Server.time;
			info.user.name = npc.name;
			info.user.rank = 1;
			info.chara = new MainUnit();
			info.chara.behavioral = npc.behavioral;
			info.chara.cn = npc.chara_cn;
			info.chara.level = npc.level;
			if(npc.equip != null) {
				info.chara.equip = npc.equip;
			} else {
				// An empty equipment set stands in for missing equipment, because InitModel reads
				// every equipment slot without checking for null.
				info.chara.equip = EquipInfoList.CreateEmpty();
			}
			
			info_list.Add(info);
		}

		return info_list;
	}

	/// <summary>
	/// 助っ人のリスト情報を作る
	/// A.固定NPC
	/// B.追加NPC
	/// </summary>
	void SetAssistList() {
		QuestList quest = MasterData.Quest.Find(QuestManager.ID);
		ScenarioInfo scenario = quest.FindScenario(QuestManager.Section);
		BattleInfo battle = MasterData.Quest.FindBattle(scenario.battle);
		// With no assist data the pattern stays eNORMAL, which the switch does not handle, so the
		// server candidate list is used unchanged.
		EBattleAssistPattern pattern = EBattleAssistPattern.eNORMAL;
		if(battle.assist != null) {
			pattern = (EBattleAssistPattern)battle.assist.pattern;
		}
		List<AssistCandidateUserInfo> npc_list = GetNPC(battle);

		// The server candidates are the default. eNPC_ONLY replaces them with the NPCs and sets
		// the notice, and eNPC_ADD appends the NPCs after them. Both cases keep the server list
		// when no NPC resolved.
		QuestManager.AssistList = GameStateManager.Assist.candidate;
		m_sTopInfomation.text = string.Empty;

		// 助っ人選出パターンごとにリストを作る
		switch(pattern) {
		case EBattleAssistPattern.eNPC_ONLY:
			if(npc_list.Count > 0) {
				// 固定NPC
				QuestManager.AssistList = npc_list;
				m_sTopInfomation.text = "※このクエストは助っ人固定となります";
			}
			break;

		case EBattleAssistPattern.eNPC_ADD:
			// 追加NPC
			if(npc_list.Count > 0) {
				List<AssistCandidateUserInfo> all_list = new List<AssistCandidateUserInfo>();
				all_list.AddRange(GameStateManager.Assist.candidate);
				all_list.AddRange(npc_list);
				QuestManager.AssistList = all_list;
			}
			break;	
		}
	}

	public void Init() {
		for(int i = 0; i < m_vListItem.Count ; ++i) {
			// Old items are detached before Destroy, which only takes effect at the end of the
			// frame, so the grid's Reposition below does not lay them out again.
			m_vListItem[i].transform.parent = null;
			Destroy(m_vListItem[i].gameObject);
		}
		m_vListItem.Clear();

		UIGrid	grid 	= this.gameObject.GetComponentInChildren<UIGrid>();
		UIScrollView scrolView = this.gameObject.GetComponentInChildren<UIScrollView>();

		SetAssistList();

		// The shared list is sorted in place, so index i matches both m_vListItem and
		// QuestManager.AssistList.
		QuestManager.AssistList.Sort(AssistCandidateUserInfo.Compare);
		for(int i = 0, max = QuestManager.AssistList.Count ; i < max ; ++i) {
			GameObject go = Instantiate(m_goListItemPrefab) as GameObject;
			go.transform.parent = grid.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			go.SetActive(true);
			// Names are zero-padded to five digits, so 7 becomes "00007" and names compare in
			// index order.
			go.name	= i.ToString("D5");
			AssistSelectItem listItem =	go.GetComponent<AssistSelectItem>();
			listItem.Init(QuestManager.AssistList[i]);
			m_vListItem.Add(listItem);
		}

		grid.Reposition();
		scrolView.ResetPosition();

		// Items are placed by hand at (i+1) times cellWidth. With a cellWidth of 200, the first
		// item sits at x=200 and the third at x=600. The grid is then disabled so it cannot lay
		// them out again.
		float offset 	= grid.cellWidth;

		for(int i = 0 ; i < m_vListItem.Count ; ++i)
		{
			Vector3 pos = new Vector3((i + 1) * offset, 0.0f, 0.0f);
			m_vListItem[i].transform.localPosition = pos;
		}
		grid.enabled = false;

		// 報酬を設定
		foreach(AssistReward reward in GameStateManager.Assist.reward) {
			if(reward.type != 1) {
				m_sFriendBonus.text = "+" + reward.count.ToString();
				m_sFriendBonusIcon.spriteName = GameStateManager.GetItemIconSpriteName(reward.cn);
			} else {
				m_sGuestBonus.text = "+" + reward.count.ToString();
				m_sGuestBonusIcon.spriteName = GameStateManager.GetItemIconSpriteName(reward.cn);
			}
		}

		// centerOnChildを呼び名して位置を再計算
		m_sListCenter.Recenter();
	}

	public void Blingin() {
		this.gameObject.SetActive(true);
		m_sAnimCtrl.PlayInAnimation();
	}
	
	public void Dismiss() {
		m_sAnimCtrl.PlayOutAnimation();
	}

	/// <summary>
	/// 助っ人を選択
	/// </summary>
	/// <param name="info"></param>
	public void Select(AssistCandidateUserInfo info) {
		m_sPartySelectManager.OnSelectAssistUser(info);
		Dismiss();
	}

	public void OnClose() {
		this.gameObject.SetActive(false);
	}

	public void UpdateList() {
		NetworkManager.AssistList(delegate(EAction act){
			// Init runs only when the callback reports ePROGRESS.
			if(EAction.ePROGRESS == act) {
				Init();
			}
		});
	}

	void Update() {

		// センターの方にあるリストアイテムを取得
		if(null !=  m_sListCenter.centeredObject) {


			GameObject 	goIcon 		= m_sListCenter.centeredObject;
			AssistSelectItem	listItem 	= goIcon.GetComponent<AssistSelectItem>();

			if(m_sSelectAssist != listItem) {
				m_sSelectAssist = listItem;
				InitModel();
			}
		}

		// The model is hidden while any DetailFriend exists in the scene, and the scene is
		// searched for one every frame.
		DetailFriend df = GameObject.FindObjectOfType<DetailFriend>();
		m_goModelRoot.SetActive(null == df);

		m_goLoadingIcon.SetActive(!m_sModel.m_charaModel.IsLoad);
	}

	void InitModel() {

		if(null == m_sSelectAssist) {
			return;
		}

		// The weapon type comes from the main weapon's master record; if that lookup fails, the
		// character's default weapon type is used.
		EEquipmentType weaponType = EEquipmentType.eSWORD;
		EquipInfo mainWeapon = MasterData.Equip.Find(m_sSelectAssist.m_sInfo.chara.equip.wpn_m.cn);
		if(mainWeapon != null) {
			weaponType = GameUtil.EquipTypeToEquipmentType((EEquipType)mainWeapon.type);
		} else {
			weaponType = GameStateManager.GetDefaultWeaponEquipType(m_sSelectAssist.m_sInfo.chara.cn);
		}

		// Model ids go in a fixed slot order: main weapon, sub weapon, head, body and two
		// accessories.
		int[] equipList = new int[6];
		equipList[0] = GameStateManager.GetEquipModelId(m_sSelectAssist.m_sInfo.chara.equip.wpn_m);
		equipList[1] = GameStateManager.GetEquipModelId(m_sSelectAssist.m_sInfo.chara.equip.wpn_s);
		equipList[2] = GameStateManager.GetEquipModelId(m_sSelectAssist.m_sInfo.chara.equip.head);
		equipList[3] = GameStateManager.GetEquipModelId(m_sSelectAssist.m_sInfo.chara.equip.body);
		equipList[4] = GameStateManager.GetEquipModelId(m_sSelectAssist.m_sInfo.chara.equip.acce1);
		equipList[5] = GameStateManager.GetEquipModelId(m_sSelectAssist.m_sInfo.chara.equip.acce2);
		m_sModel.SetCharaID(m_sSelectAssist.m_sInfo.chara.cn);
		m_sModel.SetWeapon(weaponType);
		m_sModel.CreateCharaModel(equipList);
		m_sModel.SetLayer(LayerMask.NameToLayer("Chara"));
	}
}
