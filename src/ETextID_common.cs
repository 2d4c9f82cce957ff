//---------------------------------------------
/// <summary>
/// 人魔共通メッセージ テキストID
/// </summary>
public enum ETextID_common
{
	/// <summary>
	/// These values start at 0 and are text IDs, so each must match its entry in the common message
	/// table.
	/// </summary>
	eGACHA_LOTTERY_CONFIRM	=	0,		// ガチャ抽選確認
	eBUY_ITEM_CONFIRM		=	1,		// アイテム購入確認
	eBUY_ITEM_SUCCESS		=	2,		// アイテム購入成功
	eINVENTORY_EXTENSION_CONFIRM	=	3,		// 持ち物拡張確認
	eINVENTORY_EXTENSION_SUCCESS	=	4,		// 持ち物拡張成功
	eBUY_WHALE_CONFIRM		=	5,		// クラウンコイン購入確認
	eMAINSTORY_CONTINUE		=	6,		// メインストーリー続く画面
	eREVIEW_ANNOUNCE		=	7,		// レビュー促進
}
