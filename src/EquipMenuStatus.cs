/*
 * Shows the edited character's name, level, HP, attack, defense and equipment cost, and keeps its
 * own copy of the six-slot array that EquipMenuManager reads back through GetEquipments. Init sums
 * the character's level stats with each item's level-0 stats, stores them as the start values and
 * binds the slot buttons. SetEquip and SetEquips replace slots and call UpdateParam, which
 * recalculates and shows the change from the start. SetCost compares the equipped cost with
 * capacity plus any timed extension and disables the save button when over; that disabled state is
 * what IsCostOver reports.
 */
using UnityEngine;
using System;

/// <summary>
/// 装備品情報
/// </summary>
public class EquipMenuStatus : MonoBehaviour
{
	/// <summary>ステータス状態</summary>
	private enum EStatusType
	{
		/// <summary>装備込の総合値</summary>
		eTOTAL	= 0,
		/// <summary>増減値</summary>
		eADD	= 1,
		/// <summary>初期値</summary>
		eINIT	= 2,
	};

	/// <summary>キャラ名</summary>
	public UILabel	m_name;
	/// <summary>レベル</summary>
	public UILabel	m_lv;

	/// <summary>表示するHP</summary>
	public UILabel[] m_hp;
	/// <summary>表示する攻撃</summary>
	public UILabel[] m_atk;
	/// <summary>表示する防御</summary>
	public UILabel[] m_def;

	//	------ 以下コスト関係計算

	/// <summary>全選択武器コストの合計</summary>
	int m_totalCostNum;

	/// <summary>全選択武器コストの表示</summary>
	public UILabel m_totalCost;

	/// <summary>装備できるコストの合計(パーティ合計)</summary>
	int	m_partyCostNum;

	/// <summary>装備できるコストの最大値表示</summary>
	public UILabel m_limitCost;

	/// <summary>装備変更ボタン</summary>
	public UIButton m_equipSetButton;

	/// <summary>鎧アイコン</summary>
	public ArmorClassIconSet	m_armorClass;

	/// <summary>
	/// Each of these three arrays is indexed by EStatusType: total with equipment, difference from
	/// the start, and the start value taken in Init; the label arrays use the same indices for
	/// total and difference.
	/// </summary>
	[HideInInspector]
	/// <summary>ステータスの計算状態</summary>
	private int[] m_hpNum = new int[3];
	[HideInInspector]
	/// <summary>ステータスの計算状態</summary>
	private int[] m_atkNum = new int[3];
	[HideInInspector]
	/// <summary>ステータスの計算状態</summary>
	private int[] m_defNum = new int[3];

	/// <summary>
	/// 装備情報
	/// </summary>
	public long[] m_equipment;

	/// <summary>
	/// キャラモデルサイド
	/// </summary>
	public EquipMenuChara m_charaModel;

	/// <summary>
	/// 選択中のボタン
	/// </summary>
	public EquipMenuChoice[] m_choiceBtn;

	/// <summary>
	/// 編集中キャラ
	/// </summary>
	private UserCharacterInfo m_param;

	/// <summary>
	/// Fetched from the manager on each Init and used to sum cost over the party members.
	/// </summary>
	private PartyInfo m_party;

	/// <summary>
	/// マネージャー
	/// </summary>
	private EquipMenuManager m_manager;
	
	/// <summary>
	/// 攻撃タイプアイコン
	/// </summary>
	public UISprite m_atkType;

	/// <summary>
	/// 攻撃属性アイコン
	/// </summary>
	public ElementIcon m_atkElement;

	public UIButton m_costExtendButton;

	public UILabel m_costExtendExpire;

	public ItemUsePopup m_itemUsePopup;

	/// <summary>
	/// MinValue when there is no extension, which makes the remaining time negative and hides the
	/// countdown.
	/// </summary>
	private System.DateTime m_costExpireDate = System.DateTime.MinValue;

	/// <summary>
	/// Starting at MinValue makes the first Update refresh at once.
	/// </summary>
	private System.DateTime m_costNowPrev = System.DateTime.MinValue;

	private System.TimeSpan m_costExtendTime = System.TimeSpan.MinValue;

	/// <summary>
	/// Set at the end of each Init; read through IsNeedChange.
	/// </summary>
	private bool m_defaultCostOver;

	public bool IsCostOver
	{
		get
		{
			// With no save button, cost is never reported as over.
			if ( null == m_equipSetButton )
			{
				return false;
			}					
			return m_equipSetButton.isEnabled == false;
		}
	}

	public bool IsNeedChange
	{
		get
		{
			return m_defaultCostOver;
		}
	}

	void Update()
	{
		// m_param is null until the first Init, so nothing refreshes before then; after that the
		// countdown updates at most about once per second of server time.
		if ( m_param != null && m_costNowPrev + TimeSpan.FromSeconds( 1 ) < GameStateManager.GetServerNow() )
		{
			UpdateExtendCost( m_costExpireDate, GameStateManager.GetServerNow() );
			m_costNowPrev = GameStateManager.GetServerNow();
		}
	}

	/// <summary>
	/// 読み込み時
	/// </summary>
	public void	Init( long[] equipmentList )
	{
		if ( m_manager == null )
		{
			m_manager = FindObjectOfType<EquipMenuManager>();
		}
		
		// パーティ状態を取得
		m_party = m_manager.GetPartyInfo();

		//	装備品ステータスを初期化
		{
			//	中身を設定しておく

			//	基準値を初期化
			m_param = UserCharacterInfo.Find( m_manager.m_charaId );
			// SetCharacter ends in SetCost, which still uses the previous cost total;
			// SetTotalParam below recomputes it and calls SetCost again.
			SetCharacter();
			
			// Totals come first so the next lines can copy them as the start values that
			// UpdateParam subtracts from.
			SetTotalParam( equipmentList );

			//	装備している防具の重さ
			m_armorClass.Init( m_param.m_masterData );
			
			//	数値の初期化
			m_hpNum[ (int)EStatusType.eINIT ]	= m_hpNum[ (int)EStatusType.eTOTAL ];
			m_atkNum[ (int)EStatusType.eINIT ]	= m_atkNum[ (int)EStatusType.eTOTAL ];
			m_defNum[ (int)EStatusType.eINIT ]	= m_defNum[ (int)EStatusType.eTOTAL ];
			
			//	装備品を初期化
			m_equipment		= new long[6];
			// Copies the first six entries, so the caller's array is not shared; equipmentList
			// must hold at least six.
			m_equipment[0]	= equipmentList[0];
			m_equipment[1]	= equipmentList[1];
			m_equipment[2]	= equipmentList[2];
			m_equipment[3]	= equipmentList[3];
			m_equipment[4]	= equipmentList[4];
			m_equipment[5]	= equipmentList[5];
		}


		//	被らないところから計算しなおします
		m_hp[(int)EStatusType.eADD].enabled	= false;
		m_atk[(int)EStatusType.eADD].enabled = false;
		m_def[(int)EStatusType.eADD].enabled = false;

		// UpdateWeapon reads m_equipment, so it must follow the copy above.
		UpdateWeapon();

		//	選択肢の初期化
		if( 0 < m_choiceBtn.Length )
		{
			for( int i = 0; i < m_choiceBtn.Length; ++i )
			{
				if( null == m_choiceBtn[i] ){ continue; }

				// Button i is bound to part i, so the button array follows the slot order of
				// m_equipment.
				m_choiceBtn[i].Init( (EEquipmentPart)i );
				m_choiceBtn[i].SetInfo( m_equipment[ i ] );
			}
		}

		if ( m_itemUsePopup != null )
		{
			m_itemUsePopup.Init( OnCostExtend );
		}

		// Read after SetCost has set the save button, so it captures the cost state at this Init.
		m_defaultCostOver = IsCostOver;
	}

	/// <summary>
	/// 指定した部位の装備Cnを指定してステータスを変更
	/// </summary>
	/// <param name="part"> キャラの部位 </param>
	/// <param name="id"> 変更後の装備番号 </param>
	public void	SetEquip( EEquipmentPart part, long id )
	{
		// Writes into the live array that GetEquipments hands out.
		m_equipment[(int)part] = id;

		//	変更したならパラメータを更新
		UpdateParam();

		if( (int)part < m_choiceBtn.Length && null != m_choiceBtn[ (int)part ] )
		{
			//	選択中の装備Cnの設定
			m_choiceBtn[ (int)part ].SetInfo( id );
		}
	}

	public void	SetEquips( long[] ids )
	{
		// Replaces the array with a copy, so the caller's array stays separate.
		m_equipment = ids.Clone() as long[];

		//	変更したならパラメータを更新
		UpdateParam();

		for( int i = 0; i < m_choiceBtn.Length; ++ i )
		{
			EquipMenuChoice btn					= m_choiceBtn[ i ];
			if( null == btn ){ continue; }
			btn.SetInfo( m_equipment[ i ] );
		}
	}

	/// <summary>
	/// キャラ情報を表示します
	/// </summary>
	private void SetCharacter()
	{
		m_name.text			= m_param.m_masterData.name;
		m_lv.text			= m_param.m_userData.level.ToString();
		
		InitExtendCost();
	}

	public void OnCostExtend( int itemCn )
	{
		PopupManager.CreateUseConfirm( itemCn, ( EAction act ) =>
		                          	{
		                          		if ( act == EAction.ePROGRESS )
		                          		{
		                          			// After confirmation the server call reports to
		                          			// CostExtendResult.
		                          			NetworkManager.EquipCapacityExtend( m_manager.m_charaId, itemCn, CostExtendResult );
		                          		}
		                          	} );
	}

	public void CostExtendResult( EAction act )
	{
		// Looked up again so the updated extension data is read.
		m_param = UserCharacterInfo.Find( m_manager.m_charaId );

		InitExtendCost();

		m_itemUsePopup.Close( );
	}

	private void InitExtendCost()
	{
		if ( m_param.m_userData.extend_expire != null )
		{
			// Parsed with DateTime.Parse; a null value means no extension.
			m_costExpireDate = DateTime.Parse( m_param.m_userData.extend_expire );
		}
		else
		{
			m_costExpireDate = DateTime.MinValue;
		}
		
		UpdateExtendCost( m_costExpireDate, GameStateManager.GetServerNow() );
	}

	public bool IsExtendPeriod( string expireString )
	{
		// Decides whether the extension amount counts in SetCost.
		return ( expireString != null && GameStateManager.CheckCloseDate( expireString, true ) == false );
	}

	private void UpdateExtendCost( DateTime expire, DateTime now )
	{
		TimeSpan validTime = expire - now;
		SetExtendCostUI( validTime );
	}

	private void SetExtendCostUI( TimeSpan time )
	{
		// The extension counts only while time left is positive; then the extend button is hidden
		// and the countdown shown, otherwise the reverse.
		bool enable = true && time > TimeSpan.Zero;

		if ( m_costExtendButton != null )
		{
			m_costExtendButton.gameObject.SetActive( !enable );
		}

		if ( m_costExtendExpire != null )
		{
			m_costExtendExpire.gameObject.SetActive( enable );
		}

		if ( enable && m_costExtendExpire != null )
		{
			m_costExtendExpire.text = "コスト拡張中　あと";
			// Only the largest whole unit is shown, truncated: 1 day 5 hours shows 1日, and 59
			// minutes 30 seconds shows 59分.
			if ( time.TotalDays >= 1.0d )
			{
				m_costExtendExpire.text += string.Format( "{0}日", (int)time.TotalDays );
			}
			else if ( time.TotalHours >= 1.0d )
			{
				m_costExtendExpire.text += string.Format( "{0}時間", (int)time.TotalHours );
			}
			else if ( time.TotalMinutes >= 1.0d )
			{
				m_costExtendExpire.text += string.Format( "{0}分", (int)time.TotalMinutes );
			}
			else
			{
				m_costExtendExpire.text += string.Format( "{0}秒", (int)time.TotalSeconds );
			}
		}

		// Runs on every countdown refresh, so the limit drops back once the extension expires.
		SetCost( );
	}

	/// <summary>
	/// 装備込のパラメータを計算しなおします
	/// </summary>
	/// <param name="ids"></param>
	public void	SetTotalParam( long[] ids )
	{
		//	キャラ基本値の計算
		Master.LevelInfo levelInfo		= m_param.GetLevelInfo();
		{
			m_hpNum[ (int)EStatusType.eTOTAL ] 
											= levelInfo.hp;
			m_atkNum[ (int)EStatusType.eTOTAL ] 
											= levelInfo.atk;
			m_defNum[ (int)EStatusType.eTOTAL ] 
											= levelInfo.def;
		}
		
		m_totalCostNum						= 0;

		//	現在装備してるアイテムのステータスを計算して合わせる
		for( int i = 0; i < ids.Length; ++i )
		{
			//	なかったらスルー
			UserEquipItem equip	= UserEquipItem.Find( ids[ i ] );
			// Slots with no item, or no level-0 data, add neither stats nor cost.
			if( equip == null ){ continue; }
			
			//	MstからレベルIDを取得して計算情報を取得
			Master.LevelInfo levelData= equip.GetLevelInfo( 0 );
			if( levelData == null ){ continue; }
			
			//	パラメータを追加して、
			{
				m_hpNum[ (int)EStatusType.eTOTAL ] 
										+= levelData.hp;
				m_atkNum[ (int)EStatusType.eTOTAL ] 
										+= levelData.atk;
				m_defNum[ (int)EStatusType.eTOTAL ] 
										+= levelData.def;
			}
			//	コストを追加します
			m_totalCostNum												+= equip.m_masterData.cost;
		}
		
		// 得意な武器に装備を変更しているか検査
		long weaponCn = ( ids != null && 0 < ids.Length ) ? ids[ 0 ] : 0;

		bool bFavoriteWeaponType = GameStateManager.CheckGoodEquipType( weaponCn, m_param.m_masterData.cn );
		
		// 武器が得意な武器だったら + 20%
		if ( bFavoriteWeaponType == true )
		{
			// Applied after all items are summed, e.g. total attack 250 becomes (int)(250 * 1.2f)
			// = 300.
			m_atkNum[ (int)EStatusType.eTOTAL ] = (int) ( m_atkNum[ (int)EStatusType.eTOTAL ] * 1.2f );
		}
		
		//	数値の反映
		m_hp[ (int)EStatusType.eTOTAL ].text = m_hpNum[ (int)EStatusType.eTOTAL ].ToString();
		m_atk[ (int)EStatusType.eTOTAL ].text = m_atkNum[ (int)EStatusType.eTOTAL ].ToString();
		m_def[ (int)EStatusType.eTOTAL ].text = m_defNum[ (int)EStatusType.eTOTAL ].ToString();

		m_partyCostNum = 0;

		// The member whose no equals this character's cn adds the working total; every other
		// member adds its stored equipment cost.
		for ( int i = 0; i < m_party.chara.Count; i++ )
		{
			// パーティ中にそのキャラが存在した場合、switchingの集計を使ってしまう。
			if ( m_party.chara[ i ].no == m_param.m_userData.cn )
			{
				m_partyCostNum += m_totalCostNum;
				continue;
			}
			else	// もちろん、switchingの状態ではなかったら確定した値を使う
			{
				m_partyCostNum += GameStateManager.GetCost( m_party.chara[ i ].equip );
			}
		}
		
		SetCost();
	}



	public void SetCost( )
	{
		// 拡張コスト
		int extendCost = IsExtendPeriod( m_param.m_userData.extend_expire ) ? m_param.m_userData.extend : 0;

		// 拡張中はアニメーションさせる
		foreach ( var anima in m_limitCost.GetComponents<UITweener>() )
		{
			// Tweens on the limit label run only while an extension is active.
			anima.enabled = extendCost > 0;
		}

		// キャラクターコスト + 拡張コスト
		int totalCost =  m_param.equip_capa + extendCost;
		
		// 表示
		m_totalCost.text = m_totalCostNum.ToString() + "/";
		// The limit is equip_capa plus the extension only during its period, e.g. capacity 40 and
		// extension 10 give a limit of 50, so a total of 45 shows 45/50 in white and 55 shows in
		// red.
		m_limitCost.text = totalCost.ToString();
		
		if( totalCost < m_totalCostNum ) 
		{
			m_totalCost.color = Color.red;
		}
		else
		{
			m_totalCost.color = Color.white;
		}
		
		if ( m_equipSetButton != null )
		{
			// A total equal to the limit still counts as within cost and keeps saving enabled.
			m_equipSetButton.isEnabled = totalCost >= m_totalCostNum;
		}
	}

	/// <summary>
	/// パラメータを更新する
	/// </summary>
	public void	UpdateParam()
	{
		//	最初の基準値から今の値を合計して
		SetTotalParam(m_equipment);

		//	変更分と初期値を計算する
		m_hpNum[ (int)EStatusType.eADD ]	
			= m_hpNum[ (int)EStatusType.eTOTAL ] - m_hpNum[ (int)EStatusType.eINIT ];
		// Difference from the start, e.g. start 120 and total 135 gives +15, shown as (+15) in
		// green below; -15 shows as (-15) in red, and 0 leaves the label hidden.
		m_atkNum[ (int)EStatusType.eADD ]	
			= m_atkNum[ (int)EStatusType.eTOTAL ] - m_atkNum[ (int)EStatusType.eINIT ];
		m_defNum[ (int)EStatusType.eADD ]	
			= m_defNum[ (int)EStatusType.eTOTAL ] - m_defNum[ (int)EStatusType.eINIT ];
		
		//	被らないところから計算しなおします
		m_hp[ (int)EStatusType.eADD ].enabled	= false;
		m_atk[ (int)EStatusType.eADD ].enabled = false;
		m_def[ (int)EStatusType.eADD ].enabled = false;

		//	値が変化していたらカウントする
		if( m_atkNum[ (int)EStatusType.eADD ] < 0 )
		{
			m_atk[ (int)EStatusType.eADD ].text		= "(" + m_atkNum[ (int)EStatusType.eADD ].ToString( ) + ")";
			m_atk[ (int)EStatusType.eADD ].enabled	= true;
			m_atk[ (int)EStatusType.eADD ].color	= new Color( 1.0f, 0.0f, 0.0f );
		}
		else if( 0 < m_atkNum[ (int)EStatusType.eADD ] )
		{
			m_atk[ (int)EStatusType.eADD ].text		= "(+" + m_atkNum[ (int)EStatusType.eADD ].ToString( ) + ")";
			m_atk[ (int)EStatusType.eADD ].enabled	= true;
			m_atk[ (int)EStatusType.eADD ].color	= new Color( ( 4.0f / 255.0f ), ( 114.0f / 255.0f ), ( 0.0f / 255.0f ));
		}
		
		if( m_defNum[ (int)EStatusType.eADD ] < 0 )
		{
			m_def[ (int)EStatusType.eADD ].text		= "(" + m_defNum[ (int)EStatusType.eADD ].ToString( ) + ")";
			m_def[ (int)EStatusType.eADD ].enabled	= true;
			m_def[ (int)EStatusType.eADD ].color	= new Color( 1.0f, 0.0f, 0.0f );
		}
		else if( 0 < m_defNum[ (int)EStatusType.eADD ] ) 
		{
			m_def[ (int)EStatusType.eADD ].text		= "(+" + m_defNum[ (int)EStatusType.eADD ].ToString( ) + ")";
			m_def[ (int)EStatusType.eADD ].enabled	= true;
			m_def[ (int)EStatusType.eADD ].color	= new Color( ( 4.0f / 255.0f ), ( 114.0f / 255.0f ), ( 0.0f / 255.0f ));
		}
		
		//	武器・属性アイコンも変わったかもしれないのでここで更新してしまいましょう
		UpdateWeapon( );
	}

	/// <summary>
	/// 適応している装備を返します
	/// </summary>
	public long[] GetEquipments()
	{
		// Returns the live array rather than a copy, so callers see later SetEquip changes.
		return m_equipment;
	}

	/// <summary>
	/// 攻撃タイプアイコン・攻撃属性アイコンの更新を行います
	/// </summary>
	private void	UpdateWeapon()
	{
		if( m_equipment.Length <= 0 ){ return; }
		
		//	ここで武器情報を調査しちゃいます
		UserEquipItem	equip		= null;
		equip						= UserEquipItem.Find( m_equipment[ 0 ] );
		
		Master.EquipInfo	equipment	= null;
		
		// An empty or unknown main weapon falls back to the character's bare-hand weapon from
		// master data.
		if( equip == null )
		{
			//	武器を装備していないようなので、素手装備を読み込む
			equipment				= MasterData.Equip.Find( (int)m_param.m_masterData.naked.wpn_m );
		}
		//	指定した番号に武器が存在する場合
		else
		{
			equipment				= equip.m_masterData;
		}

		//	装備の状態によって、武器選択ボタンを抑制するかを切り替え
		if ( m_choiceBtn.Length > (int)EEquipmentPart.eSUB_WEAPON )
		{
			// A two-handed main weapon disables the sub-weapon button.
			if( equipment != null && GameUtil.GetEquipHandType((EEquipType)equipment.type ) == EHandType.eBOTH )
			{
				m_choiceBtn[ (int)EEquipmentPart.eSUB_WEAPON ].SetButtonEnable( false );
			}
			else
			{
				m_choiceBtn[ (int)EEquipmentPart.eSUB_WEAPON ].SetButtonEnable( true );
			}
		}


		// 武器種によって鎧アイコンの表示を更新
		m_armorClass.CheckEquipType( equipment.type );

		//	武器アイコン表示更新
		UpdateWeaponIcon( );
	}
	
	/// <summary>
	/// 攻撃タイプアイコン・属性アイコンを更新
	/// </summary>
	private void	UpdateWeaponIcon()
	{
		Master.EquipInfo	equipment	= null;
		Master.EquipElement[] element	= null;
		
		//	ここで武器情報を調査しちゃいます
		UserEquipItem	equip		= UserEquipItem.Find( m_equipment[ 0 ] );
		if( equip != null )
		{
			equipment				= equip.m_masterData;
			element					= equipment.affe;
		}
		//	指定した番号に武器が存在しない場合
		else
		{
			//	素手装備の武器情報を取得
			equipment				= MasterData.Equip.Find( (int)m_param.m_masterData.naked.wpn_m );
			element					= equipment.affe;
		}
		
		//	アイコンを表示します
		if( equipment != null )
		{
			m_atkType.gameObject.SetActive( true );
			m_atkType.spriteName	= GameStateManager.GetWeaponSpriteName( equipment.cn );
		}
		//	存在しない場合非表示
		else
		{
			m_atkType.gameObject.SetActive( false );
		}
		
		m_atkElement.Init( element );
	}


}
