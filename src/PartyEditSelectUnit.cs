/*
 * Builds a pick list of the player's characters and uses it to fill one party slot or to show the
 * roster. Start keeps only playable characters whose master type is none, main or sub, and makes
 * one list item for each. The two-argument Init opens the list for editing a slot: it puts the
 * slot's current character first and marks each party member as leader, removable or in use.
 * OnSelectUnit then writes the pick into the party, renumbers the members, refreshes the party
 * view and returns to the party list window. The one-argument Init opens the list for display
 * only, with party members moved to the end. OnSelectUnit reads m_sSelectParty and m_sSelectObj,
 * which in this class only the two-argument Init sets, so that Init must run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class PartyEditSelectUnit : MonoBehaviour
{
	/// <summary>
	/// 外部から供給される情報
	/// </summary>
	public PartyEditManager m_sPartyListWindow;
	public UIGrid m_sGrid;
	public GameObject m_goListItemPrefab;
	public UILabel m_sHave;
	public UISprite m_sTitle;

	/// <summary>
	/// 外部から供給されて、自身にやってくる情報
	/// </summary>
	private List<CharaInfo> m_vCharaList;		// キャラクター情報リスト
	/// <summary>
	/// Holds the row components made once in CreateCharaList, one for each entry of m_vCharaList
	/// and in the same order. Neither list changes length later, so index i stays valid in both.
	/// The Init methods reorder only m_vCharaList and then bind row i to character i again, so the
	/// row objects are reused and only their content changes.
	/// </summary>
	private List<PartyEditSelectUnitInfo> m_vInfoList;
	private PartyEditPartyInfo m_sSelectParty; 	// どのパーティを編集するか、という情報
	private PartyEditUnitInfo m_sSelectObj;		// 編集位置情報
	private AnimationController m_sAnim;
	private EType m_eDispType;

	public enum EType
	{
		eSELECT,
		eLIST,
	}

	void Start()
	{
		m_sAnim = this.gameObject.GetComponent<AnimationController>();

		// いくつ持ってる？の情報用に、外部からもらうのではなくここで独自に生成する。
		CreateCharaList();
		// Shows the number of characters that passed the filter in CreateCharaList, not the number
		// of all owned characters.
		m_sHave.text = m_vCharaList.Count.ToString();
	}

	/// <summary>
	/// 持っているキャラ全員とのインスタンスをリストにぶら下げておく
	/// </summary>
	private void CreateCharaList()
	{
		m_vCharaList = new List<CharaInfo>();
		for (int i = 0; i < GameStateManager.CharaList.list.Count; ++i)
		{
			// Characters with playable 0 or below are left out.
			if (GameStateManager.CharaList.list[i].playable <= 0)
				continue;

			Master.CharaInfo kIndex = MasterData.Chara.Find(GameStateManager.CharaList.list[i].cn);
			// Master types none, main and sub break out of the switch and reach Add. Every other
			// type hits the continue in default and is skipped.
			switch ((ECharaType)kIndex.type)
			{
				case ECharaType.eNONE:
				case ECharaType.eMAIN:
				case ECharaType.eSUB:
					{
						break;
					}
				default:
					continue;
			}

			// OK
			m_vCharaList.Add(GameStateManager.CharaList.list[i]);
		}

		// キャラ一覧を生成する
		m_vInfoList = new List<PartyEditSelectUnitInfo>();
		for (int i = 0; i < m_vCharaList.Count; ++i)
		{
			GameObject obj = Instantiate(m_goListItemPrefab) as GameObject;
			obj.transform.parent = m_sGrid.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.SetActive(true);
			// The object is named by character number padded to five digits, so 42 becomes
			// "00042".
			obj.name = m_vCharaList[i].cn.ToString("D5");
			PartyEditSelectUnitInfo info = (PartyEditSelectUnitInfo)obj.GetComponent<PartyEditSelectUnitInfo>();
			info.Init(m_vCharaList[i].cn);
			m_vInfoList.Add(info);
		}
	}

	/// <summary>
	/// 一覧の中から一つ選択されたときの処理
	/// </summary>
	/// <param name="select">選択されたキャラクタ情報のインスタンス</param>
	public void OnSelectUnit(PartyEditSelectUnitInfo select)
	{
		// Picking the character that already sits in the slot sets id to -1, which empties the
		// slot and puts nobody in.
		int id = select.m_iID;
		if (m_sSelectObj.UnitID == select.m_iID)
		{
			id = -1;
		}

		//
		// party の内容を調べています。
		//
		PartyInfo party = m_sSelectParty.GetPartyInfo();

		// A new member gets one more than the highest no among occupied entries. With occupied
		// numbers 1, 2 and 4, the new member gets 5.
		int no = 0;
		for (int i = 0; i < party.chara.Count; ++i)
		{
			if (party.chara[i].cn <= 0)
				continue;

			if (no < party.chara[i].no)
			{
				no = party.chara[i].no;
			}
		}
		no += 1;

		// 昔いた場所を空いたことにする
		if (0 < m_sSelectObj.UnitID)
		{
			// When the slot already held a character, the newcomer takes over that character's
			// number instead of the computed one.
			no = m_sSelectObj.No;
			party.RemoveChara(m_sSelectObj.UnitID);
		}

		// Only positive ids are placed, so with id -1 the slot simply stays empty after the
		// removal above.
		if (0 < id)
		{
			party.SetChara(no, m_sSelectObj.Index, id);

			// 仲間キャラなら、ボイスを再生
			if (1 < id)
			{
				// no 1は隊長
				if (no != 1)
				{
					// The voice plays only for ids above 1. Number 1 gets the leader voice and any
					// other number gets the join voice.
					Sound_Manager.VO.PlayMenuVoice(EVoiceMenuKind.ePARTY_JOIN, id);
				}
				else
				{
					Sound_Manager.VO.PlayMenuVoice(EVoiceMenuKind.ePARTY_LEADER, id);
				}
			}
		}

		// Sorting by no and then renumbering every entry from 1 closes any gaps. Numbers 1, 3 and
		// 5 become 1, 2 and 3, so a member placed with a high number ends up right after the
		// others.
		party.chara.Sort(PartyCharaInfo.CompareNo);

		for (int i = 0; i < party.chara.Count; ++i)
		{
			party.chara[i].no = i + 1;
		}

		// 数ある UI の中で、 party に関連する UI を modify(更新)する。
		// 見た目を modify() する。
		m_sSelectParty.Init(party);

		// ウィンドウを閉じる。
		m_sAnim.PlayOutAnimation();

		// ウィンドウを戻す
		m_sPartyListWindow.Blingin();
	}

	/// <summary>
	/// Closes the list and goes back to the party list without changing the party.
	/// </summary>
	public void OnClose()
	{
		// ウィンドウを閉じる。
		m_sAnim.PlayOutAnimation();

		// ウィンドウを戻す
		m_sPartyListWindow.Blingin();
	}

	/// <summary>
	/// Display-only opening. It does not set m_sSelectParty or m_sSelectObj, and each row's select
	/// button is turned off, so no pick can be made from here.
	/// </summary>
	public void Init(PartyEditPartyInfo party)
	{
		PartyInfo info = party.GetPartyInfo();

		// キャラ一覧を更新
		PartyEditSelectUnitInfo[] infoList = this.gameObject.GetComponentsInChildren<PartyEditSelectUnitInfo>();

		// 番兵みたいに、使われてるキャラたちを入れ込んだ ListView の末尾に移動させる。
		// 移動させるだけなので、キャラの入れ替わりは別に存在しない。
		m_vCharaList.Sort(CharaInfo.Compare);
		// Each character found in the party is taken out of the sorted list and appended at its
		// end.
		for (int i = 0; i < m_vCharaList.Count; ++i)
		{
			for (int j = 0; j < info.chara.Count; ++j)
			{
				if (info.chara[j].cn == m_vCharaList[i].cn)
				{
					var tmp = m_vCharaList[i];
					m_vCharaList.RemoveAt(i);
					m_vCharaList.Add(tmp);
					break;
				}
			}
		}

		// Binds the rows again to the new order. The components gathered in infoList are the same
		// objects, so they show the new content.
		for (int i = 0; i < m_vInfoList.Count; ++i)
		{
			m_vInfoList[i].Init(m_vCharaList[i].cn);
		}

		//
		// ここで、Inflate (生成/更新) している
		//
		for (int j = 0; j < infoList.Length; ++j)
		{
			// Each row is first reset to display-only. Rows whose id is in the party are then
			// raised to display-only-in-use.
			infoList[j].SetUseState(PartyEditSelectUnitInfo.ECharaState.eDISPONLY);
			infoList[j].gameObject.SetActive(true);

			// 生成された項目をループで回して、どれか一つでも使われているキャラだったら、その旨を示す。
			for (int i = 0; i < info.chara.Count; ++i)
			{
				if (info.chara[i].cn == infoList[j].m_iID)
				{
					infoList[j].SetUseState(PartyEditSelectUnitInfo.ECharaState.eDISPONLY_USE);
					break;
				}
			}
		}
		m_sGrid.Reposition();

		// 現在のパーティのウィンドウを下げる
		m_sPartyListWindow.Dismiss();

		//本体を有効化
		this.transform.localScale = Vector3.one;
		// Scale is reset to one and the object activated before the in animation plays.
		this.gameObject.SetActive(true);

		// 自身を出現させる
		m_sAnim.PlayInAnimation();

		// タイトル書き換え
		m_sTitle.spriteName = "title_txt_13_chara_select_02";
	}

	/// <summary>
	/// Opens the list for filling the slot sel in party, and remembers both for OnSelectUnit.
	/// </summary>
	public void Init(PartyEditUnitInfo sel, PartyEditPartyInfo party)
	{

		// リストをキャラ ID でソートする。昇順で、キャラクタ ID が若いものから並ぶ。
		m_vCharaList.Sort(CharaInfo.Compare);
		// Moves the slot's current character to the front. When the slot is empty its UnitID is
		// -1, nothing matches, and the list stays in id order.
		for (int i = 0; i < m_vCharaList.Count; ++i)
		{
			if (m_vCharaList[i].cn == sel.UnitID)
			{
				CharaInfo tmp = m_vCharaList[i];
				m_vCharaList.RemoveAt(i);
				m_vCharaList.Insert(0, tmp);  // 先頭に要素を加える。
				break;
			}
		}

		for (int i = 0; i < m_vInfoList.Count; ++i)
		{
			m_vInfoList[i].Init(m_vCharaList[i].cn);
		}

		PartyEditSelectUnitInfo[] infoList = this.gameObject.GetComponentsInChildren<PartyEditSelectUnitInfo>();
		for (int j = 0; j < infoList.Length; ++j)
		{
			// Each row starts as freely selectable. A row whose id sits in a grid slot becomes
			// leader when that slot's No is 1, removable when it is the slot being edited, and in
			// use otherwise.
			infoList[j].SetUseState(PartyEditSelectUnitInfo.ECharaState.eNORMAL);

			// 
			// パーティに入っているユニットに対して、リーダー・外す・使用中の状態を付す
			// 
			for (int i = 0; i < party.m_asGrid.Length; ++i)
			{
				if (infoList[j].m_iID == party.m_asGrid[i].UnitID)
				{
					if (party.m_asGrid[i].No == 1)
					{
						infoList[j].SetUseState(PartyEditSelectUnitInfo.ECharaState.eLEADER);
					}
					else if (infoList[j].m_iID == sel.UnitID)
					{
						infoList[j].SetUseState(PartyEditSelectUnitInfo.ECharaState.eREMOVE);
					}
					else
					{
						infoList[j].SetUseState(PartyEditSelectUnitInfo.ECharaState.eUSE);
					}
					break;
				}
			}
			infoList[j].gameObject.SetActive(true);
			m_sGrid.Reposition();
		}

		// 現在のパーティのウィンドウを下げる
		m_sPartyListWindow.Dismiss();

		//本体を有効化
		this.transform.localScale = Vector3.one;
		this.gameObject.SetActive(true);

		m_sAnim.PlayInAnimation();

		// These must be set before OnSelectUnit is called, which reads both.
		m_sSelectParty = party;
		m_sSelectObj = sel;

		// タイトル書き換え
		m_sTitle.spriteName = "title_txt_13_chara_select_01";
	}
}
