/*
 * In-game word rows, each a cn and a name, held in one list.
 */
namespace Master {
	/// <summary>
	/// ゲーム中の言葉
	/// </summary>
	public class WordInfo {
		public int cn { set; get; }
		public string name { set; get; }
	}

	public class MasterWord : MasterBase {
		public WordInfo[] list { set; get; }
	}
}
