/// <summary>
/// api.status of a reply. Screens read further positive codes as numbers (2: purchase granted,
/// 4: not enough AP), so the error state is kept out of that range.
/// </summary>
public enum EAPIState
{
	eERROR = -1,	// エラー
	eUNDEFINED = 0,	// 未定義
	eSUCCESS = 1,	// 正常
}
