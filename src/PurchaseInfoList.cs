/// <summary>
/// 課金商品(1件)
/// </summary>
public class PurchaseInfo {
	/// <summary>
	/// 商品CN
	/// </summary>
	public int cn { get; set; }

	/// <summary>
	/// ストアの商品ID
	/// </summary>
	public string product_id { get; set; }

	public string name { get; set; }
	public string detail { get; set; }

	/// <summary>
	/// アイコン (アイテムCN)
	/// </summary>
	public int icon { get; set; }

	/// <summary>
	/// 表示フラグ (0: 表示しない)
	/// </summary>
	public int disp_flg { get; set; }

	/// <summary>
	/// 価格 (円) : ストアの価格で上書きされる
	/// </summary>
	public int yen { get; set; }

	/// <summary>
	/// ストアの価格
	/// </summary>
	public int price { get; set; }

	/// <summary>
	/// ストアの価格表示
	/// </summary>
	public string priceText { get; set; }
}

/// <summary>
/// 課金商品一覧
/// </summary>
public class PurchaseInfoList {
	public PurchaseInfo[] list { get; set; }

	/// <summary>
	/// The store product ids, in list order, for the store's inventory query.
	/// </summary>
	public string[] GetProductIDList() {
		if ( list == null ) {
			return new string[ 0 ];
		}
		string[] ids = new string[ list.Length ];
		for ( int i = 0; i < list.Length; i++ ) {
			ids[ i ] = list[ i ].product_id;
		}
		return ids;
	}
}
