/*
 * Fills one friend or request card from a FriendUserInfo: name, rank, last login, level, weapon
 * icon and element, face icon, the first dungeon-key map held, and HP/ATK/DEF summed from the
 * character's level stats and six equipment slots. Init must run before any button handler, since
 * the handlers act on the user ID and info it stores. Approve, reject and goodbye are forwarded to
 * the scene's FriendManager, which answers by rebuilding every card.
 */
using System;
using UnityEngine;

public class FriendListItem : MonoBehaviour
{
	public UILabel m_sName;
	public UILabel m_sRank;
	public UILabel m_sTime;

	public UILabel m_sLevel;
	public UILabel m_sHP;
	public UILabel m_sATK;
	public UILabel m_sDEF;

	public UITexture m_sFaceIcon;
	public UISprite m_sWeponIcon;

	public UILabel m_sMapName;
	public UITexture m_sMapIcon;

	public ElementIcon m_sElement;

	/// <summary>
	/// Zero until Init runs; the button handlers send whatever value is here.
	/// </summary>
	private int m_iUserID = 0;
	private FriendManager m_sManager = null;
	private FriendUserInfo m_sInfo = null;
	public FriendUserInfo Info{
		get { return m_sInfo; }
	}
	public int UserID{
		get { return m_iUserID; }
	}

	public void Awake()
	{
		// Null when the scene has no FriendManager, in which case OnApproval and OnReject do
		// nothing.
		m_sManager = GameObject.FindObjectOfType<FriendManager>();
	}
	private Master.LevelInfo GetParam( EquipItemInfo info )
	{
		// A missing slot or a cn of zero or less counts as an empty slot and adds no stats.
		if ( info == null || 0 >= info.cn ) { return null; }
		return MasterData.GetEquipParam( info.cn , info.level );
	}

	public void Init(FriendUserInfo info)
	{
		m_sInfo = info;
		// 時間
		if (!string.IsNullOrEmpty (info.status.last_login)) {
			DateTime dT = DateTime.Parse (info.status.last_login);
			Util.SetLastLoginDate (dT, m_sTime);
		}
		m_iUserID = info.id;
		m_sName.text = info.name;
		m_sRank.text = info.rank.ToString();
		Master.EquipInfo equip = null;
		// A positive cn means a main weapon is equipped; otherwise the character's unarmed default
		// weapon supplies the icon and element.
		if (0 < info.chara.equip.wpn_m.cn) {
			equip = MasterData.Equip.Find (info.chara.equip.wpn_m.cn);
		} else {
			Master.CharaInfo chara = MasterData.Chara.Find (info.chara.cn);
			if (null != chara) {
				equip = MasterData.Equip.Find ((int)chara.naked.wpn_m);
			}
		}
		if (null != equip) {
			m_sWeponIcon.spriteName = GameStateManager.GetWeaponSpriteName( equip.cn );
			m_sElement.Init( equip.affe );
		}
		m_sLevel.text = info.chara.level.ToString ();

		m_sMapIcon.gameObject.SetActive (false);
		m_sMapName.gameObject.SetActive (false);
		// Both map widgets stay hidden unless a dungeon-key item is found, and the loop stops at
		// the first one.
		if (info.container != null && info.container.item != null) {
			for (int i = 0; i < info.container.item.Count; i++) {
				Master.ItemInfo itemInfo = MasterData.Item.Find (info.container.item [i].item_cn);
				if (itemInfo.type == (int)EItemType.eDUNGEON_KEY) {
					AttachAssetBundleTexture.Set( m_sMapIcon , GameStateManager.GetItemIconTexturePath ( itemInfo ) );
					string text = itemInfo.name;
					// A line break goes before either map suffix so that long names wrap onto two
					// lines.
					text = text.Replace ("の地図", "\r\nの地図");
					text = text.Replace ("の隠し地図", "\r\nの隠し地図");
					m_sMapName.text = text;
					m_sMapIcon.gameObject.SetActive (true);
					m_sMapName.gameObject.SetActive (true);
					break;
				}
			}
		}
		m_sFaceIcon.mainTexture = null;
		AttachAssetBundleTexture.Set( m_sFaceIcon , GameStateManager.GetHomeCharaIcon( info.chara.cn ) );

		Master.CharaInfo charaInfo = MasterData.Chara.Find (info.chara.cn);
		if (charaInfo != null) {
			Master.LevelInfo level = charaInfo.GetLevelInfo( info.chara.level );
			// The base stats of the level are the starting values, and each filled slot adds to
			// them. For example, base HP 500/ATK 80/DEF 60 with a weapon of ATK 40 and a helmet of
			// DEF 15 shows 500, 120 and 75.
			int param_hp = level.hp;
			int param_atk = level.atk;
			int param_def = level.def;
			Master.LevelInfo equipParam = null;
			equipParam = GetParam (info.chara.equip.wpn_m);
			if (equipParam != null) {
				param_atk += equipParam.atk;
				param_def += equipParam.def;
				param_hp += equipParam.hp;
			}
			equipParam = GetParam (info.chara.equip.wpn_s);
			if (equipParam != null) {
				param_atk += equipParam.atk;
				param_def += equipParam.def;
				param_hp += equipParam.hp;
			}
			equipParam = GetParam (info.chara.equip.head);
			if (equipParam != null) {
				param_atk += equipParam.atk;
				param_def += equipParam.def;
				param_hp += equipParam.hp;
			}
			equipParam = GetParam (info.chara.equip.body);
			if (equipParam != null) {
				param_atk += equipParam.atk;
				param_def += equipParam.def;
				param_hp += equipParam.hp;
			}
			equipParam = GetParam (info.chara.equip.acce1);
			if (equipParam != null) {
				param_atk += equipParam.atk;
				param_def += equipParam.def;
				param_hp += equipParam.hp;
			}
			equipParam = GetParam (info.chara.equip.acce2);
			if (equipParam != null) {
				param_atk += equipParam.atk;
				param_def += equipParam.def;
				param_hp += equipParam.hp;
			}
			m_sHP.text = param_hp.ToString ();
			m_sATK.text = param_atk.ToString ();
			m_sDEF.text = param_def.ToString ();
		}
	}
	public void OnApproval()
	{
		if (null != m_sManager) {
			m_sManager.Approval( m_iUserID );
		}
	}
	public void OnReject()
	{
		if (null != m_sManager) {
			m_sManager.Reject( m_iUserID );
		}
	}
	public void OnGoodbye()
	{
		PopupManager.CreateYesNo (m_sName.text + "さんとの\r\nフレンドを解除しますか？", (action) => {
			// Ending a friendship uses the same Reject call as declining a request.
			if (action == EAction.ePROGRESS && null != m_sManager) {
				m_sManager.Reject( m_iUserID );
			}
		}, ESEMenuKind.eWINDOW_OPEN);
	}
	public void OnDispDetail()
	{
		// While this detail view exists, FriendManager hides the 3D model root.
		DetailFriend.Create ( m_sInfo );
	}
}
