/*
 * The player's inventory: items, equipment, equipment stamps, materials and link jewels, plus the
 * equipment capacity. InventoryInfo offers linear lookups by id or cn over these arrays. The item
 * filter and the equipment link-jewel helpers also consult the Master tables through MasterData.
 * None of the InventoryInfo lookups checks its array for null, so each array must be filled before
 * it is searched.
 */
using Master;

public class InventoryItemInfo {
	public InventoryItemInfo() {

	}


	public long id { set; get; }
	public int cn { set; get; }
	public int count { set; get; }
};

public class InventoryEquipInfo {
	public InventoryEquipInfo() {

	}


	/// <summary>
	/// Builds equipment that is not owned yet. The id stays 0 and the level defaults to 1, and the
	/// remaining fields keep their default of 0.
	/// </summary>
	public InventoryEquipInfo( int _cn, int _level = 1 ) {
		this.id = 0;
		this.cn = _cn;
		this.level = _level;
	}


	/// <summary>
	/// Copies cn, level and modifier from an EquipItemInfo. The id is set to 0, so the result
	/// matches no owned entry in GetEquip unless an owned entry also has id 0.
	/// </summary>
	public InventoryEquipInfo( EquipItemInfo equip ) {
		this.id = 0;
		this.cn = equip.cn;
		this.level = equip.level;
		this.modifier = equip.modifier;
	}


	public long id { set; get; }
	public int cn { set; get; }
	public int level { set; get; }
	public int level_exp { set; get; }
	public int level_cap { set; get; }

	//限界突破数：現在の限界突破段階
	public int level_break { set; get; }

	//限界突破数：最大数
	public int level_break_count_max { set; get; }

	//封印状態
	public int custody { set; get; }

	//リンクジュエルcn。ModifierInfoのcnに対応。
	public int modifier { set; get; }

	public int vend_compose { set; get; }

	public int vend_whale { set; get; }

	public int compose_exp { set; get; }


	/// <summary>
	/// Looks up the master link jewel by this equipment's modifier cn. It returns null when the
	/// master has no entry with that cn.
	/// </summary>
	public ModifierInfo GetModifierInfo() {
		return MasterData.Modifier.Find( this.modifier );
	}
	/// <summary>
	/// Chains two master lookups, jewel then ability_cn. It stops with null when the jewel lookup
	/// fails.
	/// </summary>
	public AbilityInfo GetModifierAbility() {
		var info = GetModifierInfo();
		return info != null ? MasterData.Ability.Find( info.ability_cn ) : null;
	}
};

public class InventoryMaterialInfo {
	public InventoryMaterialInfo() {

	}


	public long id { set; get; }
	public int cn { set; get; }
	public int count { set; get; }
};

public class InventoryEquipStampInfo {
	public InventoryEquipStampInfo() {

	}


	/// <summary>
	/// 装備CN
	/// </summary>
	public int cn { set; get; }

	/// <summary>
	/// スタンプ数
	/// </summary>
	public int count { set; get; }
};

public class InventoryModifier {
	public InventoryModifier() {

	}
	

	//リンクジュエルマスタのcnに対応
	public int cn { set; get; }
	public int count { set; get; }
};

public class InventoryInfo {
	public InventoryInfo() {

	}
	

	//アイテム
	public InventoryItemInfo[] item { set; get; }

	//装備
	public InventoryEquipInfo[] equip { set; get; }

	//装備スタンプ
	public InventoryEquipStampInfo[] equip_stamp { set; get; }

	//素材
	public InventoryMaterialInfo[] material { set; get; }

	//リンクジュエル
	public InventoryModifier[] modifier { set; get; }

	//　装備最大保持数
	public int equip_limit { set; get; }


	/// <summary>
	/// Searches owned equipment by unique id, not by cn, and returns the first match or null.
	/// </summary>
	public InventoryEquipInfo GetEquip( long id ) {
		foreach ( InventoryEquipInfo info in equip ) {
			if ( id == info.id ) {
				return info;
			}
		}

		return null;
	}


	public InventoryModifier GetModifier( int cn ) {
		foreach ( InventoryModifier info in modifier ) {
			if ( cn == info.cn ) {
				return info;
			}
		}

		return null;
	}


	public InventoryEquipStampInfo GetEquipStamp( int cn ) {
		foreach ( InventoryEquipStampInfo info in equip_stamp ) {
			if ( cn == info.cn ) {
				return info;
			}
		}

		return null;
	}


	/// <summary>
	/// True when at least one owned piece has this cn, whatever its level or id.
	/// </summary>
	public bool IsExistEquip( int cn ) {
		foreach ( InventoryEquipInfo info in equip ) {
			if ( cn == info.cn ) {
				return true;
			}
		}

		return false;
	}


	/// <summary>
	/// Keeps the items whose master entry type equals the requested EItemType. Items missing from
	/// the Item master are skipped rather than matched. The result is a new list, which is empty
	/// when nothing matches.
	/// </summary>
	public System.Collections.Generic.List<InventoryItemInfo> GetItemList( EItemType type ) {
		System.Collections.Generic.List<InventoryItemInfo> result = new System.Collections.Generic.List<InventoryItemInfo>();
		
		foreach ( InventoryItemInfo info in item ) {
			ItemInfo mInfo = MasterData.Item.Find( info.cn );
			if ( mInfo == null ) {
				continue;
			}

			if ( (int)type == mInfo.type ) {
				result.Add( info );
			}
		}

		return result;
	}


	public InventoryItemInfo GetItem( int cn ) {
		foreach ( InventoryItemInfo info in item ) {
			if ( cn == info.cn ) {
				return info;
			}
		}

		return null;
	}


	/// <summary>
	/// Adds up count across every entry with this cn. For example, two stacks of 3 and 5 give 8,
	/// whereas GetItem returns only the first stack.
	/// </summary>
	public int GetItemCount( int cn ) {
		int result = 0;

		foreach ( InventoryItemInfo info in item ) {
			if ( cn == info.cn ) {
				result += info.count;
			}
		}

		return result;
	}


	/// <summary>
	/// Matches on the material's id, not its cn.
	/// </summary>
	public InventoryMaterialInfo GetMaterial( int id ) {
		foreach ( InventoryMaterialInfo info in material ) {
			if ( id == info.id ) {
				return info;
			}
		}

		return null;
	}


	/// <summary>
	/// Returns the count of the first material entry with this cn, without adding up later entries.
	/// It returns 0 when none matches.
	/// </summary>
	public int GetMaterialCount( int cn ) {
		foreach ( InventoryMaterialInfo info in material ) {
			if ( cn == info.cn ) {
				return info.count;
			}
		}

		return 0;
	}
};
