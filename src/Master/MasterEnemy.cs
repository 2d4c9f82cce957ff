using System.Collections.Generic;
using UnityEngine;

namespace Master {
	/// <summary>
	/// An element or status ailment value of an enemy (cn: EElement or EStatusAilment, no:
	/// EElementPriority), in force from its level on (0: every level).
	/// </summary>
	public class EnemyElementInfo {
		public int no { set; get; }
		public int cn { set; get; }
		public int power { set; get; }
		public int level { set; get; }
	}

	public class EnemyLevel {
		public int level { set; get; }
		public int hp { set; get; }
		public int atk { set; get; }
		public int def { set; get; }
	}

	/// <summary>
	/// 種族
	/// </summary>
	public class EnemySpecies {
		// ESpeciesType
		public int type { set; get; }

		// EEnemyDetailType
		public int kind { set; get; }
	}

	/// <summary>
	/// The element side of an enemy's attack or defence.
	/// </summary>
	public class EnemyElementSet {
		// 攻撃: EEquipType / 防御: 1001 なら盾持ち
		public int type { set; get; }

		public EnemyElementInfo[] element { set; get; }


		/// <summary>
		/// The slot's element in force at the level (the one of the highest level not above it), or
		/// null.
		/// </summary>
		public EnemyElementInfo GetElementInfo( EElementPriority priority, int lv ) {
			EnemyElementInfo result = null;
			if ( element == null ) {
				return result;
			}

			foreach ( EnemyElementInfo info in element ) {
				if ( info.no == (int)priority && info.level <= lv && ( result == null || result.level < info.level ) ) {
					result = info;
				}
			}

			return result;
		}

		/// <summary>
		/// Adds to the list, for each ailment, the value in force at the level.
		/// </summary>
		protected static void AddAilments( EnemyElementInfo[] ailments, List<EnemyElementInfo> list, int lv ) {
			if ( ailments == null ) {
				return;
			}

			Dictionary<int, EnemyElementInfo> pick = new Dictionary<int, EnemyElementInfo>();
			foreach ( EnemyElementInfo info in ailments ) {
				if ( info.level <= lv && ( !pick.ContainsKey( info.cn ) || pick[ info.cn ].level < info.level ) ) {
					pick[ info.cn ] = info;
				}
			}

			list.AddRange( pick.Values );
		}
	}

	public class EnemyAttack : EnemyElementSet {
		// 付与する状態異常
		public EnemyElementInfo[] influence { set; get; }

		public void GetEnemyAilmentInfo( List<EnemyElementInfo> list, int lv ) {
			AddAilments( influence, list, lv );
		}
	}

	public class EnemyDefence : EnemyElementSet {
		// 状態異常耐性
		public EnemyElementInfo[] tolerance { set; get; }

		public void GetEnemyAilmentInfo( List<EnemyElementInfo> list, int lv ) {
			AddAilments( tolerance, list, lv );
		}
	}

	public class EnemyInfo {
		public int cn { set; get; }
		public string name { set; get; }

		// モデル番号
		public int model { set; get; }

		public EnemySpecies species { set; get; }
		public EnemyAttack attack { set; get; }
		public EnemyDefence defence { set; get; }
		public EnemyLevel[] level { set; get; }


		/// <summary>
		/// The stats at a level, interpolated between the rows as CharaInfo.GetLevelInfo does, in a
		/// new row; past the last row, the last row's stats.
		/// </summary>
		public EnemyLevel GetLevelInfo( int lv ) {
			if ( level == null || level.Length <= 0 ) {
				return null;
			}

			EnemyLevel from = level[ level.Length - 1 ];
			EnemyLevel to = from;
			float per = 0;
			for ( int i = 1; i < level.Length; i++ ) {
				if ( lv < level[ i ].level ) {
					from = level[ i - 1 ];
					to = level[ i ];
					per = (float)( lv - from.level ) / (float)( to.level - from.level );
					break;
				}
			}

			EnemyLevel li = new EnemyLevel();
			li.level = lv;
			li.hp = Mathf.RoundToInt( Mathf.Lerp( from.hp, to.hp, per ) );
			li.atk = Mathf.RoundToInt( Mathf.Lerp( from.atk, to.atk, per ) );
			li.def = Mathf.RoundToInt( Mathf.Lerp( from.def, to.def, per ) );
			return li;
		}
	}

	public class MasterEnemy : MasterBase {
		public EnemyInfo[] list { set; get; }


		/// <summary>
		/// Returns the first enemy with this cn, or null. The list must be loaded.
		/// </summary>
		public EnemyInfo Find( int cn ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].cn == cn ) {
					return list[ i ];
				}
			}

			return null;
		}
	}
}
