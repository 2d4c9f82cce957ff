//---------------------------------------------
/// <summary>
/// スキルタイプ
/// </summary>
public enum ESkillType
{
	/// <summary>
	/// eNONE is 0, the default; later members take 1 through 7.
	/// </summary>
	eNONE = 0,
	eATTACK,
	eHEAL,
	eATTACK_DRAIN,
	eATK_UP,
	eDEF_UP,
	eHEAL_RIVIVAL,
	eATTACK_WEAPONBREAK,
}
