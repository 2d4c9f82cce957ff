/*
 * Shows one row of the character pick list and the state it can be used in. Init fills the name,
 * level, icon, weapon sprite, leader ability text and level stats from the player's character list
 * and master data, or blanks the row when the id is 0 or below. SetUseState first sets a common
 * baseline of overlay objects, buttons and the mask collider, then changes part of it for the
 * given state. OnDispDetail and OnDispAbility open popups for the character held in this row.
 */
using UnityEngine;

public class PartyEditSelectUnitInfo : MonoBehaviour
{
	/// <summary>
	/// Stays -1 until Init finds the character. InitEmpty does not reset it, so a row blanked after
	/// showing a character keeps that character's id.
	/// </summary>
	public int m_iID = -1;

	// いろいろ見える情報
	public UILabel m_sLV;
	public UILabel m_sName;
	public UILabel m_sHP;
	public UILabel m_sATK;
	public UILabel m_sDEF;
	public UILabel m_sAbility;
	public UISprite m_sWeponType;
	public UITexture m_sCharaIcon;

	// UI の状態を指し示すのに、いくつかの部品を使っている
	public GameObject m_goStateMask;
	public GameObject m_goLeader;
	public GameObject m_goLeaderSwap;
	public GameObject m_goUseNow;
	public GameObject m_goDontUse;
	public UIButton m_sButton;
	public UIButton m_sAbilityBtn;
	public GameObject m_goRemove;
	public UILabel m_sDisableText;

	/// <summary>
	/// Assigned only when a leader ability is found. Init never clears it.
	/// </summary>
	private Master.AbilityInfo m_sLeaderAbility;

	public enum ECharaState
	{
		eNORMAL,
		eUSE,
		eREMOVE,
		eLEADER,
		eLEADER_SWAP,
		eDISABLE,
		eDISPONLY,
		eDISPONLY_USE,
	}

	/// <summary>
	/// ターゲットキャラクタの情報の初期化
	/// </summary>
	/// <param name="id">キャラクタID</param>
	public void Init(int id)
	{
		// An id of 0 or below gives a placeholder row.
		if (0 >= id)
		{
			InitEmpty();
			return;
		}

		CharaInfo info = GameStateManager.CharaList.Find(id);
		// An id not in the player's list leaves the row as it was.
		if (info != null)
		{
			m_iID = id;

			Master.CharaInfo master = MasterData.Chara.Find(info.cn);
			m_sWeponType.gameObject.SetActive(true);
			m_sCharaIcon.gameObject.SetActive(true);
			m_sLV.gameObject.SetActive(true);

			m_sName.text = master.name;
			m_sLV.text = info.level.ToString();

			m_sCharaIcon.mainTexture = null;
			AttachAssetBundleTexture.Set(m_sCharaIcon, GameStateManager.GetHomeCharaIcon(info.cn), null);

			// The weapon sprite is hidden first and shown again only when the master character's
			// naked main weapon exists in the equipment master.
			m_sWeponType.gameObject.SetActive(false);
			Master.EquipInfo equipInfo = MasterData.Equip.Find((int)master.naked.wpn_m);
			if (equipInfo != null)
			{
				m_sWeponType.spriteName = GameStateManager.GetWeaponSpriteName((int)master.naked.wpn_m);
				m_sWeponType.gameObject.SetActive(true);
			}

			Master.AbilityInfo ab = MasterData.Ability.FindLeaderAbility(master.ability);
			// Defaults to "なし" and is overwritten only when a leader ability exists.
			m_sAbility.text = "なし";
			if (ab != null)
			{
				m_sLeaderAbility = ab;
				GameStateManager.SetAbillityText(m_sAbility, ab.name, ab.type);
			}

			// Without a level entry the HP, ATK and DEF labels keep their earlier text.
			Master.LevelInfo level = master.GetLevelInfo(info.level);
			if (level != null)
			{
				m_sHP.text = level.hp.ToString();
				m_sATK.text = level.atk.ToString();
				m_sDEF.text = level.def.ToString();
			}
		}
	}

	/// <summary>
	/// 状態のセット
	/// </summary>
	/// <param name="state">Eキャラステート enum</param>
	/// <param name="text">使用不可時に表示するメッセージ</param>
	public void SetUseState(ECharaState state, string text = "")
	{

		// Common baseline set on every call: mask shown, select button enabled, leader and in-use
		// marks hidden, ability button off, mask collider on. m_goRemove, m_goLeaderSwap and
		// m_sDisableText are not reset here, only in the cases that set them.
		m_goStateMask.SetActive(true);
		m_sButton.enabled = true;
		m_goLeader.SetActive(false);
		m_goUseNow.SetActive(false);
		m_sAbilityBtn.isEnabled = false;
		// A collider must exist under m_goStateMask. GetComponentInChildren returns null
		// otherwise, and the next line throws.
		Collider c = m_goStateMask.GetComponentInChildren<Collider>();
		c.enabled = true;

		switch (state)
		{
			case ECharaState.eNORMAL:
				{
					// 通常選択 もちろん編集の余地ありあり
					m_goStateMask.SetActive(false);
					m_sAbilityBtn.isEnabled = true;
					break;
				}
			case ECharaState.eUSE:
				{
					// 使用中
					m_goUseNow.SetActive(true);
					m_goRemove.SetActive(false);
					m_sButton.enabled = false;
					break;
				}
			case ECharaState.eREMOVE:
				{
					// 使用中
					m_goUseNow.SetActive(true);
					m_goRemove.SetActive(true);
					// Unlike eUSE, the select button stays enabled here and the mask's collider is
					// switched off.
					c.enabled = false;
					break;
				}
			case ECharaState.eLEADER:
				{
					// リーダー用
					m_goLeader.SetActive(true);
					m_goLeaderSwap.SetActive(true);
					m_sButton.enabled = false;
					break;
				}
			case ECharaState.eLEADER_SWAP:
				{
					// リーダー用
					m_goLeader.SetActive(true);
					m_goLeaderSwap.SetActive(false);
					break;
				}
			case ECharaState.eDISABLE:
				{
					// 編成禁止(筋力不足など)
					m_sButton.enabled = false;
					// The text argument is used only by this state.
					m_sDisableText.text = text;
					break;
				}
			case ECharaState.eDISPONLY:
				{
					// Shows the row without a mask and keeps the ability button usable, but the
					// row cannot be picked.
					m_goStateMask.SetActive(false);
					m_sAbilityBtn.isEnabled = true;
					m_sButton.enabled = false;
					break;
				}
			case ECharaState.eDISPONLY_USE:
				{
					// 使用中
					m_goUseNow.SetActive(true);
					m_goRemove.SetActive(false);
					m_sAbilityBtn.isEnabled = true;
					m_sButton.enabled = false;
					break;
				}
		}
	}

	/// <summary>
	/// Hides the icon, weapon and level and puts dashes in the stats. The ability text, m_iID and
	/// m_sLeaderAbility are left unchanged.
	/// </summary>
	private void InitEmpty()
	{
		m_sWeponType.gameObject.SetActive(false);
		m_sCharaIcon.gameObject.SetActive(false);
		m_sLV.gameObject.SetActive(false);

		m_sLV.text = "---";
		m_sName.text = "------";
		m_sHP.text = "------";
		m_sATK.text = "------";
		m_sDEF.text = "------";
	}

	/// <summary>
	///  キャラ詳細を表示する OnClick のイベント
	/// </summary>
	public void OnDispDetail()
	{
		// Loads the detail prefab from Resources and passes m_iID, which is still -1 for a row
		// that never found a character.
		GameObject obj = Instantiate(Resources.Load("UI/Info/InfoChara"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		DetailChara act = obj.GetComponent<DetailChara>();
		act.Init(m_iID, false, false);
	}

	/// <summary>
	///  リーダーアビリティを表示する OnClick のイベント
	/// </summary>
	public void OnDispAbility()
	{
		// Does nothing when no leader ability was recorded. The popup is placed at z -10.
		if (m_sLeaderAbility != null)
		{
			GameObject ret = PopupAbility.CreateAbility((EBattleAbilityType)m_sLeaderAbility.type, m_sLeaderAbility.name, m_sLeaderAbility.detail, null);
			Vector3 pos = Vector3.zero;
			pos.z = -10.0f;
			ret.transform.localPosition = pos;
		}
	}

}
