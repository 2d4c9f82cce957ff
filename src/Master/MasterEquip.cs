using System.Collections.Generic;
using UnityEngine;

namespace Master {
	/// <summary>
	/// 属性・状態異常の値 (cn: EElement or EStatusAilment, no: EElementPriority)
	/// </summary>
	public class EquipElement {
		public int no { set; get; }
		public int cn { set; get; }
		public int power { set; get; }

		/// <summary>
		/// A copy, so that adding onto it leaves the master row unchanged.
		/// </summary>
		public EquipElement Clone() {
			return (EquipElement)MemberwiseClone();
		}
	}

	/// <summary>
	/// 装備種別
	/// </summary>
	public class EquipType {
		// EEquipType
		public int type { set; get; }

		// EEquipCategory
		public int category { set; get; }

		// EAttackType
		public int attribute { set; get; }

		public string name { set; get; }
	}

	/// <summary>
	/// フリックアクションの cn (MasterFlickAction)
	/// </summary>
	public class EquipFlick {
		public int up { set; get; }
		public int left { set; get; }
	}

	public class EquipInfo {
		public int cn { set; get; }
		public string name { set; get; }
		public string detail { set; get; }

		// EEquipType (MasterEquip.type)
		public int type { set; get; }

		public int rarity_cn { set; get; }

		// 見た目の元になる装備 (0 なら自身)
		public int family_cn { set; get; }

		public int cost { set; get; }

		// 両手持ち
		public int hands { set; get; }

		// 盾の耐久値
		public int durability { set; get; }

		// 限界突破で上がるレベル上限
		public int level_upper { set; get; }

		// 売却時の内容 (MasterVend)
		public int vend_cn { set; get; }

		public EquipFlick flick { set; get; }
		public CatalogNo[] ability { set; get; }

		// 攻撃属性
		public EquipElement[] affe { set; get; }

		// 防御属性
		public EquipElement[] regi { set; get; }

		// 付与する状態異常
		public EquipElement[] infl { set; get; }

		// 状態異常耐性
		public EquipElement[] tole { set; get; }

		// 関連クエスト
		public CatalogNo[] quest { set; get; }

		// LV毎のステータス (経験値は MasterEquip.level の共通表)
		public LevelInfo[] level { set; get; }


		/// <summary>
		/// The element in the given slot: attack elements for eATK, defence elements for eDEF.
		/// Null when there is none.
		/// </summary>
		public EquipElement GetElementInfo( EElementPriority priority, EParamType type ) {
			EquipElement[] elements = ( type == EParamType.eATK ) ? affe : regi;
			if ( elements == null ) {
				return null;
			}

			for ( int i = 0; i < elements.Length; i++ ) {
				if ( elements[ i ] != null && elements[ i ].no == (int)priority ) {
					return elements[ i ];
				}
			}

			return null;
		}

		public EElement GetElement( EElementPriority priority, EParamType type ) {
			EquipElement element = GetElementInfo( priority, type );
			return ( element != null ) ? (EElement)element.cn : EElement.eNONE;
		}
	}

	public class MasterEquip : MasterBase {
		public EquipInfo[] list { set; get; }

		public EquipType[] type { set; get; }

		// 装備共通の経験値表 (level, exp)
		public LevelInfo[] level { set; get; }


		/// <summary>
		/// Returns the first equipment with this cn, or null. The list must be loaded.
		/// </summary>
		public EquipInfo Find( int cn ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].cn == cn ) {
					return list[ i ];
				}
			}

			return null;
		}

		public EquipType FindType( int _type ) {
			for ( int i = 0; i < type.Length; i++ ) {
				if ( type[ i ].type == _type ) {
					return type[ i ];
				}
			}

			return null;
		}

		public EquipType FindType( uint _type ) {
			return FindType( (int)_type );
		}

		/// <summary>
		/// 0 for an equipment the table does not hold.
		/// </summary>
		public int GetCost( int cn ) {
			EquipInfo info = Find( cn );
			return ( info != null ) ? info.cost : 0;
		}

		/// <summary>
		/// The cn of the first equipment whose related quests hold this quest, or 0.
		/// </summary>
		public int GetRelatedQuestItem( int questCn ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].quest == null ) {
					continue;
				}

				foreach ( CatalogNo no in list[ i ].quest ) {
					if ( no.cn == questCn ) {
						return list[ i ].cn;
					}
				}
			}

			return 0;
		}

		/// <summary>
		/// The highest level of the experience table whose experience is reached; 1 below the first
		/// row or without a table.
		/// </summary>
		public int FindEquipLevel( int exp ) {
			int result = 1;
			if ( level == null ) {
				return result;
			}

			for ( int i = 0; i < level.Length; i++ ) {
				if ( level[ i ].exp <= exp && result < level[ i ].level ) {
					result = level[ i ].level;
				}
			}

			return result;
		}

		/// <summary>
		/// Experience needed for a level from the common table; 0 for a level it does not hold.
		/// </summary>
		public int FindLevelExp( int lv ) {
			if ( level != null ) {
				for ( int i = 0; i < level.Length; i++ ) {
					if ( level[ i ].level == lv ) {
						return level[ i ].exp;
					}
				}
			}

			return 0;
		}

		public LevelInfo GetLevelInfo( int cn, int lv ) {
			EquipInfo info = Find( cn );
			return ( info != null ) ? GetLevelInfo( info, lv ) : null;
		}

		/// <summary>
		/// The stats at a level, interpolated between the equipment's rows as CharaInfo.GetLevelInfo
		/// does, in a new row (adding onto it leaves the master unchanged). Levels past the last row
		/// give the last row's stats. Null when the equipment has no rows.
		/// </summary>
		public LevelInfo GetLevelInfo( EquipInfo equip, int lv ) {
			if ( equip == null || equip.level == null || equip.level.Length <= 0 ) {
				return null;
			}

			LevelInfo[] rows = equip.level;
			LevelInfo from = rows[ rows.Length - 1 ];
			LevelInfo to = from;
			float per = 0;
			for ( int i = 1; i < rows.Length; i++ ) {
				if ( lv < rows[ i ].level ) {
					from = rows[ i - 1 ];
					to = rows[ i ];
					per = (float)( lv - from.level ) / (float)( to.level - from.level );
					break;
				}
			}

			LevelInfo li = new LevelInfo();
			li.level = lv;
			li.exp = FindLevelExp( lv );
			li.hp = Mathf.RoundToInt( Mathf.Lerp( from.hp, to.hp, per ) );
			li.atk = Mathf.RoundToInt( Mathf.Lerp( from.atk, to.atk, per ) );
			li.def = Mathf.RoundToInt( Mathf.Lerp( from.def, to.def, per ) );
			li.itv = Mathf.RoundToInt( Mathf.Lerp( from.itv, to.itv, per ) );
			return li;
		}

		/// <summary>
		/// The inventory entries a character can wear: those with a master row of a wearable
		/// category (weapon to accessory). Any character can wear any of them; a weapon of one of the
		/// character's own types only earns a bonus.
		/// </summary>
		public List<InventoryEquipInfo> GetEnableEquipList( CharaInfo chara, InventoryEquipInfo[] inventory ) {
			List<InventoryEquipInfo> result = new List<InventoryEquipInfo>();
			if ( inventory == null ) {
				return result;
			}

			foreach ( InventoryEquipInfo item in inventory ) {
				EquipType equipType = ( item != null && Find( item.cn ) != null ) ? FindType( Find( item.cn ).type ) : null;
				if ( equipType != null && (int)EEquipCategory.eWEAPON <= equipType.category && equipType.category <= (int)EEquipCategory.eACCESSORY ) {
					result.Add( item );
				}
			}

			return result;
		}

		/// <summary>
		/// The id of the strongest entry of the category (highest hp+atk+def at its level) whose cost
		/// fits the capacity (a negative capacity means no limit); -1 when none fits. On a tie the
		/// first entry wins.
		/// </summary>
		public long GetBest( EEquipCategory category, CharaInfo chara, List<InventoryEquipInfo> enableList, int capacity ) {
			long best = -1;
			int bestPower = int.MinValue;
			foreach ( InventoryEquipInfo item in enableList ) {
				EquipInfo info = Find( item.cn );
				EquipType equipType = ( info != null ) ? FindType( info.type ) : null;
				if ( equipType == null || equipType.category != (int)category || ( 0 <= capacity && capacity < info.cost ) ) {
					continue;
				}

				LevelInfo param = GetLevelInfo( info, item.level );
				int power = ( param != null ) ? param.hp + param.atk + param.def : 0;
				if ( bestPower < power ) {
					bestPower = power;
					best = item.id;
				}
			}

			return best;
		}
	}
}
