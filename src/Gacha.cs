/*
 * Gacha state made of catalog counts and per-mission progress. GachaStatusInfo looks up one
 * mission by its cn.
 */
using System.Linq;

public class GachaStatus {
	public GachaStatus() {

	}


	public CatalogCount[] list { set; get; }
	public Mission[] mission { set; get; }

	public class Mission {
		public Mission() {

		}


		public int cn { set; get; }
		public int counter { set; get; }
		public int clear_count { set; get; }
		public string clear_date { set; get; }
	};
};

public class GachaStatusInfo {
	public GachaStatusInfo() {

	}


	public GachaStatus status;

	public GachaStatus.Mission FindMission( int cn ) {
		if ( status == null || status.mission == null ) {
			return null;
		}

		// Returns the first mission with a matching cn, or null. The guard above also returns null
		// when either status or its mission array is missing.
		return status.mission.FirstOrDefault( x => x.cn == cn );
	}
}
