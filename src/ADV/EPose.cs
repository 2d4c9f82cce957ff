/*
 * Pose choices with implicit values 0 to 2 in declared order.
 */
namespace ADV{
	public enum EPose{
		eDEFAULT,
		eDEFAULT2,
		eOVER_REACTION,
	}
}
