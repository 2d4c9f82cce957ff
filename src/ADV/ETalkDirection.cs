/*
 * Talk directions eCENTER, eLEFT and eRIGHT, valued 0, 1 and 2.
 */
namespace ADV{
	public enum ETalkDirection{
		eCENTER,
		eLEFT,
		eRIGHT,
	}
}
