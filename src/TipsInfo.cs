/// <summary>
/// Holds one tip's message text, listed by TipsList.list.
/// </summary>
public class TipsInfo {
	public string message { get; set; }
}
