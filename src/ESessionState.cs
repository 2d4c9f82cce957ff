/// <summary>
/// ====================================
/// [概 要] セッション管理
/// [詳 細] 
/// [備 考] 自動生成
///         デザイナー修正不可
/// ====================================
/// </summary>
public enum ESessionState
{
	/// <summary>
	/// Numbering starts at 1, so default(ESessionState), 0, is not a named state and needs separate
	/// handling.
	/// </summary>
	eSUCCESS		= 1,	// オール成功
	eRESET			= 2,	// リトライ不可
	eSES_ERROR		= 3,	// セッションドロップ
	eERROR			= 4,	// オール失敗
}
