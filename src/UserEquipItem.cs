/*
 * Pairs one owned equipment entry with its master record and derives stats, rarity, flick data,
 * abilities, element lists and experience values from the two. Level and rarity records are looked
 * up on first access and cached per instance; the cache is never cleared, so a later change to
 * m_userData.level does not change the cached stats. UserEquipItemList builds items in bulk from
 * inventory arrays. It marks an item as equipped when its id appears in GetEquipingList, which
 * collects ids from every party character's gear and every character's saved sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Master;

/// <summary>
///ユーザー所持の装備管理クラスです
/// </summary>
public class UserEquipItem
{
	public Master.EquipInfo m_masterData;
	public InventoryEquipInfo m_userData;

	// 装備中かどうか
	public bool m_isEquip;

	//キャッシュ変数
	private Master.LevelInfo m_levelInfo;

	private Master.RarityInfo m_rarityInfo;

    public UserEquipItem(Master.EquipInfo master, InventoryEquipInfo user, bool isEquip = false)
	{
		m_masterData = master;
		m_userData = user;

		m_isEquip = isEquip;
	}

	/// <summary>
	/// InventoryEquipInfoから作る
	/// </summary>
	public UserEquipItem(InventoryEquipInfo user, bool isEquip = false)
	{
		m_userData = user;
		m_isEquip = isEquip;

		// Looks up the master by the inventory entry's cn; the result is null if the master has no
		// such cn.
		m_masterData = MasterData.Equip.Find(user.cn);
	}

	//-------------------------------------------
	// 便利机能
	//-------------------------------------------
	//表示レベルに対するパラメータ情報
	public Master.LevelInfo LevelInfo { get {
							if (m_levelInfo == null) {	// 未取得の場合のみ取得し、以降はキャッシュの返却
								m_levelInfo = MasterData.Equip.GetLevelInfo(m_masterData, m_userData.level);
							}
							return m_levelInfo;
						  }
	}

	public Master.RarityInfo RarityInfo {
		get { 
			if (m_rarityInfo == null) {	// 未取得の場合のみ取得し、以降はキャッシュの返却
				m_rarityInfo = MasterData.Rarity.Find(m_masterData.rarity_cn);
			}
			return m_rarityInfo;
		}
	}

    /// <summary>
    /// Each stat falls back to 0 when no level info is found.
    /// </summary>
    public int atk {
        get { return LevelInfo != null ? LevelInfo.atk : 0; }
    }
    public int def {
        get { return LevelInfo != null ? LevelInfo.def : 0; }
    }
    public int hp {
        get { return LevelInfo != null ? LevelInfo.hp : 0; }
    }
	
	/// <summary>
	/// attribute falls back to 0 and category to 1 when the equip type is missing; star falls back
	/// to 1 and plus to 0 without rarity info.
	/// </summary>
	public EAttackType attribute {
		get {var type = GetEquipType();	
            return (EAttackType)(type != null ? type.attribute : 0);
		}
	}
	
	public EEquipCategory category {
		get {var type = GetEquipType();
            return (EEquipCategory)(type != null ? type.category : 1);
		}
	}
	
	public int star {
		get { return RarityInfo != null ? RarityInfo.star : 1; }
	}
	public int plus {
		get { return RarityInfo != null ? RarityInfo.plus : 0; }
	}
	
	public int model_id { 
		get { return GameStateManager.GetEquipModelId(m_userData); }
	}

	//-------------------------------------------
	// Static機能郡
	//-------------------------------------------
	//idからいろいろ引きます
	static public UserEquipItem Find(long id)
	{
		// Returns null for an id not in the inventory; otherwise it builds a new item with the
		// equipped flag left at its default of false.
		InventoryEquipInfo userData = GameStateManager.Inventory.GetEquip(id);
		if (userData == null)	return null;

		return new UserEquipItem(userData);
	}	

	public Master.EquipType GetEquipType()
	{
		return MasterData.Equip.FindType(m_masterData.type);		// 種類のデータを取得
	}
	
	/// <summary>
	/// フリックタイプの辞書を返す
	/// </summary>
	/// <returns>The flick list.</returns>
    public Dictionary<EHeavyAttackType, Master.FlickData> GetFlickList()
	{
        Dictionary<EHeavyAttackType, Master.FlickData> hash = new Dictionary<EHeavyAttackType, Master.FlickData>();

		// Only up and left flicks are considered. A direction with cn 0, or with a cn the flick
		// master lacks, is left out, so the dictionary can be empty.
		if (m_masterData.flick == null) {
			return hash;
		}

		if (m_masterData.flick.up > 0) {
			Master.FlickData flick = GetFlickUp ();
			if (flick != null) {
				hash.Add (EHeavyAttackType.eFLICK_UP, flick);
			}
		}
		if (m_masterData.flick.left > 0) {
			Master.FlickData flick = GetFlickLeft ();
			if (flick != null) {
				hash.Add (EHeavyAttackType.eFLICK_LEFT, flick);
			}
		}

		return hash;
	}

	/// <summary>
	/// フリックデータ取得
	/// </summary>
	/// <returns>The flick list.</returns>
	/// <param name="type">Type.</param>
    public Master.FlickData GetFlick(EHeavyAttackType type)
	{
		if (m_masterData.flick == null) {
			return null;
		}
		// Any type other than up or left keeps cn 0, and that value is passed to the flick master
		// unchanged.
		int cn = 0;
		switch (type) {
		case EHeavyAttackType.eFLICK_UP:
			cn = m_masterData.flick.up;
			break;
		case EHeavyAttackType.eFLICK_LEFT:
			cn = m_masterData.flick.left;
			break;
		}
		return MasterData.Flick.Find (cn);
	}

	/// <summary>
	/// 上フリックデータ取得
	/// </summary>
	/// <returns>The flick up.</returns>
    public Master.FlickData GetFlickUp()
	{
		return GetFlick (EHeavyAttackType.eFLICK_UP);
	}

	/// <summary>
	/// 左フリックデータ取得
	/// </summary>
	/// <returns>The flick left.</returns>
    public Master.FlickData GetFlickLeft()
	{
		return GetFlick (EHeavyAttackType.eFLICK_LEFT);
	}

	/// <summary>
	/// 装備能力の配列を返す
	/// </summary>
	/// <returns>The ability list.</returns>
    public Master.AbilityInfo[] GetAbilityList()
	{
        // Equip abilities come first, and the ability from the modifier, if there is one, is
        // appended last.
        List<Master.AbilityInfo> hash = GetEquipAbility().ToList();
        Master.AbilityInfo creatorAbility = GetCreatorAbility();
		if (creatorAbility != null) {
			hash.Add (creatorAbility);
		}
		return hash.ToArray ();
	}
	/// <summary>
	/// 装備能力のみ配列を返す
	/// </summary>
	/// <returns>The ability list.</returns>
    public Master.AbilityInfo[] GetEquipAbility()
	{
		if (m_masterData.ability == null) {
			return new Master.AbilityInfo[0];
		}

        // Entries whose cn the ability master does not have are dropped, so the array can be
        // shorter than the master's list.
        return (from x in this.m_masterData.ability select MasterData.Ability.Find(x.cn) into x where x != null select x).ToArray<Master.AbilityInfo>();
	}

	/// <summary>
	/// 重ね武器による能力付与のみを返す
	/// </summary>
	/// <returns>The creator ability.</returns>
	public Master.AbilityInfo GetCreatorAbility()
	{
		var master = MasterData.Modifier.Find (m_userData.modifier);
		// A modifier value missing from the modifier master yields no creator ability.
		if (master == null) {
			return null;
		}
		return MasterData.Ability.Find (master.ability_cn);
	}

	/// <summary>
	/// 属性条件による補正値の配列
	/// </summary>
	/// <value>The affe list.</value>
	public Master.EquipElement[] GetAffeList()
	{
		if (m_masterData.affe == null) {
			return new Master.EquipElement[0];
		}
        // Keeps only non-null entries with non-zero power; GetRegistList, GetInflList and
        // GetToleranceList filter their arrays the same way.
        IEnumerable<Master.EquipElement> list =
			from n in this.m_masterData.affe
			where n != null && n.power != 0
			select n;
		return list.ToArray ();
	}

	/// <summary>
	/// 状態異常耐性による補正値の配列
	/// </summary>
	/// <returns>The regist list.</returns>
	public Master.EquipElement[] GetRegistList()
	{
		if (m_masterData.regi == null) {
			return new Master.EquipElement[0];
		}
        IEnumerable<Master.EquipElement> list =
			from n in this.m_masterData.regi
			where n != null && n.power != 0
			select n;
		return list.ToArray ();
	}

	/// <summary>
	/// 状態異常状態による補正値の配列
	/// </summary>
	/// <returns>The infl list.</returns>
	public Master.EquipElement[] GetInflList()
	{
		if (m_masterData.infl == null) {
			return new Master.EquipElement[0];
		}

        IEnumerable<Master.EquipElement> list =
			from n in this.m_masterData.infl
			where n != null && n.power != 0
			select n;
		return list.ToArray ();
	}

	/// <summary>
	/// 公差による補正値の配列
	/// </summary>
	/// <returns>The tolerance list.</returns>
	public Master.EquipElement[] GetToleranceList()
	{
		if (m_masterData.tole == null) {
			return new Master.EquipElement[0];
		}

        IEnumerable<Master.EquipElement> list =
			from n in this.m_masterData.tole
			where n != null && n.power != 0
			select n;
		return list.ToArray ();
	}

	/// <summary>
	/// 指定レベルに対するパラメータ情報
	/// </summary>
	/// <returns>The level info.</returns>
	/// <param name="level">Level.</param>
	public Master.LevelInfo GetLevelInfo (int level = 0)
	{
		// Zero or negative means the item's own level and reuses the cached LevelInfo; any
		// positive level is looked up fresh each call.
		if (level <= 0) {
			return LevelInfo;
		}

		return MasterData.Equip.GetLevelInfo(m_masterData, level);
	}

	public int GetExpNow() {															// 現在の経験値を取得する
		// Experience gained within the current level. Example: a total level_exp of 1250 with a
		// level base of 1000 gives 250.
		return this.m_userData.level_exp - GetExpLevelBase();
	}
	public int GetExpLevelBase(int level = 0)	{										// 指定レベルの基準経験値を得る
		var equipInfo = GetLevelInfo (level);
		return equipInfo != null ? equipInfo.exp : 0;
	}

	/// <summary>
	/// 指定レベルに対する次のレベルの経験値
	/// </summary>
	/// <returns>The exp nextbase.</returns>
	/// <param name="level">Level.</param>
	/// <param name="bOver">If set to <c>true</c> b over.</param>
	public int GetExpNext (int level = 0, bool bOver = false){
		// Example: at level 5 with cap 10, a base of 1000 for level 5 and 1600 for level 6 gives
		// 600. The result is 0 at or above the cap when bOver is false, and also when no level 6
		// entry exists.
		int nextExp = GetExpNextBase (level, bOver);
		if( 0 >= nextExp ){
			return 0;
		}
		var equipInfo = GetLevelInfo (level);
		if (equipInfo == null) {
			return 0;
		}
		return nextExp - equipInfo.exp;
	}

	/// <summary>
	/// 指定レベルに対する次のレベルの経験値を返す
	/// </summary>
	/// <returns>The exp nextbase.</returns>
	/// <param name="level">Level.</param>
	/// <param name="bOver">If set to <c>true</c> b over.</param>
	public int GetExpNextBase (int level, bool bOver = false)
	{
		// Level 0 or below means the item's own level.
		if (0 >= level) {
			level = this.m_userData.level;
		}
		// bOver lets callers read the next level's base beyond level_cap; without it, the cap
		// level and above report 0.
		if (!bOver && level >= this.m_userData.level_cap) {
			return 0;
		}

		return GetExpLevelBase (level + 1);
	}

	/// <summary>
	/// IDの取得
	/// </summary>
	/// <returns>The I.</returns>
	public long GetID()
	{
		return m_userData.id;
	}

	public VendItemCounts GetVendItems()
	{
		var counts = new VendItemCounts ();
		// Keys 7 and 11 hold the two vend counts; SafeAddItem drops any count below 1, so the
		// dictionary may have fewer entries.
		counts.SafeAddItem (7, m_userData.vend_compose);
		counts.SafeAddItem(11,  m_userData.vend_whale);
		return counts;
	}

	public class VendItemCounts
	{
		public Dictionary<int, int> item = new Dictionary<int, int>();
		public Dictionary<int, int> mateirl = new Dictionary<int, int>();

		public VendItemCounts()
		{
		}

		public void SafeAddItem(int key, int count)
		{
			// A count of zero or below leaves the dictionary unchanged; otherwise count is added
			// to the existing entry for the key or becomes a new entry.
			if( count < 1 ){
				return;
			}
			if( item.ContainsKey(key) ){
				item[key] += count;
			}else{
				item.Add(key, count);
			}
		}
	}	

	//---------------------------------------
	// キャラに装備している場合のIDリスト作成
	//---------------------------------------
    // 部隊情報とキャラのマイセット情報を元にして、装備リストを作成する
    public static Dictionary<long, bool> GetEquipingList()
	{
		// Every value is true, and the list constructor only tests ContainsKey. Indexer assignment
		// instead of Add lets the same id appear in several slots or sets without throwing.
		Dictionary<long, bool> hash = new Dictionary<long, bool>();
		foreach(var party in GameStateManager.Party.list){
			foreach (var chara in party.chara) {
				hash [chara.equip.wpn_m] = true;
				hash [chara.equip.wpn_s] = true;
				hash [chara.equip.head] = true;
				hash [chara.equip.body] = true;
				hash [chara.equip.acce_1] = true;
				hash [chara.equip.acce_2] = true;
			}
		}
		foreach (var chara in GameStateManager.CharaList.list) {
			foreach (var equip in chara.equip_myset) {
				hash [equip.wpn_m] = true;
				hash [equip.wpn_s] = true;
				hash [equip.head] = true;
				hash [equip.body] = true;
				hash [equip.acce_1] = true;
				hash [equip.acce_2] = true;
			}
		}
		return hash;
	}
}

public class UserEquipItemList : List<UserEquipItem>{
#region 初期化
	public UserEquipItemList()
	{
	}
	public UserEquipItemList(InventoryEquipInfo[] listUser, Master.EquipInfo[] listMaster = null)
	{
		// A null master list defaults to the full equip master.
		if (null == listMaster) {
			listMaster = MasterData.Equip.list;
		}

		Dictionary<long, bool>		equipingHash  = UserEquipItem.GetEquipingList();								// 装備情報
		// ToDictionary throws if two master entries share a cn. Inventory entries whose cn is not
		// in the master are skipped, so the list can be shorter than listUser.
		Dictionary<int, Master.EquipInfo> masterHash = listMaster.ToDictionary(n => n.cn, n => n);					// マスターデータ用の辞書
		Master.EquipInfo equipMaster = null;
		bool isEquiping = false;
		foreach (var item in listUser) {
			if( masterHash != null && masterHash.TryGetValue(item.cn, out equipMaster) ){							// マスターデータの取得、存在確認
				isEquiping = equipingHash.ContainsKey(item.id);														// 装備中かどうかを装備情報から確認
				this.Add(new UserEquipItem(equipMaster, item, isEquiping));											// 装備品を１レコードずつ追加
			}
		}
	}
#endregion
	
	//----------------------------------------------------
	// クラスのリストをAPIレスポンスから作成します
	//----------------------------------------------------
	// ユーザが所有している装備品のリストを作成する
	public static UserEquipItemList CreateList() {
		// A null inventory or an empty equip array yields an empty list rather than null.
		if (GameStateManager.Inventory != null && 0 < GameStateManager.Inventory.equip.Length) {
		    return new UserEquipItemList(GameStateManager.Inventory.equip);
		} else {
		    return new UserEquipItemList();	// カラの場合もあります
		}
	}

	public UserEquipItem FindID(long id)
	{
		// Linear search that returns the first item with this id, or null if none matches.
		return this.Find(x => x.GetID() == id);
	}
}
