//---------------------------------------------
/// <summary>
/// サーバー状態
/// </summary>
public enum EServerState
{
	/// <summary>
	/// eSTOP is 0, so an unset or default state reads as stopped rather than open.
	/// </summary>
	eSTOP = 0,						// 停止中
	eSTOP2,							// 停止中（緊急対応用）
	eMAINTENANCE,					// メンテ中
	eLIMITED,						// APP限定公開中
	eAPPLYING,						// APP審査中
	eOPEN,							// 公開中
}
