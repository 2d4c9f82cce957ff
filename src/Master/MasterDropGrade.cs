/*
 * Keeps drop grade rows, each a cn and a name, in a plain array.
 */
namespace Master {
	/// <summary>
	/// ドロップグレード (宝箱の色)
	/// </summary>
	public class DropGradeInfo {
		public int cn { set; get; }
		public string name { set; get; }
	}

	public class MasterDropGrade : MasterBase {
		public DropGradeInfo[] list { set; get; }
	}
}
