using System.Collections.Generic;

/// <summary>
/// パーティ編成(送信用) : one party as the formation requests send it.
/// </summary>
public class FormationInfo {
	/// <summary>
	/// パーティ番号
	/// </summary>
	public int party_no { get; set; }

	/// <summary>
	/// リーダーの隊列番号
	/// </summary>
	public int leader_no { get; set; }

	/// <summary>
	/// メンバー
	/// </summary>
	public List<CharaInfo> chara { get; set; }

	/// <summary>
	/// メンバー(1人)
	/// </summary>
	public class CharaInfo {
		public CharaInfo() {
		}

		public CharaInfo( int no, int cn, int behavior, int position, CharaEquipInfo equip ) {
			this.no = no;
			this.cn = cn;
			this.behavior = behavior;
			this.position = position;
			this.equip = equip;
		}

		public int no { get; set; }
		public int cn { get; set; }
		public int behavior { get; set; }
		public int position { get; set; }
		public CharaEquipInfo equip { get; set; }
	}
}
