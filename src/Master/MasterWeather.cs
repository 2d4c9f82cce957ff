/*
 * Weather rows, each a cn and a name, held in one list.
 */
namespace Master {
	/// <summary>
	/// 気象
	/// </summary>
	public class WeatherInfo {
		public int cn { set; get; }
		public string name { set; get; }
	}

	public class MasterWeather : MasterBase {
		public WeatherInfo[] list { set; get; }
	}
}
