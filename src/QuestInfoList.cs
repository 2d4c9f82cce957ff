using System.Collections.Generic;

/// <summary>
/// バトルの進行(1件)
/// </summary>
public class QuestBattleInfo {
	/// <summary>
	/// クリア回数
	/// </summary>
	public int clear_count { get; set; }
}

/// <summary>
/// 章の進行(1件)
/// </summary>
public class QuestStatusInfo {
	/// <summary>
	/// 章番号 (1から)
	/// </summary>
	public int no { get; set; }

	/// <summary>
	/// クリア済み (0: 未クリア)
	/// </summary>
	public int clear { get; set; }

	/// <summary>
	/// 挑戦済み (0: 未挑戦)
	/// </summary>
	public int chal { get; set; }

	/// <summary>
	/// 章のバトルの進行
	/// </summary>
	public QuestBattleInfo[] battle { get; set; }
}

/// <summary>
/// クエストで取った宝箱(1件)
/// </summary>
public class QuestCollectInfo {
	/// <summary>
	/// 宝箱番号 (1から)
	/// </summary>
	public int no { get; set; }

	/// <summary>
	/// 取得数
	/// </summary>
	public int count { get; set; }
}

/// <summary>
/// クエストの進行(1件)
/// </summary>
public class QuestInfo {
	/// <summary>
	/// クエストCN
	/// </summary>
	public int cn { get; set; }

	/// <summary>
	/// クリア済み (0: 未クリア)
	/// </summary>
	public int clear { get; set; }

	/// <summary>
	/// 章の進行
	/// </summary>
	public QuestStatusInfo[] scenario { get; set; }

	/// <summary>
	/// 取った宝箱
	/// </summary>
	public QuestCollectInfo[] treasure { get; set; }

	/// <summary>
	/// The progress of section no, or null when it has not been played.
	/// </summary>
	public QuestStatusInfo GetSection( int no ) {
		if ( scenario != null ) {
			foreach ( var s in scenario ) {
				if ( s.no == no ) {
					return s;
				}
			}
		}
		return null;
	}
}

/// <summary>
/// 獲得ボーナス
/// </summary>
public class QuestBonusInfo {
	/// <summary>
	/// 倍率 (10000 で 1倍)
	/// </summary>
	public int power { get; set; }

	/// <summary>
	/// ボーナス前の値
	/// </summary>
	public int before { get; set; }

	/// <summary>
	/// ボーナスのアイコン (アイテムCN)
	/// </summary>
	public int icon_cn { get; set; }
}

/// <summary>
/// 獲得アイテム(1件)
/// </summary>
public class QuestItemInfo {
	public int cn { get; set; }
	public int count { get; set; }
}

/// <summary>
/// 戦闘のドロップ
/// </summary>
public class QuestDropInfo {
	public List<QuestItemInfo> item { get; set; }
	public QuestBonusInfo bonus { get; set; }
}

/// <summary>
/// 獲得報酬(1件)
/// </summary>
public class QuestRewardItem {
	public int cn { get; set; }
	public int count { get; set; }
	public QuestBonusInfo bonus { get; set; }
}

/// <summary>
/// 戦闘の報酬
/// </summary>
public class QuestRewardInfo {
	public List<QuestRewardItem> item { get; set; }
}

/// <summary>
/// クエストの進行状況
/// </summary>
public class QuestInfoList {
	/// <summary>
	/// 遊んだクエスト
	/// </summary>
	public List<QuestInfo> list { get; set; }

	/// <summary>
	/// 直前の戦闘のドロップ
	/// </summary>
	public QuestDropInfo drop2 { get; set; }

	/// <summary>
	/// 直前の戦闘の報酬
	/// </summary>
	public QuestRewardInfo reward { get; set; }

	/// <summary>
	/// The progress of quest cn, or null when it has not been played.
	/// </summary>
	public QuestInfo Find( int cn ) {
		return ( list != null ) ? list.Find( x => x.cn == cn ) : null;
	}

	/// <summary>
	/// クリアチェック
	/// </summary>
	public bool IsClear( int cn ) {
		QuestInfo info = Find( cn );
		return ( info != null && 0 < info.clear );
	}
}
