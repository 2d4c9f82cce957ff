/// <summary>
/// チュートリアル情報(1件)
/// </summary>
public class TutorialInfo {
	/// <summary>
	/// チュートリアルID
	/// </summary>
	public int cn { get; set; }

	/// <summary>
	/// クリア回数
	/// </summary>
	public int clear_count { get; set; }
}
