//---------------------------------------------
/// <summary>
/// 環境エフェクト種別
/// </summary>
public enum ETerrainEffect
{
	/// <summary>
	/// eNONE is 0, the default; the four terrains take 1 through 4.
	/// </summary>
	eNONE = 0,
	eVOLCANO,
	eICEBERG,
	eDESERT,
	eCAVE,
}
