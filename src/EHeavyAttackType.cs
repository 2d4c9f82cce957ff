/// <summary>
/// Heavy attack types numbered 0 to 4; eFLICK_UP is zero and so is the default.
/// </summary>
public enum EHeavyAttackType
{
	eFLICK_UP,
	eFLICK_LEFT,
	eFLICK_DOWN,
	eBARRAGE,
	eCHARGE
}
