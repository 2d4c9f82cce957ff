namespace ADV{
	/// <summary>
	/// ADVエフェクト：値がプレハブ adv/effect/fx_adv_NN の番号
	/// </summary>
	public enum EEffect{
		NONE,
		SAKURA_A,
		SAKURA_B,
		SAKURA_C,
		SAKURA_D,
		SAKURA_E,
		SAKURA_F,
		SAKURA_G,
		SAKURA_H,
		SAKURA_I,
		SAKURA_J,
	};
}
