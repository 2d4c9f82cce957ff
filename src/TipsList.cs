/// <summary>
/// Wraps the TipsInfo array that ResponseData exposes as tips.
/// </summary>
public class TipsList {
	public TipsInfo[] list { get; set; }
}
