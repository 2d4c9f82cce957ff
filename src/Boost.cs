/// <summary>
/// Keeps the player's active boosts as a type, a power and a closing time. BoostInfo.Find returns
/// the first boost of a given type, or null.
/// </summary>
public class BoostData {
	public BoostData() {

	}


	public int type { set; get; }
	public int power { set; get; }
	public string close_date { set; get; }
};

public class BoostInfo {
	public BoostInfo() {

	}


	public BoostData[] list { set; get; }

	public BoostData Find( int type ) {
		if ( list == null ) {
			return null;
		}

		foreach ( BoostData data in list ) {
			if ( data.type == type ) {
				return data;
			}
		}

		return null;
	}
};
