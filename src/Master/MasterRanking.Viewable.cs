namespace Master {
	/// <summary>
	/// The ranking table's check against the server clock (apart, as it needs GameStateManager).
	/// </summary>
	public partial class MasterRanking {
		/// <summary>
		/// True while the ranking is in its viewing period; false for a ranking the table lacks.
		/// </summary>
		public bool IsEnableView( int cn ) {
			RankingInfo info = Find( cn );
			return info != null && GameStateManager.CheckEnableDate( info.view_start_date, info.view_end_date, true );
		}
	}
}
