/*
 * Character positions; eMAX equals 5, the count of members before it.
 */
namespace ADV{
	//	キャラクターのポジション
	public enum EPosition{
		eCENTER,
		eLEFT,
		eRIGHT,
		eOUT_LEFT,
		eOUT_RIGHT,
		eMAX,
	}
}
