/// <summary>
/// アセットのダウンロードタイミング（VersionData.timing の値）
/// 0 is no timing: such a file is fetched at the title when required, or on demand by its path.
/// </summary>
public enum EAssetDownloadTiming
{
	eADV = 1,		// ADV開始前
	eBATTLE,		// バトル開始前
	eOPENING,		// オープニングムービー再生前
}
