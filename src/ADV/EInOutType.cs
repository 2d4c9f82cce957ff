/*
 * Chooses fade or move; eIO aliases eFADE, so both equal 0.
 */
namespace ADV{
	public enum EInOutType{
		eFADE,
		eMOVE,
		eIO = eFADE,	// 出入りはフェード
	};
}
