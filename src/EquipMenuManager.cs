/*
 * Drives the equipment-editing screen for one party member. Awake falls back to the game state's
 * party when none is being edited, and Start copies that member's six equipment slots into
 * m_equipment and hands them to EquipMenuStatus, the character model and the info tabs. Taps on
 * the type list, the item list and the myset windows come back here; they push a slot array into
 * m_status and refresh the tabs and model, while paired out/in animations swap the type-choice and
 * equip-choice panels. m_status holds the working array, and m_equipment keeps the entry values so
 * OnExit can tell whether anything changed before committing or leaving.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Equipメニューの管理
/// </summary>
public class EquipMenuManager : MonoBehaviour
{
	/// <summary>マイセットウィンドウ</summary>
	public PartyEditEquipSelect m_sMysetWindow;
	/// <summary>スキルタブ</summary>
	public PartyEditEquipSkill m_sSkillInfo;
	/// <summary>能力タブ</summary>
	public PartyEditEquipAbility m_sAbilityInfo;
	/// <summary>攻撃属性タブ</summary>
	public PartyEditEquipElementTable m_sAtkElement;
	/// <summary>防御属性タブ</summary>
	public PartyEditEquipElementTable m_sDefElement;
	/// <summary>ホームマネージャ</summary>
	public HomeManager_PartyEdit m_editHomeManager;

	/// <summary>キャラが装備している装備Cnを格納しておく配列</summary>
	public long[] m_equipment;
	/// <summary>編集中パーティの場所</summary>
	public int m_slotId;
	/// <summary>編集中キャラのキャラID</summary>
	public int m_charaId;
	/// <summary>編集中キャラ情報</summary>
	public UserCharacterInfo m_chara;
	/// <summary>ステータスコンポーネント</summary>
	public EquipMenuStatus m_status;
	/// <summary>武器選択コンポーネント</summary>
	public EquipMenuChoiceEquip m_equipChoice;
	/// <summary>タイプ選択のアニメーション</summary>
	public AnimationController m_animTypeChoice;
	/// <summary>装備選択のアニメーション</summary>
	public AnimationController m_animEquipChoice;
	/// <summary>キャラ表示のアニメーション</summary>
	public AnimationController m_animCharaModel;

	/// <summary>チュートリアルイベントメッセージウインドウ</summary>
	public TutorialMessageWindow m_tutorialMessage;

	/// <summary>
	/// Rebuilt by CreateList in Start and again after each myset load; handed out through
	/// GetUserEquipItemList.
	/// </summary>
	private UserEquipItemList m_equipList;
	/// <summary>
	/// Found in the scene in Start; every preview, hide and reshow below goes through it, so Start
	/// must have run before any tap handler.
	/// </summary>
	private EquipMenuChara	m_charaModel;

	/// <summary>
	/// Whether the model was active before a panel swap or myset window opened; ChangeTypeChoice,
	/// MysetCancel, SaveEquip and LoadEquipEnd restore that state from it.
	/// </summary>
	private bool m_modelEnableByType;

	/// <summary>
	/// ユーザーの装備リストを返します
	/// </summary>
	public UserEquipItemList GetUserEquipItemList()
	{
		return m_equipList;
	}

	void Awake()
	{
		// Cleared on entry; OnPressBack sets it again on the way out.
		PartyEditManager.GotoEquip = false;

		//	編集情報が設定されていない場合は、既定のパーティを設定
		if( null == PartyEditManager.EditParty )
		{
			// Party ID 1 and party chara ID 1 are used so that GetPartyInfo and GetPartyCharaInfo
			// have something to look up in Start.
			PartyEditManager.EditParty = GameStateManager.Party;
			PartyEditManager.EditPartyID = 1;
			PartyEditManager.EditPartyCharaID = 1;
		}

		// Start replaces this with m_charaId - 1.
		m_slotId = 0;
	}

	/// <summary>
	/// 読み込み直後の処理
	/// </summary>
	void Start( )
	{
		m_charaModel = FindObjectOfType<EquipMenuChara>();

		PartyCharaInfo chara = GetPartyCharaInfo();
		m_chara			= UserCharacterInfo.Find(chara.cn);
		m_charaId		= chara.cn;
		// Slot index is the character number minus one, e.g. cn 3 gives slot 2.
		m_slotId		= m_charaId - 1;
		
		//	選択されているキャラクターの装備品を読み込みます
		m_equipment		= new long[6];
		// Slot order is 0 main weapon, 1 sub weapon, 2 head, 3 body, 4 and 5 accessories;
		// SaveEquip, LoadEquip, the duplicate checks and EquipMenuStatus all use this same order.
		m_equipment[0]	= chara.equip.wpn_m;
		m_equipment[1]	= chara.equip.wpn_s;
		m_equipment[2]	= chara.equip.head;
		m_equipment[3]	= chara.equip.body;
		m_equipment[4]	= chara.equip.acce_1;
		m_equipment[5]	= chara.equip.acce_2;
		//	装備品ステータスを初期化
		m_status.Init(m_equipment);
		
		//	すべての装備品を持っていることにして「のちのち自前戦闘で使うであろう計算」を予め行いましょう
		//	装備変更したときにしかリストの更新をしない
		m_equipList = UserEquipItemList.CreateList();

		//	キャラモデルの装備品を変えます
		m_charaModel.Init( m_equipment );

		//	上の作業が終わったら、残り二つのタブのデータも読み込んでしまいましょう
		ResetTabs( m_equipment );

		// Called last because the tutorial may hide the model's parent object, which must already
		// be set up.
		DispTutorial();
	}

	/// <summary>
	/// チュートリアル処理
	/// </summary>
	public void DispTutorial()
	{
		//	フリック操作チュートリアルは表示完了している場合は表示しない
		if( GameStateManager.Tutorial.IsClear( ETutorial.eSUB_FLICK ) )
		{
			return;
		}

		// フリック操作記載のある装備品の有無
		bool isExists = false;
		// The hint counts only when some item has an up or left flick value above zero that is not
		// the unacquired marker (scFlickUnacquired); items with no flick data are skipped.
		foreach( UserEquipItem item in UserEquipItemList.CreateList() )
		{
			if( item.m_masterData.flick == null ){ continue; }

			if( item.m_masterData.flick.up > 0 && item.m_masterData.flick.up != BattleDefine.scFlickUnacquired ) 
			{
				isExists = true;
				break;
			}
			
			if( item.m_masterData.flick.left > 0 && item.m_masterData.flick.left != BattleDefine.scFlickUnacquired )
			{
				isExists = true;
				break;
			}
		}

		//	フリック操作記載のある装備品の有無
		if( !isExists ) 
		{
			return;
		}
		
		//	キャラモデルを非表示にする
		m_charaModel.transform.parent.gameObject.SetActive(false);

		// Text 34 of the tutorial table is shown first; its callback opens a tips window, and that
		// window's callback shows the model again and reports the flick tutorial as cleared, which
		// makes the IsClear check above return early from then on.
		m_tutorialMessage.Init( TextManager.GetSplit( ETextType.tutorial, 34 ), 
							  () => 
							  {
								//	チュートリアルチップスを出す
								TutorialTipsWindowCommon window = TutorialTipsWindowCommon.Create( );
								window.RegistPage( "tutorial_004_00", 4, () => 
								{
									m_charaModel.transform.parent.gameObject.SetActive(true);
									NetworkManager.TutorialClear( ETutorial.eSUB_FLICK, null );
								} );
								window.DispTutorial();
							  } );
	}

	/// <summary>
	/// 装備品ウインドウ、スキルタブと属性タブを初期化します
	/// </summary>
	/// <param name="equipment"> キャラが装備しているアイテムCn </param>
	private void ResetTabs( long[] equipment )
	{
		//	装備品データの初期化
		m_sSkillInfo.Init( m_chara.m_userData, GameStateManager.Inventory.GetEquip( equipment[0] ) );

		// The skill tab above sees only slot 0, the main weapon looked up in the inventory, while
		// the ability tab and both element tables get the whole array.
		m_sAbilityInfo.Init( m_chara.m_userData, equipment );

		//	属性情報
		m_sAtkElement.InitAttack( m_charaId, equipment );

		m_sDefElement.InitDef( m_charaId, equipment );
	}

	/// <summary>
	/// Mainから参照される、(実家仕様上)キャラCn=キャラIDを返します
	/// </summary>
	public int GetCharaId()
	{
		return m_charaId;
	}

	/// <summary>
	/// 編集中のパーティキャラ情報を返します
	/// </summary>
	public PartyCharaInfo GetPartyCharaInfo()
	{
		// Both lookups depend on PartyEditManager.EditParty, EditPartyID and EditPartyCharaID,
		// which Awake fills in when they are empty.
		PartyInfo	partyInfo	= GetPartyInfo();
		return		partyInfo.GetChara( PartyEditManager.EditPartyCharaID );
	}

	/// <summary>
	/// パーティ情報を返します
	/// </summary>
	public PartyInfo GetPartyInfo()
	{
		return PartyEditManager.EditParty.Find( PartyEditManager.EditPartyID );
	}

	/// <summary>
	/// 選択詳細に立ち戻る
	/// </summary>
	/// <param name="part"></param>
	public void OnResetEquipTap( EEquipmentPart part )
	{
		//	キャラの装備品を間借り方式で差し替え
		long[] equipment = m_status.GetEquipments( );
		
		//	一応 部位番号は検索
		switch( part )
		{
		case EEquipmentPart.eMAIN_WEAPON:
			// The model is re-equipped from m_status's current array for the tapped part; m_status
			// itself is not changed here.
			m_charaModel.EquipMainWeapon( equipment[(int)part], false );
			//	両刀・双剣の場合は
			if( ( m_charaModel.m_charaModel.GetWeapon( ) != EEquipmentType.eDUALSWORD  ) &&
				( m_charaModel.m_charaModel.GetWeapon( ) != EEquipmentType.eKNUKCLE ) )
			{
				// The sub weapon is put back on the model only when the main weapon type is
				// neither dual sword nor knuckle.
				m_charaModel.EquipSubWeapon( equipment[1], false );
			}
			break;
		case EEquipmentPart.eSUB_WEAPON:
			m_charaModel.EquipSubWeapon( equipment[(int)part], false );
			break;
		case EEquipmentPart.eHEAD:
			m_charaModel.EquipHelm( equipment[(int)part], false );
			break;
		case EEquipmentPart.eBODY:
			m_charaModel.EquipBody( equipment[(int)part], false );
			break;
		}

		// Accessory parts match no case, so the model is left as it is; in every case the type
		// list is shown again.
		ChangeTypeChoice();
	}

	/// <summary>
	/// タイプ選択ウインドウで、選択タグが押された時に呼び出し
	/// </summary>
	/// <param name="choice"> 押されたタグ </param>
	public void	OnChoiceTap( EquipMenuChoice choice )
	{
		//	装備していない場合は装備していることにして表示
		m_equipChoice.CreateList( choice.GetPart(), m_status.GetEquipments() );

		// The item list is built for the tapped part from the working array before the panels
		// swap.
		ChangeEquipChoice();
	}

	/// <summary>
	/// 装備選択ウインドウで、装備されたアイテムを受け取る
	/// </summary>
	/// <param name="ids">	選択された装備Cnの配列 </param>
	public void	OnChoiceEquipTap( long[] ids )
	{
		//	親クラスのステータスに反映
		m_status.SetEquips( ids );

		//	装備情報ウィンドウのデータの初期化
		ResetTabs( ids );

		// m_status clones ids, so later edits of the caller's array do not reach it; the tabs are
		// refreshed from ids and the type list returns.
		ChangeTypeChoice();
	}

	/// <summary>
	/// Leaving depends on whether any slot differs from the entry values, on IsNeedChange (cost
	/// over when m_status.Init last ran, which also happens after a myset load) and on IsCostOver
	/// (save button now disabled). No edit and over cost, or over at Init and still over, shows a
	/// message and stays; other cases leave directly or ask whether to save or to leave unsaved.
	/// </summary>
	public void OnExit( )
	{		
		bool isDifEquip = false;
		long[] equipments = m_status.GetEquipments();
		// Stops at the first slot that differs from the value taken in Start.
		for( int i = 0; i < m_equipment.Length; ++i )
		{
			if( m_equipment[i] != equipments[i] )
			{
				isDifEquip = true;
				break;
			}
		}

		if ( isDifEquip )
		{
			if ( m_status.IsNeedChange )
			{
				if ( m_status.IsCostOver )
				{
					// 開始時からコストオーバーしていて、装備を変更してもまだコストオーバーしている場合。
					// メッセージだけ表示し、戻れない。
					PopupManager.Create("コストオーバーしています。\r\n装備を変更してください。", null, ESEMenuKind.eWINDOW_OPEN );
				}
				else
				{
					// 開始時はコストオーバーしていて、装備変更で解消した場合。
					// 保存するか聞く。
					PopupManager.CreateYesNo("装備が変更されています。\r\n保存しますか？", ( PopupManager.Result )( (act) =>
					{
						// Only the confirm action commits; declining keeps the edit and stays on
						// this screen.
						if ( act == EAction.ePROGRESS )
						{
							OnCommitTap();
						}
					}), ESEMenuKind.eWINDOW_OPEN );
				}
			}
			else
			{
				if ( m_status.IsCostOver )
				{
					// 装備変更でコストオーバーした場合。
					// 保存せずに戻るか聞く。
					PopupManager.CreateYesNo("コストオーバーしています。\r\n保存せずに戻りますか？", ( PopupManager.Result )( (act) =>
					{
						if ( act == EAction.ePROGRESS )
						{
							// Confirm leaves without writing to the party, dropping the edit;
							// declining stays.
							OnPressBack();
						}
					}), ESEMenuKind.eWINDOW_OPEN );
				}
				else
				{
					// 装備が変更されていて、
					// コストオーバーしていない場合。
					PopupManager.CreateYesNo("装備が変更されています。\r\n保存しますか？", ( PopupManager.Result )( (act) =>
					{
						if ( act == EAction.ePROGRESS )
						{
							// Confirm saves and leaves; declining leaves without saving.
							OnCommitTap();
						}
						else
						{
							OnPressBack();
						}
					}), ESEMenuKind.eWINDOW_OPEN );
				}
			}
		}
		else
		{
			// 装備変更をしていない
			// もしくは
			// 装備を変えて、溢れそうな状態に一から遷移していない場合

			if ( m_status.IsCostOver )
			{
				// コストオーバーの状態で入って来た場合、キャンセルすることはできない。
				// メッセージだけ表示し、戻れない。
				PopupManager.Create("コストオーバーしています。\r\n装備を変更してください。", null, ESEMenuKind.eWINDOW_OPEN );
			}
			else
			{
				// Nothing changed and within cost: leave with no prompt.
				OnPressBack();
			}
		}
	}

	public void OnCommitTap()
	{
		//	変更された装備データを取得
		long[] equip = m_status.GetEquipments();
		// Replaces the edited member's whole equip object in memory; this method itself makes no
		// network call.
		CharaEquipInfo equipInfo = new CharaEquipInfo( equip );

		//	装備情報を書き換え
		PartyCharaInfo partyChara	= GetPartyCharaInfo();
		{
			partyChara.equip	= equipInfo;
		}

		OnPressBack();
	}

	public void OnPressBack()
	{
		LauncherManager launcher = FindObjectOfType<LauncherManager>();

		// Tells party edit, when it is the screen gone back to, that it was reached by leaving the
		// equip screen (the menu's character choice is no return to it).
		PartyEditManager.GotoEquip = null == launcher || LauncherManager.m_vPrevScene.LastOrDefault() == LauncherManager.EHomeType.ePARTYEDIT;
		if( null != launcher )
		{
			// With a launcher, going back is left to it.
			launcher.PrevScene();
		}
		else
		{
			// Without a launcher, the model and type panels animate out, then the scene goes to
			// party select when the previous scene is named Equip, otherwise back one step.
			m_animCharaModel.PlayOutAnimation();
			m_animTypeChoice.PlayOutAnimation();

			//	ここでシーン変更。
			if( SceneChanger.Instance.PrevScene == "Equip" )
			{
				SceneChanger.Request( ESceneID.ePARTYSELECT, false );
			}
			else
			{
				SceneChanger.RequestBack( false );
			}
		}
	}

	/// <summary>
	/// マイセットロードが択ばれたら、
	/// タイプ選択ウインドウをどかして、
	/// マイセットロード領域を表示します
	/// </summary>
	public void OnMysetLoad()
	{
		//	元状態の保存
		m_modelEnableByType = m_charaModel.gameObject.activeSelf;

		//	両方を一瞬でどかす
		m_animCharaModel.PlayForceOutAnimation();
		m_animTypeChoice.PlayOutAnimation();

		// Waits for the type panel's out animation to end, then shows the model and opens the load
		// window with LoadEquip and MysetCancel as its result callbacks.
		GameStateManager.StartCheckAnimationEnd(m_animTypeChoice,
												( ) =>
											{
												//	キャラクターだけ復活させて
												m_charaModel.gameObject.SetActive( true );
												//	キャラクターのみアニメーションで表示
												m_animCharaModel.PlayInAnimation();

												//	マイセット選択画面の初期化
												m_sMysetWindow.InitLoad( m_charaId, PartyEditManager.EditPartyID, LoadEquip, MysetCancel );
											} );
	}

	/// <summary>
	/// マイセットセーブが択ばれたら、
	/// タイプ選択ウインドウをどかして、
	/// マイセットセーブ領域を表示します
	/// </summary>
	public void OnMysetSave()
	{		
		//	元状態の保存
		m_modelEnableByType = m_charaModel.gameObject.activeSelf;

		//	両方を一瞬でどかす
		m_animCharaModel.PlayForceOutAnimation();
		m_animTypeChoice.PlayOutAnimation();

		// Same flow as OnMysetLoad, but the window saves and reports to SaveEquip.
		GameStateManager.StartCheckAnimationEnd(m_animTypeChoice,
												( ) =>
											{
												//	キャラクターだけ復活させて
												m_charaModel.gameObject.SetActive( true );
												//	キャラクターのみアニメーションで表示
												m_animCharaModel.PlayInAnimation();

												//	マイセット選択画面の初期化
												m_sMysetWindow.InitSave( m_charaId, PartyEditManager.EditPartyID, SaveEquip, MysetCancel );
											} );

	}
	
	/// <summary>
	/// 指定した位置に現在の装備状態をセーブします
	/// </summary>
	/// <param name="slotID"></param>
	public void SaveEquip( int slotID )
	{
		//	装備情報を書き換え
		long[] equip						= m_status.GetEquipments( );
		// Stores the slot chosen in the myset window plus the six working slots, in the same order
		// as m_equipment.
		CharaEquipTemplate EquipTemplate	= new CharaEquipTemplate();
		{
			EquipTemplate.no			= slotID;
			EquipTemplate.wpn_m			= equip[0];
			EquipTemplate.wpn_s			= equip[1];
			EquipTemplate.head			= equip[2];
			EquipTemplate.body			= equip[3];
			EquipTemplate.acce_1		= equip[4];
			EquipTemplate.acce_2		= equip[5];
		}
		// The callback is null, so the display is restored at once without waiting for the server
		// reply.
		NetworkManager.SaveMyset( m_charaId, EquipTemplate, null );
		
		//	表示の戻しを行います
		m_animTypeChoice.PlayInAnimation();
		// Model visibility returns to what it was when the myset window opened.
		m_charaModel.gameObject.SetActive( m_modelEnableByType );
		m_animCharaModel.PlayInAnimation();
		m_charaModel.Init( m_status.GetEquipments( ) );
	}

	/// <summary>
	/// マイセット読み込み・保存領域、元の表示状態に戻す関数
	/// </summary>
	public void MysetCancel()
	{
		//	キャラクターだけ復活させて
		m_charaModel.gameObject.SetActive( m_modelEnableByType );
		//	キャラクターのみアニメーションで表示
		m_animCharaModel.PlayInAnimation();
		
		//	表示の戻しを行います
		m_animTypeChoice.PlayInAnimation();
		// Redraws the model from the unchanged working array.
		m_charaModel.Init( m_status.GetEquipments( ) );
	}
	
	/// <summary>
	/// 指定した位置から編成情報を読み込んで現在の装備と差し替えます
	/// </summary>
	/// <param name="slotID"></param>
	public void LoadEquip( int slotID )
	{
		PartyCharaInfo		CharaParty	= GetPartyCharaInfo();
		CharaInfo			CharaData	= GameStateManager.CharaList.Find( m_charaId );
		// A slot with no template leaves all six entries at 0, which loads as an empty set.
		CharaEquipTemplate	EquipTemplate= CharaData.FindMyset( slotID );
		
		long[]				equipments	= new long[6];
		if( EquipTemplate != null )
		{
			equipments[ 0 ]				= EquipTemplate.wpn_m;
			equipments[ 1 ]				= EquipTemplate.wpn_s;
			equipments[ 2 ]				= EquipTemplate.head;
			equipments[ 3 ]				= EquipTemplate.body;
			equipments[ 4 ]				= EquipTemplate.acce_1;
			equipments[ 5 ]				= EquipTemplate.acce_2;
		}
		
		//	装備が重複するか調べる
		bool isDupleEquipment			= false;
		
		// A clash counts only for a nonzero item that another member wears in the same slot;
		// accessories are matched across both slots, e.g. another member's acce_2 equal to the
		// loaded acce_1 counts.
		foreach( var chara in GetPartyInfo().chara )
		{
			//	自分が選択しているキャラはスキップ
			if( chara.cn == m_charaId ){ continue; }

			if( chara.equip.wpn_m == equipments[ 0 ] && chara.equip.wpn_m > 0 ||
				chara.equip.wpn_s == equipments[ 1 ] && chara.equip.wpn_s > 0 ||
				chara.equip.head == equipments[ 2 ] && chara.equip.head > 0 ||
				chara.equip.body == equipments[ 3 ] && chara.equip.body > 0 ||
				chara.equip.acce_1 == equipments[ 4 ] && chara.equip.acce_1 > 0 ||
				chara.equip.acce_1 == equipments[ 5 ] && chara.equip.acce_1 > 0 ||
				chara.equip.acce_2 == equipments[ 5 ] && chara.equip.acce_2 > 0 ||
				chara.equip.acce_2 == equipments[ 4 ] && chara.equip.acce_2 > 0 )
			{
				isDupleEquipment		= true;
				break;
			}
		}
		
		//	装備が重複しない場合
		if( !isDupleEquipment )
		{
			// No clash: the loaded set is applied directly.
			LoadEquipEnd( equipments );
		}
		else
		{
			PopupManager.CreateYesNo( "他のキャラクターが装備している\r\nアイテムが設定されています。\r\nキャラクターから装備を外しますか。",
									  ( EAction result ) =>
									  {
											//	装備を外すことにした
											if( result == EAction.ePROGRESS ) 
											{
												// Yes strips the clashing items from the other
												// members; no blanks them in the loaded set instead;
												// either way LoadEquipEnd then applies the result.
												PartyRemoveEquip( equipments );
											}
											//	装備を外さない場合は0で空欄にする
											else
											{
												equipments = GetNotDistinctEquips( equipments );
											}
											
											LoadEquipEnd( equipments );
									  },
									  ESEMenuKind.eWINDOW_OPEN );
		}
	}
	
	/// <summary>
	/// 重複した装備をパーティ全員から取り外します
	/// </summary>
	public void PartyRemoveEquip( long[] equipments )
	{
		// Writes straight into the other members' equip data: a slot is set to 0 when it equals
		// the loaded value for that slot, and either accessory slot is cleared when it matches
		// either loaded accessory.
		foreach( var chara in GetPartyInfo().chara )
		{
			if( chara.cn == m_charaId ){ continue; }
			{
				if( chara.equip.wpn_m == equipments[ 0 ]	){ chara.equip.wpn_m	= 0; }
				if( chara.equip.wpn_s == equipments[ 1 ]	){ chara.equip.wpn_s	= 0; }
				if( chara.equip.body == equipments[ 3 ]	){ chara.equip.body	= 0; }
				if( chara.equip.head == equipments[ 2 ]	){ chara.equip.head	= 0; }
				
				if( chara.equip.acce_1 == equipments[ 4 ]|| chara.equip.acce_1 == equipments[ 5 ] ){ chara.equip.acce_1	= 0; }
				if( chara.equip.acce_2 == equipments[ 5 ]|| chara.equip.acce_2 == equipments[ 4 ] ){ chara.equip.acce_2	= 0; }
			}
		}
	}
	
	/// <summary>
	/// 重複している装備を0にしたものを返します
	/// </summary>
	public long[] GetNotDistinctEquips( long[] equipments )
	{
		// Changes and returns the same array it was given; a loaded slot becomes 0 when any other
		// member wears the same value there, with each loaded accessory checked against both of
		// that member's accessory slots.
		foreach( var chara in GetPartyInfo().chara )
		{
			if( chara.cn == m_charaId ){ continue; }
			{
				if( chara.equip.wpn_m == equipments[ 0 ]	){ equipments[ 0 ] = 0; }
				if( chara.equip.wpn_s == equipments[ 1 ]	){ equipments[ 1 ] = 0; }
				if( chara.equip.body == equipments[ 3 ]	){ equipments[ 3 ] = 0; }
				if( chara.equip.head == equipments[ 2 ]	){ equipments[ 2 ] = 0; }
				
				if( chara.equip.acce_1 == equipments[ 4 ]|| chara.equip.acce_2 == equipments[ 4 ] ){ equipments[ 4 ] = 0; }
				if( chara.equip.acce_2 == equipments[ 5 ]|| chara.equip.acce_1 == equipments[ 5 ] ){ equipments[ 5 ] = 0; }
			}
		}
		
		return equipments;
	}
	
	/// <summary>
	/// ロードを行った後の処理
	/// </summary>
	/// <param name="equipments"></param>
	public void LoadEquipEnd( long[] equipments )
	{		
		// Init rather than SetEquips, so the start values behind the (+n) display and IsNeedChange
		// are reset to the loaded set.
		m_status.Init( equipments );
		
		//	すべての装備品を持っていることにして「のちのち自前戦闘で使うであろう計算」を予め行いましょう
		//	装備変更したときにしかリストの更新をしない
		m_equipList	= UserEquipItemList.CreateList();

		//	スキルと属性を再計算
		ResetTabs( equipments );

		//	キャラクターの再描画
		m_charaModel.Init( equipments );
		
		//	表示を戻す
		m_charaModel.gameObject.SetActive( m_modelEnableByType );
		// Both panels animate back in after the model is redrawn.
		m_animCharaModel.PlayInAnimation();
		m_animTypeChoice.PlayInAnimation();
	}
	
	/// <summary>
	/// タイプ選択ウインドウを隠して、
	/// 装備選択ウインドウを表示します
	/// </summary>
	public void ChangeEquipChoice()
	{
		//	「モデルを出すかどうか」だけ取りだしてとっとく
		m_modelEnableByType = m_charaModel.gameObject.activeSelf;
		
		// The model state is recorded before hiding so ChangeTypeChoice can restore it; once the
		// type panel's animation ends, the model is forced on and the equip list and model snap
		// in.
		m_animTypeChoice.PlayForceOutAnimation();
		//	両方を一瞬でどかす
		m_animCharaModel.PlayForceOutAnimation();
		GameStateManager.StartCheckAnimationEnd( m_animTypeChoice,
												( ) =>
												{
													//	キャラモデルを「出す」
													m_charaModel.gameObject.SetActive( true );
													
													//	両方を一瞬で出したいのでここで一瞬出しにしときます
													m_animEquipChoice.PlayForceInAnimation();
													m_animCharaModel.PlayForceInAnimation();
												});
	}
	
	/// <summary>
	/// 装備選択ウインドウを隠して、
	/// タイプ選択ウインドウを表示します
	/// </summary>
	public void ChangeTypeChoice()
	{
		//	ここほんとは反応止めるため
		m_animEquipChoice.PlayForceOutAnimation();
		
		//	両方を一瞬でどかす
		m_animCharaModel.PlayForceOutAnimation();
		// Restores the model visibility saved by the last ChangeEquipChoice or myset open.
		GameStateManager.StartCheckAnimationEnd( m_animEquipChoice,
												( ) =>
												{
													//	ここで初期の「出る・出ない」を再現します
													m_charaModel.gameObject.SetActive( m_modelEnableByType );
													
													m_animTypeChoice.PlayForceInAnimation();
													m_animCharaModel.PlayForceInAnimation();
												});
	}

	/// <summary>
	/// 引数にグループIDとtrueを渡すと指定したグループのアクティブなトグル
	/// </summary>
	private void SetForceToggleActive(int group, bool enable)
	{
		// Does nothing when the group has no active toggle or that toggle has no UIToggledObjects.
		UIToggle activeToggle = UIToggle.GetActiveToggle(group);
		if (activeToggle == null)
		{
			return;
		}
		UIToggledObjects obj = activeToggle.GetComponent<UIToggledObjects>();
		if (obj == null)
		{
			return;
		}
		for (int i = 0; i < obj.activate.Count; i++)
		{
			// Objects in activate follow enable, while objects in deactivate are turned off
			// whatever enable is.
			obj.activate[i].SetActive(enable);
		}
		for (int i = 0; i < obj.deactivate.Count; i++)
		{
			obj.deactivate[i].SetActive(false);
		}
	}
}
