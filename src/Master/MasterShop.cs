namespace Master {
	public class ShopItemInfo {
		public int cn { set; get; }
		public int count { set; get; }
	}

	/// <summary>
	/// 商品: what one purchase gives, and its price.
	/// </summary>
	public class ShopInfo {
		public int cn { set; get; }

		// EShopKind
		public int type { set; get; }

		public string name { set; get; }
		public string detail { set; get; }
		public int icon { set; get; }
		public int priority { set; get; }
		public int price_cn { set; get; }

		// 購入回数の上限 (0 なら無制限)
		public int max_count { set; get; }

		public ShopItemInfo[] item { set; get; }
		public CatalogNo[] equip { set; get; }
		public CatalogNo[] material { set; get; }
		public CatalogNo[] modifier { set; get; }
		public CatalogNo[] chara { set; get; }
	}

	public class ShopBanner {
		// EShopKind
		public int type { set; get; }

		public string asset_path { set; get; }
	}

	public class MasterShop : MasterBase {
		public ShopInfo[] list { set; get; }
		public ShopBanner[] banner { set; get; }


		/// <summary>
		/// The banner of a shop kind, or null.
		/// </summary>
		public ShopBanner GetBanner( int type ) {
			if ( banner != null ) {
				for ( int i = 0; i < banner.Length; i++ ) {
					if ( banner[ i ].type == type ) {
						return banner[ i ];
					}
				}
			}

			return null;
		}
	}
}
