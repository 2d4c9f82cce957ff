/*
 * Holds the world map as nested tables: world, then region, then area, then location, each matched
 * by its cn. FindRegion, FindArea and FindLocation each go one level deeper by calling the one
 * above, and return null when any level is missing. FindAreaNo goes the other way, from a quest cn
 * up to the area whose location lists it.
 */
namespace Master {
	public class LocationInfo {
		public int cn { set; get; }
		public string name { set; get; }
		public string detail { set; get; }
		public int icon { set; get; }
		public int unlock_cn { set; get; }

		// 表示の条件 (負なら unlock_cn と同じ)
		public int visible_unlock_cn { set; get; }

		public CatalogNo[] quest { set; get; }
		public CatalogNo[] treasure { set; get; }


		/// <summary>
		/// The unlock that shows the location: visible_unlock_cn, or unlock_cn when that is
		/// negative.
		/// </summary>
		public int GetVissibleUnlockCn() {
			// With visible_unlock_cn -1 and unlock_cn 5 this returns 5; a value of 0 counts as set
			// and returns 0.
			return ( 0 <= visible_unlock_cn ) ? visible_unlock_cn : unlock_cn;
		}
	}

	/// <summary>
	/// クエストの再出現 (最大 max 件、itv 秒ごとに 1 件)
	/// </summary>
	public class AreaRepop {
		public int max { set; get; }
		public int itv { set; get; }
		public CatalogNo[] quest { set; get; }
	}

	public class AreaInfo {
		public int cn { set; get; }
		public string name { set; get; }
		public string detail { set; get; }
		public int unlock_cn { set; get; }
		public AreaRepop repop { set; get; }
		public LocationInfo[] location { set; get; }
	}

	public class RegionInfo {
		public int cn { set; get; }
		public string name { set; get; }
		public AreaInfo[] area { set; get; }
	}

	public class WorldList {
		public int cn { set; get; }
		public string name { set; get; }
		public RegionInfo[] region { set; get; }
	}

	public class MasterWorld : MasterBase {
		public WorldList[] list { set; get; }


		public RegionInfo FindRegion( int world, int region ) {
			for ( int i = 0; i < list.Length; i++ ) {
				// A world whose cn matches but has no regions is skipped, and the search goes on
				// to later worlds.
				if ( list[ i ].cn == world && list[ i ].region != null ) {
					foreach ( RegionInfo info in list[ i ].region ) {
						if ( info.cn == region ) {
							return info;
						}
					}
				}
			}

			return null;
		}

		public AreaInfo FindArea( int world, int region, int area ) {
			RegionInfo info = FindRegion( world, region );
			if ( info != null && info.area != null ) {
				foreach ( AreaInfo a in info.area ) {
					if ( a.cn == area ) {
						return a;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Location comes before region and area here, but FindArea is called in world, region,
		/// area order.
		/// </summary>
		public LocationInfo FindLocation( int world, int location, int region, int area ) {
			AreaInfo info = FindArea( world, region, area );
			if ( info != null && info.location != null ) {
				foreach ( LocationInfo l in info.location ) {
					if ( l.cn == location ) {
						return l;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// The cn of the first area with a location that holds the quest, or 0.
		/// </summary>
		public int FindAreaNo( int questCn ) {
			// Every world, region and area must have its array set. A quest in no location gives
			// 0, so MasterQuest counts all such quests as one area.
			foreach ( WorldList world in list ) {
				foreach ( RegionInfo region in world.region ) {
					foreach ( AreaInfo area in region.area ) {
						foreach ( LocationInfo location in area.location ) {
							if ( location.quest != null && System.Array.Exists( location.quest, x => x.cn == questCn ) ) {
								return area.cn;
							}
						}
					}
				}
			}

			return 0;
		}
	}
}
