/// <summary>
/// 物理属性 (攻撃手段). The value is the attribute of Master.EquipType and the row and column of
/// the style tables in BattleDefine, in the order of EEquipKind's weapon kinds.
/// </summary>
public enum EAttackType
{
	eNONE,
	eSLASH,		// 斬
	eSTRIKE,	// 打
	eTHRUST,	// 突
	eSHOOTING,	// 射
	eMAGIC,		// 魔
}
