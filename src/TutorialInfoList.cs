/// <summary>
/// チュートリアル情報リスト
/// </summary>
public class TutorialInfoList {
	/// <summary>
	/// チュートリアル情報リスト
	/// </summary>
	public TutorialInfo[] list {  get; set; }

	/// <summary>
	/// 検索
	/// </summary>
	/// <param name="cn">チュートリアルID</param>
	/// <returns></returns>
	public TutorialInfo Find(int cn) {
		// A null list is treated as no progress, so every lookup returns null.
		if (list != null) {
			foreach (var p in list) {
				if (cn == p.cn) return (p);
			}
		}
		return (null);
	}

	/// <summary>
	/// クリアチェックs
	/// </summary>
	/// <param name="kind">チュートリアル</param>
	/// <returns></returns>
	public bool IsClear(ETutorial kind) { return IsClear((int)kind); }

	/// <summary>
	/// クリアチェック
	/// </summary>
	/// <param name="cn">チュートリアルID</param>
	/// <returns></returns>
	public bool IsClear(int cn) {
		// A tutorial counts as cleared only with at least one recorded clear. Unknown ids count as
		// not cleared.
		var info = Find(cn);
		if (info != null) {
			return (0 < info.clear_count);
		}
		return (false);
	}
}
