namespace Master {
	/// <summary>
	/// レアリティごとの装備のレベル上限
	/// </summary>
	public class RarityEquip {
		public int level_cap_def { set; get; }
		public int level_cap_max { set; get; }

		// 限界突破の最大回数
		public int cap_break_count_max { set; get; }
	}

	public class RarityInfo {
		public int cn { set; get; }

		// 星の数
		public int star { set; get; }

		// ＋の数
		public int plus { set; get; }

		public RarityEquip equip { set; get; }
	}

	public class MasterRarity : MasterBase {
		public RarityInfo[] list { set; get; }


		/// <summary>
		/// Returns the first rarity with this cn, or null. The list must be loaded.
		/// </summary>
		public RarityInfo Find( int cn ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].cn == cn ) {
					return list[ i ];
				}
			}

			return null;
		}
	}
}
