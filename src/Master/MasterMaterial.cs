namespace Master {
	public class MaterialInfo {
		public int cn { set; get; }
		public string name { set; get; }
		public string detail { set; get; }
		public int rarity { set; get; }

		// 売却時の内容 (MasterVend)
		public int vend_cn { set; get; }
	}

	public class MasterMaterial : MasterBase {
		public MaterialInfo[] list { set; get; }


		/// <summary>
		/// Returns the first material with this cn, or null. The list must be loaded.
		/// </summary>
		public MaterialInfo Find( int cn ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].cn == cn ) {
					return list[ i ];
				}
			}

			return null;
		}
	}
}
