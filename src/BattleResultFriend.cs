/*
 * Fills the friend-request panel for the battle's assist user, taken from the parent
 * BattleResultManager. Start adds the stats of each equipped part to the assist character's level
 * stats, applies the weapon type bonus to attack, picks the first explore map the user holds, and
 * shows the tutorial message once. OnRequest and OnCancel share m_bSelectFlg, so only the first
 * press acts, and both paths end the result through BattleResultManager.OnEnd.
 */
using UnityEngine;
using System.Collections.Generic;

//バトルリザルトのフレンド申請
public class BattleResultFriend : MonoBehaviour
{
	//ユーザー名
	public UILabel m_sName;
	//ランク
	public UILabel m_sRank;
	//HP
	public UILabel m_sHp;
	//ATK
	public UILabel m_sAtk;
	//DEF
	public UILabel m_sDef;
	//団長レベル
	public UILabel m_sLeaderLevel;
	//最終ログイン
	public UILabel m_sLastLogin;
	//最終ログイン単語の後ろにでるやつ。主に時間。
	public UILabel m_sLastLoginSuffix;
	//フェイスアイコン
	public UITexture m_sFaceIcon;
	//装備アイコン
	public UISprite m_sMainWeapon;
	//属性アイコン
	public ElementIcon m_sNatureIcon;
	//隠し地図アイコン
	public UITexture m_sMapIcon;
	//探索場所
	public UILabel m_sMapName;
	//フレンド申請チュートリアル用文言
	public TutorialMessageWindow m_tutorialMessage;

	/// <summary>
	/// User the friend request is sent to; it stays 1 when Start finds no assist user.
	/// </summary>
	private int m_userId = 1;
	private bool m_bSelectFlg;

	/// <summary>
	/// Hides the map widgets until SetFriendParam decides whether a map exists.
	/// </summary>
	void Awake()
	{
		m_sMapIcon.gameObject.SetActive (false);
		m_sMapName.gameObject.SetActive (false);
		m_sNatureIcon.InitNone ();
	}

	void Start()
	{
		BattleResultManager resultManager = GetComponentInParent<BattleResultManager> ();
		AssistCandidateUserInfo assistUser = resultManager.GetAssistUser ();
		// Each early return in Start leaves the labels unset.
		if (assistUser == null)
		{
			return;
		}

		m_userId = assistUser.user.id;

		if (GameStateManager.ResData == null)
		{
			return;
		}

		Master.CharaInfo chara = MasterData.Chara.Find (assistUser.chara.cn);
		if (chara == null)
		{
			return;
		}

		//レベル取得
		Master.LevelInfo lvInfo = chara.GetLevelInfo (assistUser.chara.level);
		//メイン武器とネイチャー取得
		Master.EquipInfo mainWep = MasterData.Equip.Find (assistUser.chara.equip.wpn_m.cn);
		//デフォルト武装は付いてこないのでここで無理やり付ける。
		int weaponType = 1;
		EElement weaponBaseElement = EElement.eFIRE;
		// A cn of 0 means no main weapon is set, so the character's default main weapon is looked
		// up instead.
		if (assistUser.chara.equip.wpn_m.cn == 0) {
			int main = GameStateManager.GetDefaultEquipCn (assistUser.chara.cn, EEquipmentPart.eMAIN_WEAPON);
			mainWep = MasterData.Equip.Find (main);
		}
		// Without a weapon master, the element stays fire and the sprite name stays empty.
		if (mainWep != null)
		{
			weaponType = mainWep.type;
			weaponBaseElement = mainWep.GetElement (EElementPriority.eMAIN, EParamType.eATK);
		}

		string weaponPath = (mainWep != null) ? GameStateManager.GetWeaponSpriteName (mainWep.cn) : string.Empty;
		string elementPath = UIDefine.GetElementIconName (weaponBaseElement);
		string mapPath = string.Empty;
		string mapName = "なし";
		// Uses the first container item whose type is ExploreMap and moves its map suffix onto a
		// second line; without one, the name stays なし and SetFriendParam hides the icon.
		if (assistUser.container != null && assistUser.container.item != null)
		{
			foreach (var container in assistUser.container.item)
			{
				Master.ItemInfo item = MasterData.Item.Find (container.item_cn);
				if (item != null && item.type == (int)GameDefine.EItemType.ExploreMap)
				{
					string displayName = item.name;
					displayName = displayName.Replace ("の地図", "\r\nの地図");
					displayName = displayName.Replace ("の隠し地図", "\r\nの隠し地図");
					mapName = displayName;
					mapPath = GameStateManager.GetItemIconTexturePath (item);
					break;
				}
			}
		}
		if (mainWep != null)
		{
			m_sNatureIcon.Init (mainWep.affe);
		}

		//パラメータを初期化
		int hp = lvInfo.hp;
		int atk = lvInfo.atk;
		int def = lvInfo.def;

		List<EquipItemInfo> equipList = new List<EquipItemInfo>();
		equipList.Add (GetEquipInfo (assistUser.chara.equip.wpn_m, EEquipmentPart.eMAIN_WEAPON));
		equipList.Add (GetEquipInfo (assistUser.chara.equip.wpn_s, EEquipmentPart.eSUB_WEAPON));
		equipList.Add (GetEquipInfo (assistUser.chara.equip.head, EEquipmentPart.eHEAD));
		equipList.Add (GetEquipInfo (assistUser.chara.equip.body, EEquipmentPart.eBODY));
		equipList.Add (GetEquipInfo (assistUser.chara.equip.acce1, EEquipmentPart.eACCESSORY_1));
		equipList.Add (GetEquipInfo (assistUser.chara.equip.acce2, EEquipmentPart.eACCESSORY_2));

		// Empty slots come back null from GetEquipInfo and add 0 through GetParam.
		foreach (EquipItemInfo equip in equipList)
		{
			int tempHp, tempAtk, tempDef;
			GetParam (equip, out tempHp, out tempAtk, out tempDef);
			hp += tempHp;
			atk += tempAtk;
			def += tempDef;
		}

		//武器相性反映
		if (GameStateManager.CheckGoodEquipTypeFromCn (assistUser.chara.equip.wpn_m.cn, assistUser.chara.cn))
		{
			// Truncated to int: 250 becomes 300, and 251 becomes 301.
			atk = (int)(atk * 1.2f);
		}

		SetFriendParam (assistUser.user.name, assistUser.user.rank, assistUser.chara.level, hp, atk, def, assistUser.user.last_access, assistUser.chara.cn, weaponPath, elementPath, mapPath, mapName);

		// Reports the tutorial as cleared and shows its text for a user who has not cleared it
		// yet.
		if (!GameStateManager.Tutorial.IsClear (ETutorial.eSUB_FRIEND))
		{
			NetworkManager.TutorialClear (ETutorial.eSUB_FRIEND, null);
			m_tutorialMessage.Init (TextManager.GetSplit (ETextType.tutorial, 20), null);//フレンド申請の説明を表示
		}
	}

	/// <summary>
	/// Returns the equip only when it has a positive cn; null or cn 0 gives null.
	/// </summary>
	EquipItemInfo GetEquipInfo (EquipItemInfo equip, EEquipmentPart part)
	{
		if (equip != null && 0 < equip.cn)
		{
			return equip;
		}

		return null;
	}

	public void GetParam (EquipItemInfo info, out int hp, out int atk, out int def)
	{
		// Zeroed first so that null info or an unknown cn adds nothing.
		hp = 0;
		atk = 0;
		def = 0;

		if (info == null)
		{
			return;
		}

		Master.EquipInfo master = MasterData.Equip.Find (info.cn);

		if (master != null)
		{
			Master.LevelInfo levelInfo = MasterData.Equip.GetLevelInfo (master, info.level);
			hp = levelInfo.hp;
			atk = levelInfo.atk;
			def = levelInfo.def;
		}
	}

	public void InEnd()
	{
	}

	/// <summary>
	/// m_bSelectFlg is shared with OnRequest, so after either button acts the other is ignored.
	/// </summary>
	public void OnCancel()
	{
		if (m_bSelectFlg)
		{
			return;
		}

		m_bSelectFlg = true;
		BattleResultManager resultManager = FindObjectOfType<BattleResultManager> ();
		if (resultManager != null)
		{
			resultManager.OnEnd ();
			
		}
	}

	public void OnRequest()
	{
		if (m_bSelectFlg)
		{
			return;
		}

		m_bSelectFlg = true;

		NetworkManager.FriendRequest (m_userId, OnRequestFinished);
	}

	/// <summary>
	/// Ends the result whatever the result value is.
	/// </summary>
	public void OnRequestFinished(EAction result)
	{
		BattleResultManager resultManager = FindObjectOfType<BattleResultManager> ();
		if (null != resultManager)
		{
			resultManager.OnEnd ();
		}
	}

	public void SetFriendParam (string name, int rank, int leaderLv, int hp, int atk, int def, string lastLogin, int charaCn, string weaponPath, string naturePath, string mapPath, string mapName)
	{
		m_sName.text = name;
		m_sRank.text = rank.ToString ();
		m_sHp.text = hp.ToString ();
		m_sAtk.text = atk.ToString ();
		m_sDef.text = def.ToString ();
		m_sLeaderLevel.text = leaderLv.ToString ();
		m_sFaceIcon.mainTexture = null;
		AttachAssetBundleTexture.Set (m_sFaceIcon, GameStateManager.GetHomeCharaIcon (charaCn));
		m_sMainWeapon.spriteName = weaponPath;
		if (!string.IsNullOrEmpty (mapPath))
		{
			AttachAssetBundleTexture.Set (m_sMapIcon, mapPath);
			m_sMapIcon.gameObject.SetActive (true);
		}
		else
		{
			m_sMapIcon.gameObject.SetActive (false);
		}
		m_sMapName.text = mapName;
		m_sMapName.gameObject.SetActive (true);

		if (lastLogin != null)
		{
			// DateTime.Parse throws on text it cannot read as a date, so last_access must be in a
			// parseable format.
			Util.SetLastLoginDate (System.DateTime.Parse (lastLogin), m_sLastLogin, m_sLastLoginSuffix);
		}
	}
}
