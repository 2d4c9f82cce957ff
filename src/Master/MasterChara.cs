using UnityEngine;

namespace Master {
	public class WeaponType {

		public WeaponType() {

		}


		//装備武器CN
		public int type { set; get; }
	};

	public class BondsInfo {
		public BondsInfo() {

		}


		// キャラ CN
		public int chara_cn { set; get; }

		// 親愛度解放 CN
		public int unlock_cn { set; get; }
	}

	public class CharaInfo {
		public CharaInfo() {
		}

		
		public int cn { set; get; }


		// 　キャラクター名
		public string name { set; get; }


		//キャラクター説明
		public string detail { set; get; }


		//　性別
		public int gender { set; get; }


		//　出身地
		public int area_cn { set; get; }


		//　キャラクターボイス
		public string voice { set; get; }


		//　キャラクター画像
		public string illust { set; get; }


		//　キャラクターのタイプ
		public int type { set; get; }


		//装備武器
		public WeaponType[] equip { set; get; }

	
		//素体の装備
		public CharaEquipInfo naked { set; get; }


		//　デッキ編成から指定できるスキルcn
		public CatalogNo[] skill { set; get; }


		//　LV毎のステータス情報
		public LevelInfo[] level { set; get; }

		//　キャラアビリティcn
		public CatalogNo[] ability { set; get; }

		//　関連クエストのcn
		public CatalogNo[] quest { set; get; }

		//　関連装備のcn
		public CatalogNo[] related { set; get; }

		public int unlock_cn { set; get; }

		//　キャラ親愛度情報
		public BondsInfo[] bonds { set; get; }


		/// <summary>
		/// レベル情報
		/// </summary>
		public LevelInfo GetLevelInfo( int now ) {
			if ( 0 >= level.Length ) {
				return null;
			}

			for ( int i = 1; i < level.Length; i++ ) {
				if ( now < level[ i ].level ) {
					LevelInfo li = new LevelInfo();

					// Assumes the levels rise strictly. Two equal neighbouring levels would divide
					// by zero.
					float per = (float)( now - level[ i - 1 ].level ) / (float)( level[ i ].level - level[ i - 1 ].level );

					li.level = now;
					li.atk = Mathf.RoundToInt( Mathf.Lerp( level[ i - 1 ].atk, level[ i ].atk, per ) );
					li.def = Mathf.RoundToInt( Mathf.Lerp( level[ i - 1 ].def, level[ i ].def, per ) );
					li.exp = Mathf.RoundToInt( Mathf.Lerp( level[ i - 1 ].exp, level[ i ].exp, per ) );
					li.hp = Mathf.RoundToInt( Mathf.Lerp( level[ i - 1 ].hp, level[ i ].hp, per ) );
					li.itv = Mathf.RoundToInt( Mathf.Lerp( level[ i - 1 ].itv, level[ i ].itv, per ) );
					li.equip_capacity = Mathf.RoundToInt( Mathf.Lerp( level[ i - 1 ].equip_capacity, level[ i ].equip_capacity, per ) );

					return li;
				}
			}

			return level[ level.Length - 1 ];
		}

		/// <summary>
		/// The inverse of the table by experience, truncated. For example, rows (level 1, exp 0)
		/// and (level 10, exp 900) with exp 450 give 0.5*9+1=5.5, which becomes 5. Experience past
		/// the last row gives the last level.
		/// </summary>
		public int GetLevelByExp( int exp ) {
			for ( int i = 1; i < level.Length; i++ ) {
				if ( exp < level[ i ].exp ) {
					float per = (float)( exp - level[ i - 1 ].exp ) / (float)( level[ i ].exp - level[ i - 1 ].exp );
					return (int)( per * ( level[ i ].level - level[ i - 1 ].level ) + level[ i - 1 ].level );
				}
			}
			
			return level[ level.Length - 1 ].level;
		}
		
		/// <summary>
		/// Index 0 is skipped, so a table with one row returns 0.
		/// </summary>
		public int GetLevelMax() {
			int max = 0;
			for ( int i = 1; i < level.Length; i++ ) {
				max = Mathf.Max( max, level[ i ].level );
			}

			return max;
		}
		
		public bool IsRelatedEquip( int equipCN ) {
			if ( related == null ) {
				return false;
			}

			for ( int i = 0; i < related.Length; i++ ) {
				if ( related[ i ].cn == equipCN ) {
					return true;
				}
			}
			return false;
		}

		public bool IsRelatedQuest( int questID ) {
			if ( quest == null ) {
				return false;
			}

			foreach ( CatalogNo no in quest ) {
				if ( no.cn == questID ) {
					return true;
				}
			}

			return false;
		}


		//タイプをチェック
		public bool IsPlayable() {
			bool check = false;

			check |= ( type == 1 );
			check |= ( type == 2 );

			return check;
		}
	};

	/// <summary>
	/// One level of a correlation (bond) entry: reached once its unlock condition is met.
	/// </summary>
	public class CorrelationLevel {
		public int level { set; get; }
		public int unlock_cn { set; get; }
		public int color { set; get; }
		public string text { set; get; }
	}

	public class CorrelationChara {
		public int cn { set; get; }
		public CorrelationLevel[] level { set; get; }
	}

	public class CorrelationLine {
		public int cn { set; get; }
		public CorrelationLevel[] level { set; get; }
	}

	/// <summary>
	/// 相関図
	/// </summary>
	public class Correlation {
		public CorrelationChara[] chara { set; get; }
		public CorrelationLine[] line { set; get; }
	}

	public class MasterChara : MasterBase {
		// The hero is character 1; the player's name replaces its master name.
		public const int HERO_CN = 1;

		public CharaInfo[] list { set; get; }

		public Correlation correlation { set; get; }


		/// <summary>
		/// Returns the first character with this cn, or null. The list must be loaded.
		/// </summary>
		public CharaInfo Find( int cn ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].cn == cn ) {
					return list[ i ];
				}
			}

			return null;
		}

		/// <summary>
		/// The cn of the first character whose related quests hold this quest, or 0.
		/// </summary>
		public int GetRelatedQuestChara( int questCn ) {
			for ( int i = 0; i < list.Length; i++ ) {
				if ( list[ i ].IsRelatedQuest( questCn ) ) {
					return list[ i ].cn;
				}
			}

			return 0;
		}

		/// <summary>
		/// Gives the hero the player's name. An empty name (no user yet) keeps the master name.
		/// </summary>
		public void SetHeroName( string name ) {
			if ( list == null || string.IsNullOrEmpty( name ) ) {
				return;
			}

			CharaInfo hero = Find( HERO_CN );
			if ( hero != null ) {
				hero.name = name;
			}
		}
	}
}
