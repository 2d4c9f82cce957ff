namespace Master {
	/// <summary>
	/// What a sale gives: cn and count of an item.
	/// </summary>
	public class VendItem {
		public int cn { set; get; }
		public int count { set; get; }
	}

	public class VendInfo {
		public int cn { set; get; }
		public VendItem[] item { set; get; }


		/// <summary>
		/// What the sale gives of item cn, or null.
		/// </summary>
		public VendItem FindItem( int cn ) {
			for ( int i = 0; i < item.Length; i++ ) {
				if ( item[ i ].cn == cn ) {
					return item[ i ];
				}
			}

			return null;
		}
	}

	public class MasterVend : MasterBase {
		public VendInfo[] list { set; get; }


		/// <summary>
		/// Returns the first entry with this cn, or null. The list must be loaded.
		/// </summary>
		public VendInfo Find( int cn ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].cn == cn ) {
					return list[ i ];
				}
			}

			return null;
		}
	}
}
