/// <summary>
/// お知らせバナー(1件)
/// </summary>
public class NoticeInfo {
	/// <summary>
	/// 種類 (ENoticeType)
	/// </summary>
	public int type { get; set; }

	/// <summary>
	/// バナー画像のURL
	/// </summary>
	public string asset_url { get; set; }
}

/// <summary>
/// お知らせ
/// </summary>
public class NoticeInfoList {
	/// <summary>
	/// バナー一覧
	/// </summary>
	public NoticeInfo[] bunner { get; set; }
}
