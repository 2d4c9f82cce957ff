/// <summary>
/// Holds the six equipment slots of a character as item ids, where 0 means an empty slot. It
/// converts to and from a long array in the fixed order main weapon, sub weapon, head, body,
/// accessory 1, accessory 2. It can also copy itself slot by slot. CharaEquipTemplate adds a preset
/// number, so the same slots can be stored as a numbered preset.
/// </summary>
public class CharaEquipInfo {
	public CharaEquipInfo() {
	}

	
	/// <summary>
	/// A short array fills only the leading slots. For example, {10, 20} sets wpn_m=10 and wpn_s=20
	/// and leaves the other four at 0. A longer array ignores anything past index 5.
	/// </summary>
	public CharaEquipInfo( long[] equipments ) {
		wpn_m = ( 0 < equipments.Length ) ? equipments[ 0 ] : 0;
		wpn_s = ( 1 < equipments.Length ) ? equipments[ 1 ] : 0;
		head = ( 2 < equipments.Length ) ? equipments[ 2 ] : 0;
		body = ( 3 < equipments.Length ) ? equipments[ 3 ] : 0;
		acce_1 = ( 4 < equipments.Length ) ? equipments[ 4 ] : 0;
		acce_2 = ( 5 < equipments.Length ) ? equipments[ 5 ] : 0;
	}


	/// <summary>
	/// 頭
	/// </summary>
	public long head { set; get; }

	/// <summary>
	/// 胴
	/// </summary>
	public long body { set; get; }

	/// <summary>
	/// アクセサリ1
	/// </summary>
	public long acce_1 { set; get; }

	/// <summary>
	/// アクセサリ2
	/// </summary>
	public long acce_2 { set; get; }

	/// <summary>
	/// 主武器
	/// </summary>
	public long wpn_m { set; get; }

	/// <summary>
	/// 副武器
	/// </summary>
	public long wpn_s { set; get; }


	// 装備情報を複製する
	public CharaEquipInfo Clone() {
		return
			new CharaEquipInfo() {
				head = this.head,
				body = this.body,
				acce_1 = this.acce_1,
				acce_2 = this.acce_2,
				wpn_m = this.wpn_m,
				wpn_s = this.wpn_s,
			};
	}


	/// <summary>
	/// Uses the same slot order as the array constructor, so new CharaEquipInfo(x.ToArray())
	/// rebuilds the same slots.
	/// </summary>
	public long[] ToArray() {
		long[] arr = new long[ 6 ];
		arr[ 0 ] = this.wpn_m;
		arr[ 1 ] = this.wpn_s;
		arr[ 2 ] = this.head;
		arr[ 3 ] = this.body;
		arr[ 4 ] = this.acce_1;
		arr[ 5 ] = this.acce_2;

		return arr;
	}
}


/// <summary>
/// A numbered equipment preset. CharaInfo.FindMyset looks presets up by no.
/// </summary>
public class CharaEquipTemplate : CharaEquipInfo {
	public CharaEquipTemplate() {

	}


	public int no { set; get; }
};
