/// <summary>
/// ランキングに載るプレイヤー(1人)
/// </summary>
public class RankingUser {
	/// <summary>
	/// 順位
	/// </summary>
	public int rank { get; set; }

	/// <summary>
	/// ポイント
	/// </summary>
	public int point { get; set; }

	/// <summary>
	/// ユーザーID
	/// </summary>
	public int user_id { get; set; }

	/// <summary>
	/// プレイヤー名
	/// </summary>
	public string user_name { get; set; }

	/// <summary>
	/// 代表キャラ
	/// </summary>
	public MainUnit chara { get; set; }
}

/// <summary>
/// ランキング(1件)の自分の状況
/// </summary>
public class RankingInfo {
	/// <summary>
	/// ランキングCN
	/// </summary>
	public int ranking_cn { get; set; }

	/// <summary>
	/// 状態 (開催中 ERankingOpenState / 終了後 ERankingCloseState)
	/// </summary>
	public int status { get; set; }

	public int my_rank { get; set; }
	public int my_point { get; set; }

	/// <summary>
	/// 今回獲得したポイント
	/// </summary>
	public int get_point { get; set; }

	/// <summary>
	/// 所持ポイント
	/// </summary>
	public int have_point { get; set; }

	/// <summary>
	/// 次の順位とそのポイント
	/// </summary>
	public int next_rank { get; set; }
	public int next_point { get; set; }

	public RankingUser[] top_ranking { get; set; }
	public RankingUser[] my_ranking { get; set; }
	public RankingUser[] friend_ranking { get; set; }
}

/// <summary>
/// ランキング一覧
/// </summary>
public class RankingInfoList {
	public RankingInfo[] list { get; set; }

	/// <summary>
	/// The state of ranking cn, or null.
	/// </summary>
	public RankingInfo Find( int cn ) {
		if ( list != null ) {
			foreach ( var info in list ) {
				if ( info.ranking_cn == cn ) {
					return info;
				}
			}
		}
		return null;
	}
}
