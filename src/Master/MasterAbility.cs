/*
 * Ability master data. Each ability has per-level entries gated by character level and affection,
 * shared level stats, and effect properties. MasterAbility finds abilities by cn and picks the
 * leader ability from a character's cn list. BattleAbilityInfo wraps one ability's properties and
 * target enemies for use in battle, reading its effect, trigger and power from the first property
 * only.
 */
using UnityEngine;

namespace Master {
	public class AbilityLevelInfo {
		public AbilityLevelInfo() {

		}


		//レベル
		public int level { set; get; }

		//キャプション
		public string name { set; get; }

		//キャラレベル
		public int chara_level { set; get; }

		//キャラ親愛度
		public int chara_friendly { set; get; }
	}


	public class AbilityPropertyInfo {
		public int effect_cn;

		//効果量 power/10000で100%=1倍を表す。
		public int power;

		//発動条件
		public int trigger_cn;
	}

	public class AbilityTargetEnemyInfo {
		public int cn;
	}
	
	public class AbilityInfo : CatalogNo {
		public AbilityInfo() {

		}


		//1=リーダースキル　　　2＝アビリティ  3=エフェクト
		public int type { set; get; }

		public string name { set; get; }

		//アビリティ詳細
		public string detail { set; get; }

		//レベル毎の情報
		public AbilityLevelInfo[] level { set; get; }

		//すべてのレベルで共通です。
		public LevelInfo[] item { set; get; }

		public AbilityPropertyInfo[] property { set; get; }
		
		public AbilityTargetEnemyInfo[] target_enemy { set; get; }


		/// <summary>
		/// Exact match on the level number. It returns null when no entry has that level or when
		/// level is null.
		/// </summary>
		public AbilityLevelInfo GetLevelInfo( int levelNum ) {
			if ( level == null ) {
				return null;
			}

			foreach ( AbilityLevelInfo info in level ) {
				if ( info.level == levelNum ) {
					return info;
				}
			}

			return null;
		}


		/// <summary>
		/// Picks the entry with the highest chara_friendly threshold that friendly reaches,
		/// whatever the array order. For example, thresholds 0, 50 and 100 with friendly 70 pick
		/// 50. When two entries share a threshold, the first one is kept because the comparison is
		/// strict. It returns null when every threshold is above friendly.
		/// </summary>
		public AbilityLevelInfo GetAbilityLevel( int friendly ) {
			if ( level == null ) {
				return null;
			}

			AbilityLevelInfo info = null;

			foreach ( AbilityLevelInfo data in level ) {
				if ( data.chara_friendly <= friendly ) {
					if ( ( info == null ) || ( info.chara_friendly < data.chara_friendly ) ) {
						info = data;
					}
				}
			}

			return info;
		}
	};

	public class MasterAbility : MasterBase {
		public MasterAbility() {
		}

		
		public AbilityInfo[] list { set; get; }
		

		/// <summary>
		/// Linear search that returns the first ability with this cn, or null. The list must
		/// already be loaded.
		/// </summary>
		public AbilityInfo Find( int cn ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].cn == cn ) {
					return list[ i ];
				}
			}

			return null;
		}

		/// <summary>
		/// Walks cnList in order and returns the first cn that exists in this master, skipping cns
		/// the master lacks. It returns null when none exists.
		/// </summary>
		public AbilityInfo FindLeaderAbility( CatalogNo[] cnList ) {
			for ( int i = 0; i < cnList.Length; i++ ) {
				AbilityInfo info = Find( cnList[ i ].cn );

				if ( info != null ) {
					return info;
				}
			}

			return null;
		}
	}


	public class BattleAbilityInfo {
		public AbilityPropertyInfo[] m_property;
		public AbilityTargetEnemyInfo[] m_target;

		/// <summary>
		/// Keeps the given arrays themselves rather than copies, so later changes to either array
		/// show through this object.
		/// </summary>
		public BattleAbilityInfo( AbilityPropertyInfo[] property, AbilityTargetEnemyInfo[] target ) {
			m_property = property;
			m_target = target;
		}


		/// <summary>
		/// Only property 0 is read. A null first entry gives eNONE, but the array must have at
		/// least one slot.
		/// </summary>
		public EEffectAbility GetEffect() {
			if ( m_property[ 0 ] == null ) {
				return EEffectAbility.eNONE;
			}

			return (EEffectAbility)m_property[ 0 ].effect_cn;
		}


		/// <summary>
		/// Same rule as GetEffect, but reads trigger_cn instead.
		/// </summary>
		public ETermsAbility GetTerm() {
			if ( m_property[ 0 ] == null ) {
				return ETermsAbility.eNONE;
			}

			return (ETermsAbility)m_property[ 0 ].trigger_cn;
		}


		/// <summary>
		/// Same rule as GetEffect: a null first entry gives a power of 0.
		/// </summary>
		public int GetPower() {
			if ( m_property[ 0 ] == null ) {
				return 0;
			}

			return m_property[ 0 ].power;
		}
	}
}
