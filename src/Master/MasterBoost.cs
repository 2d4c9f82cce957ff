/*
 * Boost master data. list holds the individual boosts (cn, type, name, detail, duration) and a
 * separate table describes each boost type with its text and icon cn. MasterBoost looks up a boost
 * by cn or by type, and a type entry by its type value.
 */
namespace Master {
	public class BoostInfo {
		public BoostInfo() {

		}


		/// <summary>
		/// 増幅CN
		/// </summary>
		public int cn { set ; get; }

		public int type { set; get; }

		/// <summary>
		/// 増幅名
		/// </summary>
		public string name { set; get; }

		/// <summary>
		/// 増幅効果
		/// </summary>
		public string detail { set; get; }

		/// <summary>
		/// 効果時間
		/// </summary>
		public int expire { set; get; }
	};

	public class BoostType {
		public BoostType() {

		}


		public int type { set; get; }
		public string detail { set; get; }
		public int icon_cn { set; get; }
	};

	/// <summary>
	/// Both list and type must be loaded before any lookup, because neither is checked for null.
	/// </summary>
	public class MasterBoost : MasterBase {
		public MasterBoost() {
		}


		public BoostInfo[] list { set; get; }

		public BoostType[] type { set; get; }


		public BoostInfo Find( int cn ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].cn == cn ) {
					return list[ i ];
				}
			}

			return null;
		}


		/// <summary>
		/// Returns only the first boost of this type. Later boosts that share the type cannot be
		/// reached through this method.
		/// </summary>
		public BoostInfo FindByType( int type ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].type == type ) {
					return list[ i ];
				}
			}

			return null;
		}


		/// <summary>
		/// Searches the type table, not list. The parameter is named _type so it does not clash
		/// with the type property being searched.
		/// </summary>
		public BoostType FindType( int _type ) {
			for ( int i = 0; i < type.Length; i++ ) {
				if ( type[ i ].type == _type ) {
					return type[ i ];
				}
			}

			return null;
		}
	}
}
