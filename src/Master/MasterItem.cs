namespace Master {
	public class ItemInfo {
		public int cn { set; get; }

		// EItemType
		public int type { set; get; }

		public string name { set; get; }

		public string detail { set; get; }

		// 0 より大きければアイコンはこの cn のものを使う
		public int icon_cn { set; get; }

		// An item counted together with this one (e.g. a bonus form of a currency); 0 for none.
		public int alias_cn { set; get; }

		public int visible { set; get; }

		public int display_priority { set; get; }


		/// <summary>
		/// The icon's cn: icon_cn when set, otherwise the item's own cn.
		/// </summary>
		public int GetIconCn() {
			return ( 0 < icon_cn ) ? icon_cn : cn;
		}
	}

	public class MasterItem : MasterBase {
		public ItemInfo[] list { set; get; }


		/// <summary>
		/// Returns the first item with this cn, or null. The list must be loaded.
		/// </summary>
		public ItemInfo Find( int cn ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].cn == cn ) {
					return list[ i ];
				}
			}

			return null;
		}
	}
}
