namespace Master {
	/// <summary>
	/// One part of a price: count of item cn.
	/// </summary>
	public class PriceItem {
		public int cn { set; get; }
		public int count { set; get; }
	}

	public class PriceInfo {
		public int cn { set; get; }
		public PriceItem[] item { set; get; }
	}

	public class MasterPrice : MasterBase {
		public PriceInfo[] list { set; get; }


		/// <summary>
		/// Returns the first price with this cn, or null. The list must be loaded.
		/// </summary>
		public PriceInfo Find( int cn ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].cn == cn ) {
					return list[ i ];
				}
			}

			return null;
		}
	}
}
