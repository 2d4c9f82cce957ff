/*
 * Stamp counts for each area cn. LocationStampList finds an area's entry and reports whether the
 * area has at least one stamp.
 */
using System.Collections.Generic;

public class LocationStampInfo {
	public LocationStampInfo() {

	}


	/// <summary>
	/// エリアCN
	/// </summary>
	public int cn { set; get; }

	/// <summary>
	/// スタンプ数
	/// </summary>
	public int stamp { set; get; }
};

public class LocationStampList {
	public LocationStampList() {

	}


	public List<LocationStampInfo> list { set; get; }

	public LocationStampInfo Find( int location ) {
		if ( list != null ) {
			foreach ( LocationStampInfo info in list ) {
				if ( location == info.cn ) {
					return info;
				}
			}
		}

		return null;
	}


	/// <summary>
	/// False both for an unknown area and for an area whose stamp count is 0 or lower.
	/// </summary>
	public bool IsStamp( int cn ) {
		LocationStampInfo info = Find( cn );
		if ( info == null ) {
			return false;
		}

		return ( 0 < info.stamp );
	}
};
