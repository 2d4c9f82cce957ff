/// <summary>
/// サーバーと共通の定義
/// </summary>
public static class GlobalDefine
{
	/// <summary>
	/// ショップ種別（ShopInfo.type、EShopKind と同じ値）
	/// </summary>
	public static class E_SHOP_TYPE
	{
		public const int SHOP_CHANGE_SALE	= (int)EShopKind.eTRADE_ITEM;		// 交換所（通常）
		public const int SHOP_EVENT			= (int)EShopKind.eEVENT_TRADE_ITEM;	// 交換所（イベント）
	}
}
