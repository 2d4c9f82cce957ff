/*
 * Fills one candidate row from an AssistCandidateUserInfo. Init writes the user name, rank, last
 * login, level and icon into the labels, picks the type sprite and bonus label, and resolves the
 * weapon and element. It shows the first container item of type 901 as the map, and sums the
 * character's level stats with each equipped item's stats. Init also stores the info and the
 * leader ability in fields, and OnDispAbility, Decide and OnDispDetail act only on those stored
 * values. Decide passes the stored info to the first AssistSelectManager found in the scene.
 */
using UnityEngine;
using System.Linq;
using Master;

public class AssistSelectItem : MonoBehaviour
{
	//名前
	public UILabel m_sUserName;
	//レベル
	public UILabel m_sLV;
	//HP,ATK，DEF
	public UILabel m_sHP;
	public UILabel m_sATK;
	public UILabel m_sDEF;
	//最終ログイン
	public UILabel m_sLogin;
	//ボーナス
	public UILabel[] m_asBonus;
	//階級
	public UILabel m_sRank;
	//属性
	public ElementIcon	m_sElement;
	//地図の名前
	public UILabel m_sMapName;
	//地図のアイコン
	public UITexture m_sMapIcon;
	public GameObject m_goMapDisable;
	//ユーザータイプ
	public UISprite m_sUserType;
	//武器属性
	public UISprite m_sWeponType;
	//精霊アイコン
	public UITexture m_sCharaIcon;
	//リーダー能力
	public UILabel m_sLeaderAbility;
	//招集対象のユーザー情報
	public AssistCandidateUserInfo m_sInfo;

	/// <summary>
	/// Set only when Init finds a leader ability for the character; while it stays null,
	/// OnDispAbility does nothing.
	/// </summary>
	Master.AbilityInfo m_sAbility;

	/// <summary>
	/// Returns the equip level stats for one slot, or null when the slot is null or its cn is zero
	/// or negative; Init reads null as an empty slot and adds nothing for it.
	/// </summary>
	private Master.LevelInfo GetParam(EquipItemInfo info)
	{
		if (info != null && 0 < info.cn) {
			return MasterData.GetEquipParam (info.cn, info.level);
		}
		return null;
	}

	public void Init(AssistCandidateUserInfo info)
	{
		m_sInfo = info;
	
		var charaMaster = MasterData.Chara.Find (info.chara.cn);

		//名前
		m_sUserName.text = info.user.name;

		//階級
		m_sRank.text = info.user.rank.ToString();
		// Type 3 hides the rank label; every other type leaves its active state as it was.
		if(info.type == 3){
			m_sRank.gameObject.SetActive(false);
		}

		//最終ログイン
		if (!string.IsNullOrEmpty (info.user.last_access)) {
			Util.SetLastLoginDate (System.DateTime.Parse(info.user.last_access), m_sLogin);
		}
		else {
			m_sLogin.text = "不明";
		}

		//LV
		m_sLV.text = info.chara.level.ToString();

		var path = GameStateManager.GetHomeCharaIcon (info.chara.cn);
		// The texture is cleared before the asset-bundle texture is set, so the widget does not
		// keep an earlier icon.
		m_sCharaIcon.mainTexture = null;
		AttachAssetBundleTexture.Set (m_sCharaIcon,path);
		
		// Any type other than 2 or 3, including 1, shows bonus label 1; type 2 shows bonus label
		// 0; type 3 shows none. Labels are only switched on here, never off.
		switch(info.type){
		case 1:
		default:
			//フレンド
			m_sUserType.spriteName = "mark_help_02";
			m_asBonus[1].gameObject.SetActive(true);
			break;
		case 2:
			//リクエスト
			m_sUserType.spriteName = "mark_help_01";
			m_asBonus[0].gameObject.SetActive(true);
			break;
		case 3:
			//助っ人
			m_sUserType.spriteName = "mark_help_03";
			break;
		}
		
		//武器
		m_sWeponType.gameObject.SetActive (false);
		Master.EquipInfo equipMaster = null;
		if (0 < info.chara.equip.wpn_m.cn) {
			equipMaster = MasterData.Equip.Find(info.chara.equip.wpn_m.cn);
			if (null != equipMaster) {
				m_sWeponType.spriteName = GameStateManager.GetWeaponSpriteName(info.chara.equip.wpn_m.cn);
				m_sWeponType.gameObject.SetActive (true);
			}
		} else if (null != charaMaster) {
			equipMaster = MasterData.Equip.Find((int)charaMaster.naked.wpn_m);
			m_sWeponType.spriteName = GameStateManager.GetWeaponSpriteName((int)charaMaster.naked.wpn_m);
			m_sWeponType.gameObject.SetActive (true);
		}


		//属性
		if (null != equipMaster) {
			m_sElement.Init (equipMaster.affe);
		}

		m_sMapIcon.gameObject.SetActive (false);
		m_sMapName.gameObject.SetActive (false);
		// Both map widgets start hidden and only the first item of type 901 switches them on; the
		// loop breaks there, so any later ones are ignored.
		if (null != info.container && null != info.container.item) {
			for (int i = 0; i < info.container.item.Count; ++i) {
				Master.ItemInfo itemMaster = MasterData.Item.Find (info.container.item [i].item_cn);
				if (itemMaster.type == 901) {
					path = GameStateManager.GetItemIconTexturePath (itemMaster, false);
					
					//地図の名前
					var mapName = itemMaster.name;
					//全てのの地図の時は、改行を入れてモーダル内に収める
					mapName = mapName.Replace("の地図","\r\nの地図");
					mapName = mapName.Replace("の隠し地図","\r\nの隠し地図");
					m_sMapName.text = mapName;
					//地図アイコン
					AttachAssetBundleTexture.Set (m_sMapIcon, path);
					
					m_sMapIcon.gameObject.SetActive (true);
					m_sMapName.gameObject.SetActive (true);
					
					// The grey overlay is hidden only when correlation and bind_status are both 1;
					// any other value of either turns it on.
					bool disableMap = 1 == info.correlation ? false : true;
					disableMap |= 1 == info.bind_status ? false : true;
					//未提携なら灰色効果をかける
					m_goMapDisable.SetActive(disableMap);
					
					break;
				}
			}
		}

		if (null != charaMaster) {
			//ステータス
			var param = charaMaster.GetLevelInfo (info.chara.level);
			if (null != param) {
				int hp = param.hp;
				int atk = param.atk;
				int def = param.def;
				Master.LevelInfo equipParam = null;

				equipParam = GetParam (info.chara.equip.wpn_m);
				if (null != equipParam) {
					atk += equipParam.atk;
					def += equipParam.def;
					hp += equipParam.hp;
				}
				equipParam = GetParam (info.chara.equip.wpn_s);
				if (null != equipParam) {
					atk += equipParam.atk;
					def += equipParam.def;
					hp += equipParam.hp;
				}
				equipParam = GetParam (info.chara.equip.head);
				if (null != equipParam) {
					atk += equipParam.atk;
					def += equipParam.def;
					hp += equipParam.hp;
				}
				equipParam = GetParam (info.chara.equip.body);
				if (null != equipParam) {
					atk += equipParam.atk;
					def += equipParam.def;
					hp += equipParam.hp;
				}
				equipParam = GetParam (info.chara.equip.acce1);
				if (null != equipParam) {
					atk += equipParam.atk;
					def += equipParam.def;
					hp += equipParam.hp;
				}
				equipParam = GetParam (info.chara.equip.acce2);
				if (null != equipParam) {
					atk += equipParam.atk;
					def += equipParam.def;
					hp += equipParam.hp;
				}
				
				m_sHP.text = hp.ToString ();
				m_sATK.text = atk.ToString ();
				m_sDEF.text = def.ToString ();
			}
			
			// The label keeps this fixed text unless a leader ability is found for the character's
			// ability value.
			m_sLeaderAbility.text = "未修得";
			//リーダー能力
			Master.CharaInfo chara = MasterData.Chara.Find (info.chara.cn);
			if (null != chara) {
				Master.AbilityInfo ability = MasterData.Ability.FindLeaderAbility (chara.ability);
				if (null != ability) {
					m_sLeaderAbility.text = ability.name;
					m_sAbility = ability;
				}
			}
		}
	}
	
	//リーダー能力ボタン押し
	public void OnDispAbility()
	{
		if (null != m_sAbility) {
			PopupAbility.CreateAbility ((EBattleAbilityType)m_sAbility.type, m_sAbility.name, m_sAbility.detail);
		}
	}

	public void Decide()
	{
		AssistSelectManager manager = FindObjectOfType<AssistSelectManager>();
		// If no AssistSelectManager exists in the scene, pressing the button does nothing.
		if (null != manager) {
			manager.Select(m_sInfo);
		}
	}

	public void OnDispDetail()
	{
		// Passes whatever m_sInfo currently holds, normally the info stored by Init.
		DetailFriend.Create (m_sInfo);
	}
}
