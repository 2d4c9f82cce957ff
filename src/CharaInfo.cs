/*
 * Per-character state owned by the player: level, experience, affection, loan status and numbered
 * equipment presets. CharaInfoList wraps the whole list for lookup by cn and for counting playable
 * characters.
 */
using System.Collections.Generic;

public class CharaInfo {
	public CharaInfo() {

	}


	//キャラ
	public int cn { set; get; }
	
	//レベル
	public int level { set; get; }

	//レベルリミット
	public int level_cap { set; get; }

	//レベルアップまでの経験値
	public int level_exp { set; get; }

	//　親愛度
	public int friendly { set; get; }

	//　行動値
	public int behavior { set; get; }

	// 所持・貸出可能
	public int playable { set; get; }

	// 期間有効
	public int extend { set; get; }

	// 有効期限
	public string extend_expire { set; get; }

	// 装備プリセット
	public List<CharaEquipTemplate> equip_myset { set; get; }


	/// <summary>
	/// Returns the first preset whose no matches, or null. equip_myset must not be null, because it
	/// is read without a check.
	/// </summary>
	public CharaEquipTemplate FindMyset( int no ) {
		for ( int i = 0; i < equip_myset.Count; i++ ) {
			if ( no == equip_myset[ i ].no ) {
				return equip_myset[ i ];
			}
		}

		return null;
	}


	// ソート用
	public static int Compare( CharaInfo x, CharaInfo y ) {
		// Sorts by ascending cn. For example, cn 3 against cn 7 gives -4, so 3 comes first.
		return x.cn - y.cn;
	}
}


public class CharaInfoList {
	public CharaInfoList() {
	}


	public List<CharaInfo> list { set; get; }


	public CharaInfo Find( int cn ) {
		if ( list != null ) {
			foreach ( CharaInfo info in list ) {
				if ( cn == info.cn ) {
					return info;
				}
			}
		}

		return null;
	}


	/// <summary>
	/// Counts the characters with a positive playable value. A null list gives 0.
	/// </summary>
	public int GetPlayableNum() {
		int result = 0;

		if ( list != null ) {
			foreach ( CharaInfo info in list ) {
				if ( 0 < info.playable ) {
					result++;	
				}
			}
		}

		return result;
	}
}
