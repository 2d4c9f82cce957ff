/// <summary>
/// The choice a popup or a request ends with. The numbers are the ones the server sends as a
/// popup button's action, so a button's action maps straight onto a member.
/// </summary>
public enum EAction
{
	eNONE = 0,		// 未選択
	ePROGRESS = 1,	// 進む(成功・はい)
	eRETRY = 2,		// 再試行
	eCANCEL = 3,	// キャンセル(いいえ)
	eOPENURL = 4,	// URLを開く
	ePURCHASE = 5,	// 購入する
	eTITLE = 6,		// タイトルに戻る
	eDISP = 7,		// 表示のみ
}
