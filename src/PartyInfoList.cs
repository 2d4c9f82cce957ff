using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// パーティメンバー(1人)
/// </summary>
public class PartyCharaInfo {
	/// <summary>
	/// 隊列番号 (1 がリーダー)
	/// </summary>
	public int no { get; set; }

	/// <summary>
	/// キャラクターCN
	/// </summary>
	public int cn { get; set; }

	/// <summary>
	/// 配置位置 (3x3 のマス番号)
	/// </summary>
	public int position { get; set; }

	/// <summary>
	/// 行動設定 (1: オート)
	/// </summary>
	public int behavior { get; set; }

	/// <summary>
	/// 装備
	/// </summary>
	public CharaEquipInfo equip { get; set; }

	public PartyCharaInfo Clone() {
		return new PartyCharaInfo() {
			no = this.no,
			cn = this.cn,
			position = this.position,
			behavior = this.behavior,
			equip = ( equip != null ) ? equip.Clone() : null,
		};
	}

	/// <summary>
	/// Same member, place, behaviour and equipment.
	/// </summary>
	public bool IsSame( PartyCharaInfo other ) {
		if ( other == null || no != other.no || cn != other.cn || position != other.position || behavior != other.behavior ) {
			return false;
		}
		long[] a = ( equip != null ) ? equip.ToArray() : new long[ 6 ];
		long[] b = ( other.equip != null ) ? other.equip.ToArray() : new long[ 6 ];
		for ( int i = 0; i < a.Length; i++ ) {
			if ( a[ i ] != b[ i ] ) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 隊列番号の昇順
	/// </summary>
	public static int CompareNo( PartyCharaInfo x, PartyCharaInfo y ) {
		return x.no.CompareTo( y.no );
	}
}

/// <summary>
/// パーティ情報(1編成)
/// </summary>
public class PartyInfo {
	/// <summary>
	/// パーティ番号
	/// </summary>
	public int no { get; set; }

	/// <summary>
	/// リーダーの隊列番号
	/// </summary>
	public int leader_no { get; set; }

	/// <summary>
	/// メンバー
	/// </summary>
	public List<PartyCharaInfo> chara { get; set; }

	/// <summary>
	/// キャラクターCNで検索
	/// </summary>
	public PartyCharaInfo GetChara( int cn ) {
		return ( chara != null ) ? chara.Find( x => x.cn == cn ) : null;
	}

	/// <summary>
	/// 隊列番号で検索
	/// </summary>
	public PartyCharaInfo GetCharaFromNo( int no ) {
		return ( chara != null ) ? chara.Find( x => x.no == no ) : null;
	}

	/// <summary>
	/// 配置位置で検索
	/// </summary>
	public PartyCharaInfo GetCharaFromPosi( int posi ) {
		return ( chara != null ) ? chara.Find( x => x.cn > 0 && x.position == posi ) : null;
	}

	/// <summary>
	/// The position of character cn, or -1 when it is not in the party.
	/// </summary>
	public int GetCharaPosi( int cn ) {
		PartyCharaInfo info = GetChara( cn );
		return ( info != null ) ? info.position : -1;
	}

	/// <summary>
	/// The position of member number no. A number without a member is the helper's: its place
	/// is the friend slot the party screen saved for this party (-1 when none was saved).
	/// </summary>
	public int GetPosition( int no ) {
		PartyCharaInfo info = GetCharaFromNo( no );
		if ( info != null ) {
			return info.position;
		}
		return PlayerPrefs.GetInt( GameDefine.sFRIENDPOSI + this.no, -1 );
	}

	/// <summary>
	/// メンバーを全員外す
	/// </summary>
	public void Clear() {
		chara.Clear();
	}

	/// <summary>
	/// Puts character cn in as member number no at posi. A character already in the party keeps
	/// its behaviour and equipment and leaves its old place; a new one starts unequipped.
	/// </summary>
	public void SetChara( int no, int posi, int cn ) {
		PartyCharaInfo info = GetChara( cn );
		if ( info != null ) {
			chara.Remove( info );
		} else {
			CharaInfo owned = ( GameStateManager.CharaList != null ) ? GameStateManager.CharaList.Find( cn ) : null;
			info = new PartyCharaInfo() { cn = cn, behavior = ( owned != null ) ? owned.behavior : 0, equip = new CharaEquipInfo() };
		}
		info.no = no;
		info.position = posi;
		chara.Add( info );
	}

	/// <summary>
	/// キャラクターを外す
	/// </summary>
	public void RemoveChara( int cn ) {
		chara.RemoveAll( x => x.cn == cn );
	}

	/// <summary>
	/// Moves character cn to posi; a member standing there takes cn's old place.
	/// </summary>
	public void ChangePosition( int cn, int posi ) {
		PartyCharaInfo info = GetChara( cn );
		if ( info == null ) {
			return;
		}
		ChangePositionFromPosi( info.position, posi );
	}

	/// <summary>
	/// Swaps what stands at the two places (either may be empty).
	/// </summary>
	public void ChangePositionFromPosi( int from, int to ) {
		PartyCharaInfo a = GetCharaFromPosi( from );
		PartyCharaInfo b = GetCharaFromPosi( to );
		if ( a != null ) {
			a.position = to;
		}
		if ( b != null ) {
			b.position = from;
		}
	}

	/// <summary>
	/// Swaps the member numbers no1 and no2 (e.g. a new leader takes number 1).
	/// </summary>
	public void Swap( int no1, int no2 ) {
		PartyCharaInfo a = GetCharaFromNo( no1 );
		PartyCharaInfo b = GetCharaFromNo( no2 );
		if ( a != null ) {
			a.no = no2;
		}
		if ( b != null ) {
			b.no = no1;
		}
	}

	/// <summary>
	/// True when both parties hold the same members in the same places with the same settings.
	/// </summary>
	public bool Compare( PartyInfo other ) {
		if ( other == null || leader_no != other.leader_no || chara.Count != other.chara.Count ) {
			return false;
		}
		foreach ( var c in chara ) {
			if ( !c.IsSame( other.GetCharaFromNo( c.no ) ) ) {
				return false;
			}
		}
		return true;
	}

	public PartyInfo Clone() {
		return new PartyInfo() {
			no = this.no,
			leader_no = this.leader_no,
			chara = ( chara != null ) ? chara.ConvertAll( x => x.Clone() ) : new List<PartyCharaInfo>(),
		};
	}
}

/// <summary>
/// パーティ一覧
/// </summary>
public class PartyInfoList {
	/// <summary>
	/// メインパーティ番号
	/// </summary>
	public int main_no { get; set; }

	/// <summary>
	/// パーティ一覧
	/// </summary>
	public List<PartyInfo> list { get; set; }

	/// <summary>
	/// パーティ番号で検索
	/// </summary>
	public PartyInfo Find( int no ) {
		return ( list != null ) ? list.Find( x => x.no == no ) : null;
	}

	/// <summary>
	/// Member cn of party partyNo, or null.
	/// </summary>
	public PartyCharaInfo GetChara( int partyNo, int cn ) {
		PartyInfo party = Find( partyNo );
		return ( party != null ) ? party.GetChara( cn ) : null;
	}

	/// <summary>
	/// A deep copy, for editing without touching the list it came from.
	/// </summary>
	public PartyInfoList Clone() {
		return new PartyInfoList() {
			main_no = this.main_no,
			list = ( list != null ) ? list.ConvertAll( x => x.Clone() ) : new List<PartyInfo>(),
		};
	}
}
