/*
 * Attribute master data with a cn, a name and a detail text, searchable by cn.
 */
namespace Master {
	public class AttributeInfo {
		public AttributeInfo() {

		}


		public int cn { set; get; }
		public string name { set; get; }
		public string detail { set; get; }
	};

	public class MasterAttribute : MasterBase {
		public MasterAttribute() {
		}
		
		public AttributeInfo[] list { set; get; }
		


		/// <summary>
		/// Linear search that returns the first attribute with this cn, or null. list must be
		/// loaded before the call.
		/// </summary>
		public AttributeInfo Find( int cn ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( cn == list[ i ].cn ) {
					return list[ i ];
				}
			}

			return null;
		}
	}
}
