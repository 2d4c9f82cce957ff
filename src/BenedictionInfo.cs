public class BenedictionInfo {
	public BenedictionInfo() {

	}


	/// <summary>
	/// 祝福マスタcn
	/// </summary>
	public int cn { set; get; }

	/// <summary>
	/// 祝福回数
	/// </summary>
	public int count { set; get; }
};
