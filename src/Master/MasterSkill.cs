namespace Master {
	public class SkillInfo {
		public int cn { set; get; }

		// ESkillType
		public int type { set; get; }

		public string name { set; get; }
		public string detail { set; get; }

		// 属性
		public CatalogNo elemental { set; get; }
	}

	public class MasterSkill : MasterBase {
		public SkillInfo[] list { set; get; }


		/// <summary>
		/// Returns the first skill with this cn, or null. The list must be loaded.
		/// </summary>
		public SkillInfo Find( int cn ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].cn == cn ) {
					return list[ i ];
				}
			}

			return null;
		}
	}
}
