using System.Collections.Generic;

namespace Master {
	/// <summary>
	/// The equipment table's picks from the player's inventory (apart, as they need the inventory
	/// classes).
	/// </summary>
	public partial class MasterEquip {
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
