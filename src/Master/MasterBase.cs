namespace Master {
	public class MasterBase {
		public MasterBase() {
			// The version is "0" until the loaded data sets it.
			ver = "0";
		}


		/// <summary>
		/// マスタ識別(version の設定なしで　初期値0)
		/// </summary>
		public string ver { set; get; }
	}
}
