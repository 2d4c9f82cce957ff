public class ShopHistoryInfo {
	/// <summary>
	/// 商品cn
	/// </summary>
	public int com_cn { get; set; }
	/// <summary>
	/// 回数
	/// </summary>
	public int com_count { get; set; }
}

/// <summary>
/// ショップ購入履歴
/// </summary>
public class ShopHistory {
	public ShopHistoryInfo[] list { get; set; }

	/// <summary>
	/// Returns the first entry for this product cn, or null if it was never bought.
	/// </summary>
	public ShopHistoryInfo Find(int cn) {
		foreach (var it in list) {
			if (it.com_cn == cn) {
				return it;
			}
		}
		return null;
	}
}
