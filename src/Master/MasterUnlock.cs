namespace Master {
	/// <summary>
	/// One condition of an unlock: the cn it is about (quest cleared, equipment or location
	/// reached, mission cleared) and how it joins the others (op: EOperand).
	/// </summary>
	public class UnlockBase {
		public int cn { set; get; }
		public int op { set; get; }
	}

	/// <summary>
	/// 所持数の条件
	/// </summary>
	public class UnlockItem : UnlockBase {
		public int count { set; get; }
	}

	/// <summary>
	/// キャラのレベル・親愛度の条件
	/// </summary>
	public class UnlockChara : UnlockBase {
		public int level { set; get; }
		public int friendly { set; get; }
	}

	public class UnlockInfo {
		public int cn { set; get; }

		// 条件どうしのつなぎ (EOperand)
		public int op { set; get; }

		public UnlockBase[] quest { set; get; }
		public UnlockBase[] equip { set; get; }
		public UnlockChara[] chara { set; get; }
		public UnlockItem[] item { set; get; }
		public UnlockBase[] location { set; get; }
		public UnlockBase[] mission { set; get; }
	}

	public class MasterUnlock : MasterBase {
		public UnlockInfo[] list { set; get; }


		/// <summary>
		/// Returns the first unlock with this cn, or null. The list must be loaded.
		/// </summary>
		public UnlockInfo Find( int cn ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].cn == cn ) {
					return list[ i ];
				}
			}

			return null;
		}
	}
}
