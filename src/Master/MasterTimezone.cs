/*
 * Time zone rows, each a cn and a name, held in one list.
 */
namespace Master {
	/// <summary>
	/// 時間帯
	/// </summary>
	public class TimezoneInfo {
		public int cn { set; get; }
		public string name { set; get; }
	}

	public class MasterTimezone : MasterBase {
		public TimezoneInfo[] list { set; get; }
	}
}
