namespace Master {
	/// <summary>
	/// What a ranking reward gives.
	/// </summary>
	public class RankingRewardBase {
		public class Item {
			public int cn { set; get; }
			public int count { set; get; }
		}

		public class Equip {
			public int cn { set; get; }
			public int level { set; get; }
		}

		public class Chara {
			public int cn { set; get; }
		}

		public class Material {
			public int cn { set; get; }
			public int count { set; get; }
		}

		public class Modifier {
			public int cn { set; get; }
			public int count { set; get; }
		}

		public class ItemPack {
			public Item[] item { set; get; }
			public Equip[] equip { set; get; }
			public Chara[] chara { set; get; }
			public Material[] material { set; get; }
			public Modifier[] modifier { set; get; }
		}

		public ItemPack reward { set; get; }
	}

	/// <summary>
	/// A reward for reaching a number of points.
	/// </summary>
	public class AchieveRewardDetail : RankingRewardBase {
		public string title { set; get; }
		public int point { set; get; }
		public int icon { set; get; }
	}

	/// <summary>
	/// A reward for the places top to bottom.
	/// </summary>
	public class RankingRewardDetail : RankingRewardBase {
		public int top { set; get; }
		public int bottom { set; get; }
	}

	public class RankingInfo {
		public int cn { set; get; }
		public string name { set; get; }
		public int point_icon { set; get; }

		// 開催期間
		public string open_date { set; get; }
		public string close_date { set; get; }

		// 閲覧できる期間
		public string view_start_date { set; get; }
		public string view_end_date { set; get; }

		public AchieveRewardDetail[] achieve_reward { set; get; }

		// top の昇順
		public RankingRewardDetail[] ranking_reward { set; get; }


		/// <summary>
		/// The index of the reward band that holds the place; the number of bands for a place
		/// below every band.
		/// </summary>
		public int GetRewardRank( int rank ) {
			if ( ranking_reward == null ) {
				return 0;
			}

			for ( int i = 0; i < ranking_reward.Length; i++ ) {
				if ( ranking_reward[ i ].top <= rank && rank <= ranking_reward[ i ].bottom ) {
					return i;
				}
			}

			return ranking_reward.Length;
		}
	}

	public class MasterRanking : MasterBase {
		public RankingInfo[] list { set; get; }


		/// <summary>
		/// Returns the first ranking with this cn, or null. The list must be loaded.
		/// </summary>
		public RankingInfo Find( int cn ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].cn == cn ) {
					return list[ i ];
				}
			}

			return null;
		}

		/// <summary>
		/// True while the ranking is in its viewing period; false for a ranking the table lacks.
		/// </summary>
		public bool IsEnableView( int cn ) {
			RankingInfo info = Find( cn );
			return info != null && GameStateManager.CheckEnableDate( info.view_start_date, info.view_end_date, true );
		}
	}
}
