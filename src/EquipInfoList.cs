/// <summary>
/// 装備(1部位) : 他プレイヤーのキャラの装備
/// </summary>
public class EquipItemInfo {
	/// <summary>
	/// 装備CN (0: なし)
	/// </summary>
	public int cn { get; set; }

	/// <summary>
	/// レベル
	/// </summary>
	public int level { get; set; }

	/// <summary>
	/// 修正石CN (0: なし)
	/// </summary>
	public int modifier { get; set; }
}

/// <summary>
/// 装備一式 : 他プレイヤーのキャラの装備
/// </summary>
public class EquipInfoList {
	public EquipItemInfo wpn_m { get; set; }
	public EquipItemInfo wpn_s { get; set; }
	public EquipItemInfo head { get; set; }
	public EquipItemInfo body { get; set; }
	public EquipItemInfo acce1 { get; set; }
	public EquipItemInfo acce2 { get; set; }

	/// <summary>
	/// 何も装備していない一式（各部位 cn 0）
	/// </summary>
	public static EquipInfoList CreateEmpty() {
		return new EquipInfoList {
			wpn_m = new EquipItemInfo(), wpn_s = new EquipItemInfo(), head = new EquipItemInfo(),
			body = new EquipItemInfo(), acce1 = new EquipItemInfo(), acce2 = new EquipItemInfo(),
		};
	}
}
