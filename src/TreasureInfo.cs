using System.Collections.Generic;

/// <summary>
/// 神盃情報
/// </summary>
public class TreasureInfo {
	/// <summary>
	/// 盃cn
	/// </summary>
	public int cn { get; set; }

	/// <summary>
	/// 残り回数
	/// </summary>
	public int count { get; set; }
}

/// <summary>
/// Remaining counts for each cup cn.
/// </summary>
public class TreasureInfoList {
	/// <summary>
	/// 神盃情報
	/// </summary>
	public List<TreasureInfo> list { get; set; }
}
