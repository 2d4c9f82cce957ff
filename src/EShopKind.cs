//---------------------------------------------
/// <summary>
/// ショップ種別
/// </summary>
public enum EShopKind	
{
	/// <summary>
	/// Explicit values start at 1, so 0 is not a named kind.
	/// </summary>
	ePURCHACE		= 1,				// 通常課金
	eTRADE_ITEM		= 2,				// 通常強化アイテム
	eTRADE_EQUIP	= 3,				// 通常武器
	eEVENT_PURCHACE	= 4,				// イベント課金
	eEVENT_TRADE_ITEM	= 5,			// イベント強化アイテム
	eEVENT_TRADE_EQUIP	= 6,			// イベント武器
	ePURCHASE_EXTENSION	   = 7,
	eEVENT_PURCHASE_EXTENSION = 8,
	ePURCHASE_AI = 9,
	eEVENT_PURCHASE_AI = 10,
	ePURCHASE_EQUIPMIX = 11,
	/// <summary>
	/// Both this and eEVOLUTION_ITEM equal 12, so they compare equal and cannot both be case labels
	/// in one switch.
	/// </summary>
	eEVENT_PURCHASE_EQUIPMIX = 12,
	eEVOLUTION_ITEM	= 12,
	eTRADE_MONEY	= eTRADE_EQUIP,			// 武器交換所（通常）
	eCATALIST		= eEVENT_TRADE_EQUIP,	// 武器交換所（イベント）
}
