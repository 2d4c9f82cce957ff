using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// キャラクター情報の処理のラッパー
/// </summary>
public class UserCharacterInfo
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="masterData">キャラクターマスターデータ</param>
	/// <param name="userData">ユーザーごとのキャラクター情報</param>
	public UserCharacterInfo (Master.CharaInfo masterData, CharaInfo userData)
	{
		m_masterData = masterData;
		m_userData = userData;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="userData">ユーザーごとのキャラクター情報</param>
	public UserCharacterInfo (CharaInfo userData)
	{
		// Master data is looked up by cn here; it may be null if the master has no entry.
		m_userData = userData;
		// GameStateのキャラクター情報とキャラクターマスターデータを管理しやすくするため
		m_masterData = MasterData.Chara.Find(m_userData.cn);
	}

	/// <summary>
	/// 現在のレベル情報
	/// </summary>
	public Master.LevelInfo LevelInfo {
		get{
			// Cached on first read and never refreshed, so a level change on m_userData is not
			// seen through this property.
			if( m_levelInfo == null ) {
				 m_levelInfo  = GetLevelInfo();
			}
			return m_levelInfo;
		}
	}

	/// <summary>
	/// 現在のレベルの攻撃力
	/// </summary>
	public int atk{
		get{
			// Stats are 0 when no level info exists for the current level.
			return LevelInfo != null ? LevelInfo.atk : 0;
		}
	}

	/// <summary>
	/// 現在のレベルの防御力
	/// </summary>
	public int def{
		get{
			return LevelInfo != null ? LevelInfo.def : 0;
		}
	}

	/// <summary>
	/// 現在のレベルのHP
	/// </summary>
	public int hp{
		get{
			return LevelInfo != null ? LevelInfo.hp : 0;
		}
	}
    public int equip_capa
    {
        get
        {
            return LevelInfo != null ? LevelInfo.equip_capacity : 0;
        }
    }

	/// <summary>
	/// GameStateからcatalogNoを元にキャラクター情報を探す
	/// </summary>
	/// <returns>カタログNoを元にキャラクター情報を探して返す</returns>
	public static UserCharacterInfo Find (int cn)
	{
		// ユーザデータにあるキャラのみ対象のため該当キャラがない場合は処理を抜ける
		CharaInfo userData = GameStateManager.CharaList.Find( cn );
		if( userData == null ) {
			return null;
		}
		// マスターデータにあるキャラのみ対象のためマスターデータに付属してなかったら処理を抜ける
		Master.CharaInfo masterData = MasterData.Chara.Find(userData.cn);
		if( masterData == null ) {
			return null;
		}
		return new UserCharacterInfo(masterData, userData);
	}

	/// <summary>
	/// 現在のレベルのレベル情報を取得する
	/// </summary>
	/// <returns>レベル情報</returns>
	public Master.LevelInfo GetLevelInfo() {
		return m_masterData.GetLevelInfo( m_userData.level );
	}

	/// <summary>
	/// 必要経験値取得
	/// </summary>
	/// <returns>次レベルまで必要な値を返す 最高レベルだったら 0</returns>
	public int GetExpNext( int level = 0 ) {
		// A level of 0 or less means the character's current level.
		if( level <= 0 ) {
			level = m_userData.level;
		}
		Master.LevelInfo currentLevel	= m_masterData.GetLevelInfo( level );
		Master.LevelInfo nextLevel		= m_masterData.GetLevelInfo( level + 1 );

		if( currentLevel == null
		 || nextLevel == null ) {
			return 0;
		}

		// Difference in total exp between the two levels; at max level there is no next level and
		// 0 is returned.
		return nextLevel.exp - currentLevel.exp;
	}

	/// <summary>
	/// 経験値を加算したのならキャラは何ランクになるのか教えて下さい
	/// </summary>
	/// <param name="addExp">経験値</param>
	/// <returns>加算後のレベルを返す</returns>
	public int GetLevelByAddExp(int addExp) {
		// Adds to the exp the character already has.
		return GetLevelByTotalExp( m_userData.level_exp + addExp );
	}

	/// <summary>
	/// 最終的な経験値があったならキャラは何ランクになるのか教えて下さい
	/// </summary>
	/// <returns>その経験値でのレベルを返す</returns>
	public int GetLevelByTotalExp( int totalExp ) {
		return	m_masterData.GetLevelByExp( totalExp );
	}

	/// <summary>
	/// アビリティリストを取得
	/// </summary>
	/// <returns>キャラのアビリティ情報を返す</returns>
	public List<Master.AbilityInfo> GetAbilityList() {
		List<Master.AbilityInfo> list = new List<Master.AbilityInfo>();
		// Ability numbers missing from the master are skipped, so the list can be shorter than the
		// master list.
		foreach(CatalogNo c in m_masterData.ability) {
			Master.AbilityInfo	a = MasterData.Ability.Find(c.cn);
			if( a == null ) {
				continue;
			}
			list.Add(a);
		}
		return list;
	}

	/// <summary>
	/// キャラクターマスタデータ
	/// </summary>
	public Master.CharaInfo	m_masterData;	// キャラマスタデータから情報
	/// <summary>
	/// ユーザーごとのキャラクター情報
	/// </summary>
	public CharaInfo		m_userData;		// 売カタログ番号経験値など

	/// <summary>
	/// レベル情報
	/// </summary>
	private	Master.LevelInfo	m_levelInfo;
}
