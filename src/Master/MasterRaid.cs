/*
 * Raid rows, each a cn and a name, held in one list.
 */
namespace Master {
	/// <summary>
	/// レイド
	/// </summary>
	public class RaidInfo {
		public int cn { set; get; }
		public string name { set; get; }
	}

	public class MasterRaid : MasterBase {
		public RaidInfo[] list { set; get; }
	}
}
