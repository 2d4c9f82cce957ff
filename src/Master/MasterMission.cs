namespace Master {
	public class MissionInfo {
		public int cn { set; get; }
		public string name { set; get; }
		public string detail { set; get; }
		// EMissionType
		public int type { set; get; }

		public int icon { set; get; }

		// 報酬の数
		public int reward { set; get; }

		// 達成に要る回数
		public int accomplish_count { set; get; }

		public int display_priority { set; get; }

		// このミッションを出す解放 (MasterUnlock)
		public int unlock { set; get; }
	}

	public class MasterMission : MasterBase {
		public MissionInfo[] list { set; get; }


		/// <summary>
		/// Returns the first mission with this cn, or null. The list must be loaded.
		/// </summary>
		public MissionInfo Find( int cn ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].cn == cn ) {
					return list[ i ];
				}
			}

			return null;
		}
	}
}
