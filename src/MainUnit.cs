/// <summary>
/// 他プレイヤーの代表キャラ (フレンド・サポート・ランキング)
/// </summary>
public class MainUnit {
	/// <summary>
	/// キャラクターCN (0: 未設定)
	/// </summary>
	public int cn { get; set; }

	/// <summary>
	/// レベル
	/// </summary>
	public int level { get; set; }

	/// <summary>
	/// 装備
	/// </summary>
	public EquipInfoList equip { get; set; }

	/// <summary>
	/// 行動（AI）設定
	/// </summary>
	public int behavioral { get; set; }
}
