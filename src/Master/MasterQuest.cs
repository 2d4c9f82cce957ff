using System.Linq;
using System.Collections.Generic;

namespace Master {
	/// <summary>
	/// One part (scenario) of a quest: its ADV script and the battle it leads to (0: none).
	/// </summary>
	public class ScenarioInfo {
		public int no { set; get; }

		// adv/scenario/ の下のスクリプト (拡張子 .dat なし)
		public string asset_path { set; get; }

		public int battle { set; get; }
		public int landform { set; get; }
		public int timezone { set; get; }
	}

	/// <summary>
	/// クエストで集める宝
	/// </summary>
	public class QuestTreasure {
		public int no { set; get; }
		public int icon { set; get; }
	}

	public class QuestList {
		public int cn { set; get; }

		// QuestManager.EQuestType
		public int type { set; get; }

		public int chapter { set; get; }
		public int section { set; get; }
		public string name { set; get; }
		public string episode_name { set; get; }
		public string chapter_name { set; get; }
		public string section_name { set; get; }
		public string icon_path { set; get; }
		public int reward_icon_cn { set; get; }
		public string clear_popup_message { set; get; }

		// 開催期間 (null なら無期限)
		public string open_date { set; get; }
		public string close_date { set; get; }

		// 参加に要るアイテム (0 なら AP)
		public int price_cn { set; get; }

		public int unlock_cn { set; get; }

		// 表示の条件 (負なら unlock_cn と同じ)
		public int visible_unlock_cn { set; get; }

		public ScenarioInfo[] scenario { set; get; }
		public QuestTreasure[] treasure { set; get; }


		public ScenarioInfo FindScenario( int no ) {
			if ( scenario == null ) {
				return null;
			}

			for ( int i = 0; i < scenario.Length; i++ ) {
				if ( scenario[ i ].no == no ) {
					return scenario[ i ];
				}
			}

			return null;
		}

		/// <summary>
		/// The unlock that shows the quest: visible_unlock_cn, or unlock_cn when that is negative.
		/// </summary>
		public int GetVisibleCnlockCn() {
			return ( 0 <= visible_unlock_cn ) ? visible_unlock_cn : unlock_cn;
		}

		public static int CompareSection( QuestList a, QuestList b ) {
			return a.section.CompareTo( b.section );
		}
	}

	public class BattleRule {
		// 制限時間 (0 なら無し)
		public int time_limit { set; get; }
	}

	/// <summary>
	/// A treasure that an enemy of the battle drops.
	/// </summary>
	public class BattleTreasure {
		public int wave_no { set; get; }
		public int fwd_no { set; get; }

		// EDropGrade
		public int grade { set; get; }

		public int weight { set; get; }
	}

	public class BattleDrop {
		public BattleTreasure[] treasure { set; get; }
	}

	/// <summary>
	/// 助っ人の指定 (pattern: EBattleAssistPattern)
	/// </summary>
	public class BattleAssist {
		public class AssistGuest {
			// BattleNPC の cn
			public int cn { set; get; }
		}

		public int pattern { set; get; }
		public AssistGuest[] guest { set; get; }
	}

	/// <summary>
	/// 達成ボーナス
	/// </summary>
	public class Achieve {
		public int cn { set; get; }
	}

	/// <summary>
	/// One wave of a battle: the wave's layout and the enemy party in it.
	/// </summary>
	public class WaveParam {
		// WaveInfo
		public int cn { set; get; }

		// PartyInfo
		public int party { set; get; }

		public int type { set; get; }
	}

	public class BattleInfo {
		public int cn { set; get; }

		// EBattleType
		public int type { set; get; }

		public string name { set; get; }
		public string area_name { set; get; }
		public int level { set; get; }
		public int ap { set; get; }
		public WaveParam[] wave { set; get; }
		public BattleDrop drop { set; get; }
		public BattleRule rule { set; get; }
		public BattleAssist assist { set; get; }
		public Achieve[] achieve { set; get; }
	}

	public class BattleType {
		public int type { set; get; }
		public string name { set; get; }
		public string detail { set; get; }
	}

	/// <summary>
	/// Where and when an enemy of the party enters the wave (timing in 1/100 s, position from 1).
	/// </summary>
	public class WaveForwardInfo {
		public int enemy_no { set; get; }
		public int position { set; get; }
		public int timing { set; get; }
	}

	public class WaveInfo {
		public int cn { set; get; }
		public WaveForwardInfo[] forward { set; get; }
	}

	public class PartyEnemy {
		public int no { set; get; }
		public int enemy_cn { set; get; }
		public int level { set; get; }

		// EEnemyAssign
		public int assign { set; get; }
	}

	/// <summary>
	/// 敵パーティ
	/// </summary>
	public class PartyInfo {
		public int cn { set; get; }
		public PartyEnemy[] enemy { set; get; }

		public PartyEnemy FindEnemy( int no ) {
			for ( int i = 0; i < enemy.Length; i++ ) {
				if ( enemy[ i ].no == no ) {
					return enemy[ i ];
				}
			}

			return null;
		}
	}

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

	public class MasterQuest : MasterBase {
		// QuestManager.EQuestType.eMain / eSide
		const int MAIN = 101;
		const int SIDE = 102;

		public QuestList[] list { set; get; }
		public BattleInfo[] battle { set; get; }
		public BattleType[] battle_type { set; get; }
		public WaveInfo[] wave { set; get; }
		public PartyInfo[] party { set; get; }
		public BattleNPC[] npc { set; get; }


		/// <summary>
		/// Returns the first quest with this cn, or null. The list must be loaded.
		/// </summary>
		public QuestList Find( int cn ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].cn == cn ) {
					return list[ i ];
				}
			}

			return null;
		}

		public BattleInfo FindBattle( int cn ) {
			for ( int i = 0; i < battle.Length; i++ ) {
				if ( battle[ i ].cn == cn ) {
					return battle[ i ];
				}
			}

			return null;
		}

		public BattleType FindBattleType( int type ) {
			if ( battle_type != null ) {
				for ( int i = 0; i < battle_type.Length; i++ ) {
					if ( battle_type[ i ].type == type ) {
						return battle_type[ i ];
					}
				}
			}

			return null;
		}

		public WaveInfo FindWave( int cn ) {
			for ( int i = 0; i < wave.Length; i++ ) {
				if ( wave[ i ].cn == cn ) {
					return wave[ i ];
				}
			}

			return null;
		}

		public PartyInfo FindParty( int cn ) {
			for ( int i = 0; i < party.Length; i++ ) {
				if ( party[ i ].cn == cn ) {
					return party[ i ];
				}
			}

			return null;
		}

		/// <summary>
		/// The main quest of the chapter and section, or null.
		/// </summary>
		public QuestList GetMainQuest( int chapter, int section ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].type == MAIN && list[ i ].chapter == chapter && list[ i ].section == section ) {
					return list[ i ];
				}
			}

			return null;
		}

		/// <summary>
		/// The side quest of the chapter and section that lies in the area, or null.
		/// </summary>
		public QuestList GetSideQuest( int chapter, int section, int area ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].type == SIDE && list[ i ].chapter == chapter && list[ i ].section == section
					&& MasterData.World.FindAreaNo( list[ i ].cn ) == area ) {
					return list[ i ];
				}
			}

			return null;
		}

		/// <summary>
		/// The main quest after this one: the next section, or the first section of a later
		/// chapter. Null after the last.
		/// </summary>
		public QuestList GetNextMainQuest( QuestList now ) {
			return GetNext( now, MAIN, false );
		}

		/// <summary>
		/// The side quest after this one in the same area, as GetNextMainQuest orders them.
		/// </summary>
		public QuestList GetNextSideQuest( QuestList now ) {
			return GetNext( now, SIDE, true );
		}

		QuestList GetNext( QuestList now, int type, bool sameArea ) {
			QuestList next = null;
			int area = sameArea ? MasterData.World.FindAreaNo( now.cn ) : 0;
			for ( int i = 0; i < list.Length; i++ ) {
				QuestList q = list[ i ];
				if ( q.type != type || Order( q ) <= Order( now ) || ( next != null && Order( next ) <= Order( q ) ) ) {
					continue;
				}

				if ( !sameArea || MasterData.World.FindAreaNo( q.cn ) == area ) {
					next = q;
				}
			}

			return next;
		}

		static long Order( QuestList q ) {
			return (long)q.chapter * 100000 + q.section;
		}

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
