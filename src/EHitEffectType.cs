/// <summary>
/// Hit effect types numbered 0 to 6; eNONE is zero and eFLICK is six.
/// </summary>
public enum EHitEffectType
{
	eNONE,
	eSLASH,
	eSTRIKE,
	eTHRUST,
	eSHOOTING,
	eMAGIC,
	eFLICK
}
