/// <summary>
/// シーンIDを表すenum
/// </summary>
public enum ESceneID
{
	/// <summary>
	/// eTITLE is 0, so a default ESceneID is the title screen; members are used by position.
	/// </summary>
	eTITLE,				// タイトル画面
	eHOME,				// ホーム画面
	eADV,				// アドベンチャーパート
	eBATTLE,			// バトルパート
	eSHOP,				// ショップ画面
	eFIELDMAP,			// フィールドマップ
	eWORLDMAP,			// ワールドマップ
	eDOWNLOAD,			// ダウンロード
	eLOGIN,				// ログイン
	eBATTLE_RESULT,		// バトルリザルト
	ePARTYSELECT,		// 出撃メンバー選択
	eCORRELATIONDIAGRAM,// 相性表
	ePARTYEDIT,			// 出撃メンバー編成
	eEQUIP,				// 装備画面
	eWHALE,				// 課金画面
	eEQUIPMIX,			// 装備カスタム
	eEQUIPSELL,			// 装備売却
	eLOGINBONUS,		// ログインボーナス画面
	eQUESTRESULT,		// クエストリザルト
	eEQUIPMIXROOT,		// 装備カスタム候補表示
	eLOADADV,			// ADVロード中
	eQUESTRESULTCARD,	// クエストリザルト演出
	eLOADBATTLE,		// バトルロード中
	eLOGO,				// ロゴ
	eMOVIE,				// ムービー
	eEQUIPEVOL,
	eEQUIPCREATOR,		// 装備製作（Pスクエア内）	
	eRELEASEBATTLE,
	eRANKING,			// ランキング
	/// <summary>
	/// Total of the real scenes (29) while kept last; it is not a loadable scene.
	/// </summary>
	eSCENE_NUM,			// 総数
}
