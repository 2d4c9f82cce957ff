/*
 * Lists character expression choices, valued 0 to 8 in declared order.
 */
namespace ADV{
	public enum EEmotion{
		eDEFAULT,
		eGLAD,
		eSAD,
		eANGRY,
		eSURPRISED,
		eSHY,
		eDEFAULT2,
		eUNIQUE1,
		eUNIQUE2,
	}
}
