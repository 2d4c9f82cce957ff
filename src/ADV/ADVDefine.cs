namespace ADV
{
	using UnityEngine;

	/// <summary>
	/// ADV定義
	/// </summary>
	public class ADVDefine
	{
		/// <summary>
		/// キャラクタバッファ数
		/// </summary>
		public const int ciCHARA_BUFF = 3;

		/// <summary>
		/// エフェクトの出現テーブル
		/// </summary>
		public static int[] aiEFFETC_TBLE = new int[]
		{
			(int)EEffect.SAKURA_A ,
			(int)EEffect.NONE ,
			(int)EEffect.SAKURA_A ,
			(int)EEffect.SAKURA_B ,
			(int)EEffect.SAKURA_C ,
			(int)EEffect.SAKURA_D ,
			(int)EEffect.SAKURA_E ,
			(int)EEffect.SAKURA_F ,
			(int)EEffect.SAKURA_G ,
			(int)EEffect.SAKURA_H ,
			(int)EEffect.SAKURA_I ,
			(int)EEffect.SAKURA_J ,
		};

		/// <summary>
		/// 色配列
		/// </summary>
		public static readonly Color[] acCOLOR =
		{
			Color.black ,
			Color.white ,
			Color.red ,
			Color.green ,
			new Color(219.0f/255.0f ,  89.0f/255.0f , 239.0f/255.0f) ,
			new Color(246.0f/255.0f , 255.0f/255.0f , 129.0f/255.0f) ,
		};

	};
}
