/*
 * Landform rows, each a cn and a name, held in one list.
 */
namespace Master {
	/// <summary>
	/// 地形
	/// </summary>
	public class LandformInfo {
		public int cn { set; get; }
		public string name { set; get; }
	}

	public class MasterLandform : MasterBase {
		public LandformInfo[] list { set; get; }
	}
}
