namespace Master {
	/// <summary>
	/// 排出率 (1/10000 単位)
	/// </summary>
	public class GachaRate {
		public int r { set; get; }
		public int sr { set; get; }
		public int ssr { set; get; }
		public int modifier { set; get; }
	}

	public class GachaPickup {
		public CatalogNo[] equip { set; get; }
		public CatalogNo[] modifier { set; get; }
	}

	/// <summary>
	/// What a gacha can draw: its equipment and modifiers, the featured ones first.
	/// </summary>
	public class GachaLineupInfo {
		public GachaRate rate { set; get; }
		public GachaPickup pickup { set; get; }
		public CatalogNo[] equip { set; get; }
		public CatalogNo[] modifier { set; get; }
	}

	public class GachaInfo {
		public int cn { set; get; }

		// EGachaKind
		public int type { set; get; }

		public string name { set; get; }
		public string detail { set; get; }
		public string icon_path { set; get; }
		public string url { set; get; }
		public int price_cn { set; get; }
		public int unlock_cn { set; get; }
		public GachaLineupInfo lineup { set; get; }
	}

	public class GachaMissionCondition {
		// 達成に要る回数
		public int threshold { set; get; }
	}

	/// <summary>
	/// ガチャのキャンペーン (GachaStatus.Mission が進捗)
	/// </summary>
	public class GachaMission {
		public int cn { set; get; }
		public GachaMissionCondition condition { set; get; }
	}

	public class MasterGacha : MasterBase {
		public GachaInfo[] list { set; get; }
		public GachaMission[] mission { set; get; }


		/// <summary>
		/// Returns the first gacha with this cn, or null. The list must be loaded.
		/// </summary>
		public GachaInfo Find( int cn ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].cn == cn ) {
					return list[ i ];
				}
			}

			return null;
		}
	}
}
