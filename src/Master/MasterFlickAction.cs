namespace Master {
	/// <summary>
	/// フリックアクション
	/// </summary>
	public class FlickData {
		public int cn { set; get; }
		public int type { set; get; }
		public string name { set; get; }
		public string detail { set; get; }

		// 必要ゲージ量
		public int gage { set; get; }
	}

	public class MasterFlickAction : MasterBase {
		public FlickData[] list { set; get; }


		/// <summary>
		/// Returns the first flick action with this cn, or null. The list must be loaded.
		/// </summary>
		public FlickData Find( int cn ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].cn == cn ) {
					return list[ i ];
				}
			}

			return null;
		}
	}
}
