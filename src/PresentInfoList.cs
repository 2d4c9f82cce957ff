using System.Collections.Generic;

/// <summary>
/// プレゼント(1件)
/// </summary>
public class PresentInfo {
	/// <summary>
	/// プレゼントID
	/// </summary>
	public long id { get; set; }

	/// <summary>
	/// アイコン (GameStateManager.GetCommonIconTexturePath の ID)
	/// </summary>
	public int icon { get; set; }

	/// <summary>
	/// タイトル
	/// </summary>
	public string title { get; set; }

	/// <summary>
	/// 詳細
	/// </summary>
	public string detail { get; set; }

	/// <summary>
	/// 受取日時 (yyyy-MM-dd HH:mm:ss)
	/// </summary>
	public string present_date { get; set; }
}

/// <summary>
/// プレゼントBOX
/// </summary>
public class PresentInfoList {
	/// <summary>
	/// 未受取のプレゼント
	/// </summary>
	public List<PresentInfo> list { get; set; }

	/// <summary>
	/// BOX内の数
	/// </summary>
	public int count { get; set; }

	/// <summary>
	/// BOXの上限
	/// </summary>
	public int limit { get; set; }
}
