using System.Collections.Generic;

/// <summary>
/// ミッション進行(1件)
/// </summary>
public class MissionClearInfo {
	/// <summary>
	/// ミッションCN
	/// </summary>
	public int cn { get; set; }

	/// <summary>
	/// 達成数
	/// </summary>
	public int mission_count { get; set; }

	/// <summary>
	/// クリア回数
	/// </summary>
	public int clear_count { get; set; }

	/// <summary>
	/// 報酬受取済み (0: 未受取)
	/// </summary>
	public int reward_get { get; set; }

	/// <summary>
	/// 終了日時
	/// </summary>
	public string close_date { get; set; }

	/// <summary>
	/// 表示終了日時
	/// </summary>
	public string view_end_date { get; set; }
}

/// <summary>
/// ミッション進行状況
/// </summary>
public class MissionState {
	public List<MissionClearInfo> list { get; set; }

	/// <summary>
	/// The progress of mission cn, or null when it has none.
	/// </summary>
	public MissionClearInfo Find( int cn ) {
		return ( list != null ) ? list.Find( x => x.cn == cn ) : null;
	}

	/// <summary>
	/// Cleared once it has at least one recorded clear.
	/// </summary>
	public bool IsClear( int cn ) {
		MissionClearInfo info = Find( cn );
		return ( info != null && 0 < info.clear_count );
	}
}
