/*
 * Shows one slot of a party on the party edit screen, holding a player character, a friend or
 * nothing. Init works out the displayed HP, ATK and DEF from the level stats plus each equipped
 * item's parameters, with a 1.2 ATK bonus for a good main weapon. It colours the cost red when it
 * exceeds equip capacity and fills the element, weapon sprite and AI labels. Empty, InitFriend and
 * Disable switch the slot to its other looks. SetChangeChara, SetChangePosition and ResetMode turn
 * button colliders on or off for each edit mode. The click handlers forward to the
 * PartyEditPartyInfo given through Party, which must be set before any click. PartyEditSelectUnit
 * reads UnitID, No and Index from the slot being edited.
 */
using UnityEngine;

public class PartyEditUnitInfo : MonoBehaviour
{

	/// <summary>
	/// 親子関係を持った Unity クラスたち
	/// </summary>
	public GameObject m_goInfoRoot;
	public GameObject m_goSelBtnRoot;
	public GameObject m_goSelectMark;
	public GameObject m_goFriendRoot;
	public GameObject m_goCharaRoot;
	public UIButton m_sChangeCharaBtn;
	public UIButton m_sChangePosiBtn;
	public UIButton m_sAIBtn;

	/// <summary>
	/// 個別の UI
	/// </summary>
	public UILabel m_sSelectText;
	public UILabel m_sLV;
	public UILabel m_sName;
	public UILabel m_sAI;
	public UILabel m_sHP;
	public UILabel m_sATK;
	public UILabel m_sDEF;
	public UILabel m_sCost;
	public GameObject m_goLeader;
	public UISprite m_sWeponType;
	public UITexture m_sCharaIcon;
	public ElementIcon m_sElement;

	/// <summary>
	/// Slot position, passed as the slot index when a character is placed.
	/// </summary>
	public int m_iIndex;		// スロットの何番目か
	/// <summary>
	/// A value above 0 means a character is present. Empty and InitFriend set it to -1, and Init
	/// with a non-positive id stores that id.
	/// </summary>
	public int m_iID = -1;		// キャラ ID
	public CharaEquipInfo m_sEquip;
	private PartyEditPartyInfo m_sParty;	// パーティ情報

	private int m_iCost;
	/// <summary>
	/// Party member number, where 1 is the leader. Init sets it and InitFriend sets it to -1. Empty
	/// does not reset it, and it does not reset m_iCost or m_sEquip either.
	/// </summary>
	private int m_iNo;
	private bool m_bFriend;

	public bool IsFriend {
		get { return m_bFriend; }
	}

	public int Cost {
		get { return m_iCost; }
	}

	public PartyEditPartyInfo Party {
		set { m_sParty = value; }
	}

	public int UnitID {
		get { return m_iID; }
	}

	public int Index {
		get { return m_iIndex; }
		set { m_iIndex = value; }
	}

	public CharaEquipInfo Equip {
		get { return m_sEquip; }
	}

	public int No {
		get { return m_iNo; }
	}

	void Awake()
	{
		// Registers the empty OnEquip by name as the long-tap handler, so a long tap does nothing.
		// A LongTapButton must exist among the children, or button is null and the call throws.
		LongTapButton button = this.gameObject.GetComponentInChildren<LongTapButton>();
		button.SetDelegate(this, "OnEquip");
	}

	/// <summary>
	/// 「空」である状態
	/// </summary>
	public void Empty()
	{
		m_iID = -1;
		m_goInfoRoot.SetActive(false);
		m_goSelBtnRoot.SetActive(true);
		m_goSelectMark.SetActive(false);
		m_goFriendRoot.SetActive(false);
		m_goCharaRoot.SetActive(false);
		m_bFriend = false;
	}

	public void Empty(string text)
	{
		m_sSelectText.text = text;
		Empty();
	}

	public void SetSelectInfo(string text)
	{
		m_sSelectText.text = text;
	}

	/// <summary>
	/// 編集画面選択できた場合の位置変更可ボタンの状態
	/// </summary>
	public void SetChangePosition()
	{
		// A slot holding a character or a friend loses its AI and change-character colliders,
		// leaving only the position button. An empty slot is cleared and labelled as a move
		// target.
		if (0 < m_iID || m_bFriend)
		{  // キャラが存在するか、フレンドだったら
			m_sAIBtn.collider.enabled = false;
			m_sChangeCharaBtn.collider.enabled = false;
		}
		else
		{
			Empty();
			SetSelectInfo("この位置に\r\nキャラを移動");
		}
	}

	/// <summary>
	/// 編集画面選択できた場合のキャラ変更可ボタンの状態
	/// </summary>
	public void SetChangeChara()
	{
		// An occupied slot gets its AI and change-character colliders back. An empty slot is
		// cleared and labelled for picking.
		if (0 < m_iID)
		{  // キャラがいる
			m_sAIBtn.collider.enabled = true;
			m_sChangeCharaBtn.collider.enabled = true;
		}
		else
		{  // キャラがいない
			Empty();
			SetSelectInfo("タップして\r\nキャラを選択");
		}
	}

	public void ResetMode()
	{
		// Enables all three button colliders and restores the pick text. Only a slot with no
		// character is cleared.
		m_sAIBtn.collider.enabled = true;
		m_sChangeCharaBtn.collider.enabled = true;
		m_sChangePosiBtn.collider.enabled = true;

		SetSelectInfo("タップして\r\nキャラを選択");
		if (0 >= m_iID)
		{  // キャラがいなければ、そのUI全体をクリアー、デフォルトの初期化状態にする		
			Empty();
		}
	}

	/// <summary>
	/// 選択されたアイコンの表現にする
	/// </summary>
	public void Select()
	{
		m_goSelectMark.SetActive(true);
	}

	/// <summary>
	/// 使えないスロット
	/// </summary>
	public void Disable()
	{
		m_goInfoRoot.SetActive(false);
		m_goSelBtnRoot.SetActive(false);
		m_goSelectMark.SetActive(false);
	}

	/// <summary>
	/// フレンドが設置された表現にする
	/// </summary>
	public void InitFriend()
	{
		// Empty sets m_bFriend to false, so the friend flag and the friend-specific objects must
		// be set after it.
		m_iID = -1;

		Empty();
		m_goFriendRoot.SetActive(true);
		m_goCharaRoot.SetActive(false);
		m_goInfoRoot.SetActive(true);
		m_goSelBtnRoot.SetActive(false);
		m_sEquip = null;
		m_iCost = 0;
		m_iNo = -1;

		m_bFriend = true;
	}

	public void Init(int charaID, CharaEquipInfo equip, int no)
	{
		// An id of 0 or below is stored as given and the slot is emptied.
		if (charaID <= 0)
		{
			m_iID = charaID;
			Empty();
			return;
		}

		// キャラいるよ
		m_goInfoRoot.SetActive(true);
		m_goSelBtnRoot.SetActive(false);
		m_goFriendRoot.SetActive(false);
		m_goCharaRoot.SetActive(true);

		m_sEquip = equip;
		m_iID = charaID;
		m_iCost = GameStateManager.GetCost(equip);
		m_iNo = no;

		// いるキャラの名前とか情報を紐付させている	
		CharaInfo info = GameStateManager.CharaList.Find(m_iID);
		Master.CharaInfo master = MasterData.Chara.Find(info.cn);
		Master.LevelInfo level = master.GetLevelInfo(info.level);

		m_sName.text = master.name;
		// The colour array is indexed by no - 1, so no must be 1 or more and within the array. The
		// leader, no 1, uses index 0.
		m_sName.effectColor = GameDefine.sPARTY_MEMBER_COL[no-1];
		m_sLV.text = info.level.ToString();
		m_goLeader.SetActive((1 == no));
		// Capacity is the level's equip_capacity, or 0 without a level entry. info.extend is added
		// when it is positive and CheckCloseDate(extend_expire, true) returns false. With capacity
		// 30 and extend 5, capacity is 35, and a cost of 36 shows red.
		int capa = (level != null) ? level.equip_capacity : 0;
		if (0 < info.extend && !GameStateManager.CheckCloseDate(info.extend_expire, true))
		{
			capa += info.extend;
		}
		
		// いるキャラのコストを表示させている。
		m_sCost.text = m_iCost.ToString();
		if (m_iCost > capa)
		{
			m_sCost.color = Color.red;
		}
		else
		{
			m_sCost.color = Color.white;
		}

		// 
		// いるキャラのアイコンを表示させている
		// 
		m_sCharaIcon.mainTexture = null;
		AttachAssetBundleTexture.Set(m_sCharaIcon, GameStateManager.GetHomeCharaIcon(info.cn), null);

		// いるキャラのステータスを表示しています。
		if (level != null)
		{
			// Starts from the level's base stats. Every equipment slot then adds its own
			// parameters.
			int hp 		= level.hp;
			int atk 	= level.atk;
			int def 	= level.def;

			Master.LevelInfo Add = null;
			// GetParam returns null for a slot whose item is not in the inventory, so that slot
			// adds nothing.
			Add = GetParam(equip.wpn_m, EEquipmentPart.eMAIN_WEAPON);
			// The element is cleared first. It is then set from the equipped main weapon's master
			// entry, or from the character's default main weapon when none is found.
			m_sElement.InitNone();
			if (Add != null)
			{
				atk 	+= Add.atk;
				def 	+= Add.def;
				hp 		+= Add.hp;

				InventoryEquipInfo inv = GameStateManager.Inventory.GetEquip(equip.wpn_m);
				if (inv != null)
				{
					Master.EquipInfo e = MasterData.Equip.Find(inv.cn);
					m_sElement.Init(e.affe);
				}
			}
			else
			{
				int defEquip = GameStateManager.GetDefaultEquipCn(info.cn, EEquipmentPart.eMAIN_WEAPON);
				Master.EquipInfo e = MasterData.Equip.Find(defEquip);
				m_sElement.Init(e.affe);
			}

			Add = GetParam(equip.wpn_s, EEquipmentPart.eSUB_WEAPON);
			if (Add != null)
			{
				atk += Add.atk;
				def += Add.def;
				hp 	+= Add.hp;
			}

			Add = GetParam(equip.head, EEquipmentPart.eHEAD);
			if (Add != null)
			{
				atk += Add.atk;
				def += Add.def;
				hp 	+= Add.hp;
			}

			Add = GetParam(equip.body, EEquipmentPart.eBODY);
			if (Add != null)
			{
				atk += Add.atk;
				def += Add.def;
				hp 	+= Add.hp;
			}

			Add = GetParam(equip.acce_1, EEquipmentPart.eACCESSORY_1);
			if (Add != null)
			{
				atk += Add.atk;
				def += Add.def;
				hp 	+= Add.hp;
			}

			Add = GetParam(equip.acce_2, EEquipmentPart.eACCESSORY_2);
			if (Add != null)
			{
				atk += Add.atk;
				def += Add.def;
				hp 	+= Add.hp;
			}


			// 得意な武器を使っていたら、1.2倍するよ。
			if (GameStateManager.CheckGoodEquipType(equip.wpn_m, charaID))
			{
				// The multiply truncates toward zero, so ATK 153 becomes 183, since 153 × 1.2 =
				// 183.6.
				atk = (int)(atk * 1.2f);
			}

			m_sHP.text = hp.ToString();
			m_sATK.text = atk.ToString();
			m_sDEF.text = def.ToString();
		}

		// 武器のスプライトをセットしています
		if (0 < equip.wpn_m)
		{
			// The sprite comes from the owned weapon's master number, or from the master
			// character's naked main weapon when the inventory lookup fails.
			InventoryEquipInfo inv = GameStateManager.Inventory.GetEquip(equip.wpn_m);
			m_sWeponType.spriteName = GameStateManager.GetWeaponSpriteName(inv != null ? (int)inv.cn : (int)master.naked.wpn_m);
			m_sWeponType.gameObject.SetActive(true);
		}
		else
		{
			m_sWeponType.spriteName = GameStateManager.GetWeaponSpriteName((int)master.naked.wpn_m);
			m_sWeponType.gameObject.SetActive(true);
		}
		  // AI
		if (0 < info.behavior)
		{
			// The AI label shows the item named by behavior, or "なし" when behavior is 0 or below.
			Master.ItemInfo item = MasterData.Item.Find(info.behavior);
			m_sAI.text = item.name;
		}
		else
		{
			m_sAI.text = "なし";
		}


		// Friend じゃあねーよ。
		m_sAIBtn.defaultColor = m_sAIBtn.hover;
		m_sAIBtn.SetState(UIButtonColor.State.Normal, true);
		m_sAIBtn.UpdateColor(true);
		
		m_bFriend = false;
	}

	/// <summary>
	/// Finds the equipment in the inventory by its id. An item that is not owned gives null, and an
	/// owned one gives the master parameters for its number and level.
	/// </summary>
	private Master.LevelInfo GetParam(long id, EEquipmentPart part)
	{
		InventoryEquipInfo inven = GameStateManager.Inventory.GetEquip(id);
		if (inven == null)
		{
			return null;
		}

		return MasterData.GetEquipParam(inven.cn, inven.level);
	}

	/// <summary>
	/// インスペクタで OnClick がぶら下がっている。
	/// </summary>
	public void OnSelectUnit()
	{
		// Passes this slot, so the party can read UnitID, No and Index from it.
		this.m_sParty.OnSelectUnit(this);
	}

	/// <summary>
	/// インスペクタで OnClick がぶら下がっている。
	/// </summary>
	public void OnChangePosition()
	{
		this.m_sParty.ChangePosition(this);
	}

	/// <summary>
	/// インスペクタで OnClick がぶら下がっている。
	/// </summary>
	public void OnChangeAI()
	{
		GameObject popup = Instantiate(Resources.Load("UI/Common/root_popup_AI")) as GameObject;
		Vector3 pos = Vector3.zero;
		pos.z = -10.0f;
		popup.transform.localPosition = pos;
		PartyEditPopupAI act = popup.GetComponent<PartyEditPopupAI>();
		// The callback rewrites only this slot's AI label, with the name of the chosen item.
		act.Init(m_iID, (int ai) =>
		{
			Master.ItemInfo item = MasterData.Item.Find(ai);
			m_sAI.text = item.name;
		});
	}

	public void OnEquip()
	{
	}
}
