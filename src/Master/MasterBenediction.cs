namespace Master {
	/// <summary>
	/// 有効期限の情報
	/// </summary>
	public class ExpireInfo {
		public ExpireInfo() {

		}


		/// <summary>
		/// 数値情報
		/// </summary>
		public int count { set; get; }

		/// <summary>
		/// 時間情報
		/// </summary>
		public int time { set; get; }
	}


	/// <summary>
	/// 祝福情報
	/// </summary>
	public class BenedictionInfo {
		public BenedictionInfo() {

		}


		/// <summary>
		/// 祝福CN
		/// </summary>
		public int cn { set; get; }

		public int type { set; get; }

		/// <summary>
		/// 祝福名
		/// </summary>
		public string name { set; get; }

		/// <summary>
		/// 祝福の詳細
		/// </summary>
		public string detail { set; get; }

		public int unlock_cn { set; get; }

		/// <summary>
		/// 有効期限
		/// </summary>
		public ExpireInfo expire { set; get; }

		public int price_cn { set; get; }

		public int power { set; get; }
	};

	public class MasterBenediction : MasterBase {
		public MasterBenediction() {
		}


		public BenedictionInfo[] list { set; get; }


		/// <summary>
		/// Returns the first blessing with this cn, or null. The list must be loaded.
		/// </summary>
		public BenedictionInfo Find( int cn ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].cn == cn ) {
					return list[ i ];
				}
			}

			return null;
		}
	}
}
