namespace Master {
	/// <summary>
	/// The parameters of one level row (characters, equipment).
	/// </summary>
	public class LevelInfo {
		public int level { set; get; }
		public int exp { set; get; }
		public int hp { set; get; }
		public int atk { set; get; }
		public int def { set; get; }
		public int itv { set; get; }
		public int equip_capacity { set; get; }

		/// <summary>
		/// Adds another row's hp, atk and def to this one (e.g. equipment onto a character); null
		/// adds nothing.
		/// </summary>
		public void AddValue( LevelInfo add ) {
			if ( add == null ) {
				return;
			}

			hp += add.hp;
			atk += add.atk;
			def += add.def;
		}
	}
}
