/*
 * Two name plate kinds: eMOB is 0 and eMAIN is 1.
 */
namespace ADV{
	public enum ENamePlateType{
		eMOB,
		eMAIN,
	};
}
