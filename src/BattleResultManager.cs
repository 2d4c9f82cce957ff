using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// バトルリザルト (scene BATTLE_RESULT, loaded additively over the battle): shows the result screens
/// in turn once the battle calls BllingIn, passes the screen touches to the current one and moves on
/// when it is done. After the last one the helper's friend request screen follows, when the helper
/// is not a friend yet; then IsEnd tells the battle to finish.
/// </summary>
public class BattleResultManager : MonoBehaviour
{
	public BattleResultBase[] m_resultList = new BattleResultBase[0];		// 表示順 (ランク, 経験値, アイテム, ...)
	public BattleResultFriend m_friend;			// フレンド申請
	public GameObject m_touchScreen;			// 画面タッチの受付

	private int m_index = -1;
	private bool m_bTouchEnable;
	private List<UserCharacterInfo> m_partyChara;
	private List<UserCharacterInfo> m_lvUpChara;
	private List<BattleResultItemBox.BoxInfo> m_dropItem;

	public bool IsEnd { get; private set; }

	void Awake()
	{
		foreach (BattleResultBase result in m_resultList) {
			if (result) {
				result.gameObject.SetActive(false);
			}
		}
		if (m_friend) {
			m_friend.gameObject.SetActive(false);
		}
	}

	// リザルト開始
	public void BllingIn()
	{
		IsEnd = false;
		m_index = -1;
		OnNext();
	}

	// 次の画面へ (screens with nothing to show are passed over)
	public void OnNext()
	{
		if (0 <= m_index && m_index < m_resultList.Length && m_resultList[m_index]) {
			m_resultList[m_index].gameObject.SetActive(false);
		}
		m_index++;
		while (m_index < m_resultList.Length && (!m_resultList[m_index] || m_resultList[m_index].IsSkip())) {
			m_index++;
		}
		if (m_index < m_resultList.Length) {
			m_resultList[m_index].gameObject.SetActive(true);
			return;
		}

		AssistCandidateUserInfo assist = GetAssistUser();
		if (m_friend && assist != null && assist.correlation == (int)GameDefine.EFriendCorrelation.nonfriend) {
			DisableTouchScreen();
			m_friend.gameObject.SetActive(true);
			return;
		}
		OnEnd();
	}

	// リザルト終了
	public void OnEnd()
	{
		DisableTouchScreen();
		IsEnd = true;
	}

	/// <summary>
	/// 画面タッチ: the current screen takes it; a screen that no longer runs is left.
	/// </summary>
	public void OnTouch()
	{
		if (!m_bTouchEnable || m_index < 0 || m_index >= m_resultList.Length) {
			return;
		}
		BattleResultBase result = m_resultList[m_index];
		if (result.Next()) {
			result.OnTouch();
		} else {
			OnNext();
		}
	}

	public void EnableTouchScreen()
	{
		m_bTouchEnable = true;
		if (m_touchScreen) {
			m_touchScreen.SetActive(true);
		}
	}

	public void DisableTouchScreen()
	{
		m_bTouchEnable = false;
		if (m_touchScreen) {
			m_touchScreen.SetActive(false);
		}
	}

	public Master.BattleInfo GetBattleInfo()
	{
		return QuestManager.Battle;
	}

	public BattleResultParam.BattleBonusResult[] GetBattleBonusResult()
	{
		BattleMain battleMain = FindObjectOfType<BattleMain>();
		if (battleMain == null || battleMain.m_resultParam == null) {
			return new BattleResultParam.BattleBonusResult[0];
		}
		return battleMain.m_resultParam.GetBattleBonusList();
	}

	// 助っ人 (null without one)
	public AssistCandidateUserInfo GetAssistUser()
	{
		if (QuestManager.AssistID <= 0) {
			return null;
		}
		return QuestManager.AssistList.Find(x => x.user.id == QuestManager.AssistID);
	}

	/// <summary>
	/// パーティのキャラ (after the battle), in party order.
	/// </summary>
	public List<UserCharacterInfo> GetPartyChara()
	{
		if (m_partyChara != null) {
			return m_partyChara;
		}
		m_partyChara = new List<UserCharacterInfo>();
		if (GameStateManager.Party == null || GameStateManager.CharaList == null) {
			return m_partyChara;
		}
		PartyInfo party = GameStateManager.Party.Find(QuestManager.PartyNo);
		if (party == null) {
			return m_partyChara;
		}
		for (int i = 0; i < GameDefine.scMAX_BATTLE_JOIN_MEMBER; i++) {
			PartyCharaInfo member = party.GetCharaFromNo(i + 1);
			if (member == null || member.cn <= 0) {
				continue;
			}
			CharaInfo chara = GameStateManager.CharaList.Find(member.cn);
			if (chara != null) {
				m_partyChara.Add(new UserCharacterInfo(chara));
			}
		}
		return m_partyChara;
	}

	/// <summary>
	/// レベルアップしたキャラ: party members above their level before the battle.
	/// </summary>
	public List<UserCharacterInfo> GetLvUpCharaList()
	{
		if (m_lvUpChara != null) {
			return m_lvUpChara;
		}
		m_lvUpChara = new List<UserCharacterInfo>();
		foreach (UserCharacterInfo chara in GetPartyChara()) {
			CharaInfo pre = (QuestManager.LastPartyCharaInfo != null) ? QuestManager.LastPartyCharaInfo.Find(x => x.cn == chara.m_userData.cn) : null;
			if (pre != null && pre.level < chara.m_userData.level) {
				m_lvUpChara.Add(chara);
			}
		}
		return m_lvUpChara;
	}

	/// <summary>
	/// 宝箱の中身: one box for each thing the battle gave (equipment, materials, items other than the
	/// points and coins shown apart (cn 7 and 8), modifiers), with the grades of the boxes picked
	/// up during the battle in order (normal past them).
	/// </summary>
	public List<BattleResultItemBox.BoxInfo> GetDropItemList()
	{
		if (m_dropItem != null) {
			return m_dropItem;
		}
		m_dropItem = new List<BattleResultItemBox.BoxInfo>();
		if (GameStateManager.ResData == null || GameStateManager.ResData.get == null) {
			return m_dropItem;
		}
		ResponseGet get = GameStateManager.ResData.get;
		if (get.equip != null) {
			foreach (ResponseGet.GetEquipInfo equip in get.equip) {
				m_dropItem.Add(new BattleResultItemBox.BoxInfo(equip, GetBoxGrade(), equip.@new != 0));
			}
		}
		if (get.material != null) {
			foreach (ResponseGet.GetMaterialInfo material in get.material) {
				m_dropItem.Add(new BattleResultItemBox.BoxInfo(material, GetBoxGrade(), material.@new != 0));
			}
		}
		if (get.item != null) {
			foreach (ResponseGet.GetItemInfo item in get.item) {
				if (item.cn != (int)EItem.eALCHEMY_POINT && item.cn != (int)EItem.eGOLG) {
					m_dropItem.Add(new BattleResultItemBox.BoxInfo(item, GetBoxGrade()));
				}
			}
		}
		if (get.modifier != null) {
			foreach (ResponseGet.GetModifierInfo modifier in get.modifier) {
				m_dropItem.Add(new BattleResultItemBox.BoxInfo(modifier, GetBoxGrade(), modifier.@new != 0));
			}
		}
		return m_dropItem;
	}

	// grade of the next box
	private EDropGrade GetBoxGrade()
	{
		BattleMain battleMain = FindObjectOfType<BattleMain>();
		int index = m_dropItem.Count;
		if (battleMain != null && battleMain.m_resultParam != null && index < battleMain.DropItemNum && index < battleMain.m_resultParam.DropItem.Length) {
			return battleMain.m_resultParam.DropItem[index];
		}
		return EDropGrade.eNORMAL;
	}
}
