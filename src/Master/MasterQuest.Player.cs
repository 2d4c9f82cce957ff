using System.Linq;

namespace Master {
	/// <summary>
	/// A fixed helper of a battle (BattleAssist.AssistGuest).
	/// </summary>
	public class BattleNPC {
		public int cn { set; get; }
		public string name { set; get; }
		public int chara_cn { set; get; }
		public int level { set; get; }
		public int behavioral { set; get; }
		public int bind_status { set; get; }

		// null なら装備なし
		public EquipInfoList equip { set; get; }
	}

	/// <summary>
	/// The quest table's parts that need the player's data classes (apart, as those come with
	/// the player data).
	/// </summary>
	public partial class MasterQuest {
		public BattleNPC[] npc { set; get; }


		public BattleNPC FindNPC( int cn ) {
			if ( npc != null ) {
				for ( int i = 0; i < npc.Length; i++ ) {
					if ( npc[ i ].cn == cn ) {
						return npc[ i ];
					}
				}
			}

			return null;
		}

		/// <summary>
		/// True when the player's record has every scenario of the quest cleared (for a quest the
		/// table lacks, when the record is cleared). False without a record.
		/// </summary>
		public bool IsComplete( QuestInfo info ) {
			if ( info == null ) {
				return false;
			}

			QuestList master = Find( info.cn );
			if ( master == null || master.scenario == null ) {
				return 0 < info.clear;
			}

			int cleared = ( info.scenario != null ) ? info.scenario.Count( x => 0 < x.clear ) : 0;
			return master.scenario.Length <= cleared;
		}
	}
}
