/*
 * Serial code entries, each with a cn, name, url and an open period, held in one list.
 */
namespace Master {
	/// <summary>
	/// シリアルコードの入力先 (期間は null なら無期限)
	/// </summary>
	public class Serialcode {
		public int cn { set; get; }
		public string name { set; get; }
		public string url { set; get; }
		public string open_date { set; get; }
		public string close_date { set; get; }
	}

	public class MasterSerialcode : MasterBase {
		public Serialcode[] list { set; get; }
	}
}
