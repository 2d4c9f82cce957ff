/*
 * Keeps added element rows, each a cn and a name, in one array.
 */
namespace Master {
	/// <summary>
	/// 付加属性
	/// </summary>
	public class ElementInfo {
		public int cn { set; get; }
		public string name { set; get; }
	}

	public class MasterElement : MasterBase {
		public ElementInfo[] list { set; get; }
	}
}
