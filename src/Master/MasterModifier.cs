namespace Master {
	/// <summary>
	/// An equipment type a modifier can go onto.
	/// </summary>
	public class ModifierEquipType {
		public int type { set; get; }
	}

	public class ModifierInfo {
		public int cn { set; get; }
		public string name { set; get; }
		public string detail { set; get; }
		public int icon_cn { set; get; }

		// 見た目のモデル番号 (10000000 足したものが装備モデル)
		public int model_id { set; get; }

		public int ability_cn { set; get; }
		public int price_cn { set; get; }

		// 売却時の内容 (MasterVend)
		public int vend_cn { set; get; }
		public ModifierEquipType[] equip_type { set; get; }
	}

	public class MasterModifier : MasterBase {
		public ModifierInfo[] list { set; get; }


		/// <summary>
		/// Returns the first modifier with this cn, or null. The list must be loaded.
		/// </summary>
		public ModifierInfo Find( int cn ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].cn == cn ) {
					return list[ i ];
				}
			}

			return null;
		}
	}
}
