using System.Collections.Generic;

/// <summary>
/// 他プレイヤーの持ち物(1件)
/// </summary>
public class ContainerItem {
	/// <summary>
	/// アイテムCN
	/// </summary>
	public int item_cn { get; set; }
}

/// <summary>
/// 他プレイヤーの持ち物 (サポートで借りられる地図など)
/// </summary>
public class ContainerInfo {
	public List<ContainerItem> item { get; set; }
}
