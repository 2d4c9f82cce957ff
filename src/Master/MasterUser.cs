namespace Master {
	/// <summary>
	/// One user rank: the total experience it starts at and what it allows.
	/// </summary>
	public class UserRankInfo {
		public int rank { set; get; }
		public int exp { set; get; }
		public int ap_max { set; get; }
		public int friend_max { set; get; }
		public int equip_capa { set; get; }
	}

	public class MasterUser : MasterBase {
		public int rank_max { set; get; }

		// rank の昇順
		public UserRankInfo[] list { set; get; }


		public UserRankInfo FindRank( int rank ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].rank == rank ) {
					return list[ i ];
				}
			}

			return null;
		}

		/// <summary>
		/// The rank reached with this total experience: the highest row whose exp it reaches (the
		/// first row below that).
		/// </summary>
		public UserRankInfo FindExp( int exp ) {
			UserRankInfo result = ( 0 < list.Length ) ? list[ 0 ] : null;
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].exp <= exp && result.rank < list[ i ].rank ) {
					result = list[ i ];
				}
			}

			return result;
		}

		/// <summary>
		/// The experience from the start of this rank to the next one; 0 at the last rank.
		/// </summary>
		public int FindRankNextExp( int rank ) {
			UserRankInfo now = FindRank( rank );
			UserRankInfo next = FindRank( rank + 1 );
			if ( now == null || next == null || rank_max <= rank ) {
				return 0;
			}

			return next.exp - now.exp;
		}
	}
}
