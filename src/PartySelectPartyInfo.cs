/*
 * Shows one saved party on the party-select screen. Awake puts each character into its slot and
 * shows the leader ability. Start works out whether the party may sortie, in this order: banned
 * characters, an empty party, then equipment cost against capacity. It then sets the reason text
 * and the decide button sprite. SetAssist puts an assist unit in an empty slot, and the slot
 * chosen is stored in PlayerPrefs under a key per party ID.
 */
using UnityEngine;
using Master;

public class PartySelectPartyInfo : MonoBehaviour
{
	#region メンバ変数
	public int m_iPartyID;					// 配置ID.
	public PartySelectUnitInfo[] m_asParty;	// パーティー
	public UILabel m_sLeaderAbillity;
	public UILabel m_sLeaderAbillityDetail;
	public UILabel m_sAssistAbillity;
	public UILabel m_sAssistAbillityDetail;
	public UIButton m_sDecideBtn;

	private PartySelectUnitInfo m_sAssist;			//!< アシスト.
	/// <summary>
	/// -1 means no slot has been chosen yet; SetAssist sets this field.
	/// </summary>
	private int m_iAssistPosi = -1;					//!< 表示位置.
	private bool m_bDisable = false;				//!< 使用不可.
	private string m_sDisableString = string.Empty;	//!< 使用不可理由.
	#endregion // メンバ変数

	#region プロパティ
	/// <summary>
	/// フレンドの表示位置の保存キー.
	/// </summary>
	string FRIEND_POS_KEY { get { return GameDefine.sFRIENDPOSI + m_iPartyID; } }
	//! 使用不可.
	public bool IsDisable { get { return m_bDisable; } }
	//! 使用不可理由の表示.
	public string DisableText { get { return m_sDisableString; } }
	//! フレンドの表示位置.
	public int AssistPosi { get { return m_iAssistPosi; } }
	#endregion // プロパティ

	#region メソッド
	/// <summary>
	/// 初期化処理.
	/// </summary>
	void Awake()
	{
		{
			for (int i = 0; i < m_asParty.Length; ++i)
			{
				// Every slot is cleared first, so slots with no character in the saved party stay
				// empty.
				m_asParty[i].Init(null);
			}
		}
		int userCost = 0;

		m_sLeaderAbillity.text = "未修得";
		m_sLeaderAbillityDetail.text = string.Empty;
		m_sAssistAbillity.text = "未修得";
		m_sAssistAbillityDetail.text = string.Empty;
		m_sDisableString = string.Empty;

		{
			PartyInfo info = GameStateManager.Party.Find(m_iPartyID);
			if (info == null || 0 >= info.chara.Count) { return; }
			// The clamp keeps the loop within the slot count; with 12 saved entries and 9 slots,
			// only the first 9 are read.
			int num = Mathf.Clamp(info.chara.Count, 0, m_asParty.Length);
			m_bDisable = false;
			for (int i = 0; i < num; ++i)
			{
				// データが入ってなければ無視する.
				if (0 >= info.chara[i].cn) { continue; }

				// 装備コストの算出.
				userCost += GameStateManager.GetCost(info.chara[i].equip);

				// 位置.
				int po = info.chara[i].position;
				// The slot is chosen by the character's stored position, not by its index in the
				// list.
				m_asParty[po].Init(info.chara[i]);

				// リーダーの場合.
				if (info.chara[i].no == 1)
				{
					// The entry whose no is 1 is the leader; its ability comes from master data
					// for the owned character's cn.
					CharaInfo charadata = GameStateManager.CharaList.Find(info.chara[i].cn);
					if (charadata != null)
					{
						Master.CharaInfo chara = MasterData.Chara.Find(charadata.cn);
						Master.AbilityInfo leader = MasterData.Ability.FindLeaderAbility(chara.ability);
						if (leader != null)
						{
							m_sLeaderAbillity.text = leader.name;
							m_sLeaderAbillityDetail.text = leader.detail;
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// 起動時処理.
	/// </summary>
	void Start()
	{
		// Counts entries with a character; zero later marks the party as empty.
		int num = 0;
		m_sDisableString = string.Empty;
		PartyInfo party = GameStateManager.Party.Find(m_iPartyID);
		if (party != null && 0 < party.chara.Count)
		{
			int count = Mathf.Clamp(party.chara.Count, 0, m_asParty.Length);
			m_bDisable = false;
			for (int i = 0; i < count; ++i)
			{
				// データが入ってなければ無視する.
				if (0 >= party.chara[i].cn) { continue; }

				// 禁止キャラが含まれているか.
				if (QuestManager.DisableChara.Contains(party.chara[i].cn))
				{
					m_bDisable = true;
				}
				++num;
			}
		}
		if (m_bDisable)
		{
			m_sDisableString = "バトルに参加できないキャラクタが含まれています。";
		}
		// パーティに誰もいない場合、出撃不可
		// 該当禁止の場合より文章を上書きする
		if (0 >= num)
		{
			// This runs after the banned check, so its message replaces the banned one.
			m_bDisable = true;
			m_sDisableString = "パーティに誰もいません。";
		}

		// コストオーバーの確認.
		if (!m_bDisable)
		{
			// Reached only when num is above zero, which requires a non-null party.
			int max = Mathf.Clamp(party.chara.Count, 0, m_asParty.Length);
			m_bDisable = false;
			for (int i = 0; i < max; ++i)
			{
				// データが入ってなければ無視する.
				if (0 >= party.chara[i].cn) { continue; }

				// 装備コスト確認.
				int cost = GameStateManager.GetCost(party.chara[i].equip);

				// 上限値の確認.
				CharaInfo chara = GameStateManager.CharaList.Find(party.chara[i].cn);
				Master.CharaInfo info = MasterData.Chara.Find(party.chara[i].cn);
				Master.LevelInfo level = info.GetLevelInfo(chara.level);
				// Capacity is the level's equip_capacity, raised by extend while the level booster
				// has not expired; e.g. capacity 30 with extend 10 allows a cost of 40.
				int top = level.equip_capacity;
				// レベルブースターの期間が残っている場合
				if (chara.extend_expire != null && GameStateManager.CheckCloseDate(chara.extend_expire, true) == false)
				{
					top += chara.extend;
				}

				// 自分のコスト値を超えていたら.
				if (cost > top)
				{
					m_bDisable = true;
					m_sDisableString = "コストオーバーしているキャラがいるため出撃できません。";
					// The first character over capacity ends the check.
					break;
				}
			}
		}

		// Sprite _01 shows the disabled button and _00 the usable one.
		m_sDecideBtn.normalSprite = m_bDisable ? "btn_battle_go_01" : "btn_battle_go_00";
	}
	//! フレンド情報の登録.
	public void SetAssist(AssistCandidateUserInfo info)
	{
		// Clears the previous assist slot so that only one assist is shown.
		if (null != m_sAssist)
		{
			m_sAssist.Init(null);
			m_sAssist = null;
		}

		m_iAssistPosi = PlayerPrefs.GetInt(FRIEND_POS_KEY, -1);
		// A stored slot is kept only if it is non-negative and still empty; otherwise the slots
		// are searched.
		if (0 > m_iAssistPosi || m_asParty[m_iAssistPosi].Info != null)
		{
			for (int y = 0; y < 3; ++y)
			{
				for (int x = 0; x < 3; ++x)
				{
					// Indices are visited in column order, so y=0 checks slots 0, 3 and 6.
					int po = x * 3 + y;
					if(m_asParty[po].Info == null)
					{
						m_iAssistPosi = po;
						break;
					}
				}
			}
			// Saving the slot lets the next call for this party reuse it.
			PlayerPrefs.SetInt(FRIEND_POS_KEY, m_iAssistPosi);
		}

		m_asParty[m_iAssistPosi].InitAssist(info);
		m_sAssist = m_asParty[m_iAssistPosi];

		{
			Master.CharaInfo chara = MasterData.Chara.Find(info.chara.cn);
			Master.AbilityInfo leader = MasterData.Ability.FindLeaderAbility(chara.ability);
			if (leader != null)
			{
				m_sAssistAbillity.gameObject.SetActive(true);
				m_sAssistAbillity.text = leader.name;
				m_sAssistAbillityDetail.text = leader.detail;
			}
			if (info.type != (int)AssistCandidateUserInfo.EType.eFRIEND)
			{
				// Assists that are not friends keep the ability name, but the detail is replaced
				// with a note that it works once they are friends.
				m_sAssistAbillityDetail.text = "フレンドになると発動します";
			}
		}
	}
	#endregion // メソッド
}
