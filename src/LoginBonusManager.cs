/*
 * Drives the monthly login-bonus screen. It reads the login-bonus response cached in
 * GameStateManager.ResData and binds each stamp slot in the table to its entry. A per-frame state
 * machine then runs the voice, the stamp animation, an optional treasure-box animation and the
 * popups, plus a completion sequence when the month is full. Slots call back into SetAtlusSprite
 * and GetIconSpriteAtlus to turn icon ids into an atlas and a sprite name through icon_name_list.
 * Update does nothing until StartDisplay has run, and on exit the cached response is cleared and
 * the object destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginBonusManager : MonoBehaviour
{
	/// <summary>
	/// Indexed by (int)EAtlus, so it holds eMAX (two) slots: the eLOGIN atlas at 0 and the eITEM
	/// atlas at 1. SetAtlusSprite disables any sprite whose atlas index falls outside this array.
	/// </summary>
	public UIAtlas[] atlasList = new UIAtlas[(int)EAtlus.eMAX];
	
	public enum EAtlus
	{
		eLOGIN,
		eITEM,
		eMAX,
	}
	
	/// <summary>
	/// These values are icon ids that also appear as keys in icon_name_list. StartDisplay uses
	/// eSTAMP_COMPLETE as the opened icon of the completion slot, and GetBoxColor maps the three
	/// box ids to drop grades.
	/// </summary>
	public enum EIcon
	{
		//共通
		eSTAMP_NORMAL	= 101,
		eSTAMP_BOX		= 102,
		eSTAMP_COMPLETE	= 103,
		//ボックス
		eBOX_NORMAL		= 201,
		eBOX_SILVER		= 202,
		eBOX_GOLD		= 203,
	};
	
	/// <summary>
	/// Maps an icon id from the response to the atlas slot and sprite name drawn for it. Ids
	/// missing here resolve through GetIconSpriteAtlus to eITEM with an empty name, which hides the
	/// sprite. Several ids share one sprite, for example 6 and 7. The Key also decides, in
	/// LoginStampItem.SetItemIcon, whether a slot shows its item sprite (eITEM) or its box sprite
	/// (eLOGIN).
	/// </summary>
	Dictionary<int, KeyValuePair<EAtlus, string>> icon_name_list = new Dictionary<int, KeyValuePair<EAtlus, string>>
	{ 
		{ 1,	new KeyValuePair<EAtlus, string>(EAtlus.eLOGIN, "05_stamp_00") }, 
		{ 2,	new KeyValuePair<EAtlus, string>(EAtlus.eITEM, "item_icon0007") }, 
		{ 3,	new KeyValuePair<EAtlus, string>(EAtlus.eITEM, "item_icon0001") }, 
		{ 4,	new KeyValuePair<EAtlus, string>(EAtlus.eITEM, "item_icon0006") }, 
		{ 5,	new KeyValuePair<EAtlus, string>(EAtlus.eITEM, "item_icon0013") }, 
		{ 6,	new KeyValuePair<EAtlus, string>(EAtlus.eITEM, "item_icon0012") }, 
		{ 7,	new KeyValuePair<EAtlus, string>(EAtlus.eITEM, "item_icon0012") }, 
		{ 8,	new KeyValuePair<EAtlus, string>(EAtlus.eITEM, "item_icon0008") }, 
		{ 9,	new KeyValuePair<EAtlus, string>(EAtlus.eITEM, "item_icon0013") }, 
		{ 10,	new KeyValuePair<EAtlus, string>(EAtlus.eITEM, "item_icon0010") }, 
		{ 11,	new KeyValuePair<EAtlus, string>(EAtlus.eITEM, "item_icon0011") }, 
		{ 12,	new KeyValuePair<EAtlus, string>(EAtlus.eITEM, "item_icon0400") }, 
		{ 13,	new KeyValuePair<EAtlus, string>(EAtlus.eITEM, "item_icon0401") }, 
		{ 14,	new KeyValuePair<EAtlus, string>(EAtlus.eITEM, "item_icon0403") }, 
		{ 15,	new KeyValuePair<EAtlus, string>(EAtlus.eITEM, "item_icon0404") }, 
		{ 406,	new KeyValuePair<EAtlus, string>(EAtlus.eITEM, "item_icon0406") }, 
		{ 407,	new KeyValuePair<EAtlus, string>(EAtlus.eITEM, "item_icon0407") }, 
		{ 408,	new KeyValuePair<EAtlus, string>(EAtlus.eITEM, "item_icon0408") }, 
		{ 409,	new KeyValuePair<EAtlus, string>(EAtlus.eITEM, "item_icon0409") }, 
		{ 410,	new KeyValuePair<EAtlus, string>(EAtlus.eITEM, "item_icon0410") }, 
		{ 411,	new KeyValuePair<EAtlus, string>(EAtlus.eITEM, "item_icon0411") }, 
		{ 412,	new KeyValuePair<EAtlus, string>(EAtlus.eITEM, "item_icon0412") }, 
		
		{ 101,	new KeyValuePair<EAtlus, string>(EAtlus.eLOGIN, "05_stamp_00") }, 
		{ 102,	new KeyValuePair<EAtlus, string>(EAtlus.eLOGIN, "05_stamp_01") }, 
		{ 103,	new KeyValuePair<EAtlus, string>(EAtlus.eLOGIN, "05_stamp_02") }, 

		{ 201,	new KeyValuePair<EAtlus, string>(EAtlus.eLOGIN, "icon_a1") }, 
		{ 202,	new KeyValuePair<EAtlus, string>(EAtlus.eLOGIN, "icon_a2") }, 
		{ 203,	new KeyValuePair<EAtlus, string>(EAtlus.eLOGIN, "icon_a3") }, 
	};

	/// <summary>
	/// VOICE_START picks one entry at random through Util.ArrayRand.
	/// </summary>
	public EVoiceIzumiKind[] m_loginVoiceList =
	{
		EVoiceIzumiKind.eLOGIN_1,
		EVoiceIzumiKind.eLOGIN_2,
		EVoiceIzumiKind.eLOGIN_3,
		EVoiceIzumiKind.eLOGIN_4,
	};

	/// <summary>
	/// The collected path runs LOAD_WAIT, the VOICE steps, the STAMP_ANIM steps, the optional
	/// BOX_ANIM steps and the POPUP steps, then either END or the COMP_* steps followed by END and
	/// END_WAIT. Each *_START step acts once and advances. The *_WAIT steps either poll a condition
	/// or idle until a callback sets the next step, and WAIT is left only through OnTouch.
	/// </summary>
	public enum LOGIN_BONUS_STEP
	{
		LOAD_START = 0,
		LOAD_WAIT,
		VOICE_START,
		VOICE_WAIT,
		STAMP_ANIM_START,
		STAMP_ANIM_WAIT,
		BOX_ANIM_START,
		BOX_ANIM_WAIT,
		POPUP_START,
		POPUP_WAIT,
		COMP_STAMP_ANIM_START,
		COMP_STAMP_ANIM_WAIT,
		COMP_ANIM_START,
		COMP_ANIM_WAIT,
		COMP_BOX_ANIM_START,
		COMP_BOX_ANIM_WAIT,
		COMP_POPUP_START,
		COMP_POPUP_WAIT,
		WAIT,
		END,
		END_WAIT,
		eOUT_ANIMATION_WAIT,
	};

	[SerializeField]
	private LOGIN_BONUS_STEP m_step = LOGIN_BONUS_STEP.LOAD_START;

	/// <summary>
	/// StartDisplay fills this in the order of monthly.normal and skips entries whose slot object
	/// or LoginStampItem is missing. Update indexes it with status.count - 1, so position n holds
	/// stamp n+1 only when every earlier slot was found.
	/// </summary>
	List<LoginStampItem> m_LoginStampList = new List<LoginStampItem>();

	LoginBonus m_resLoginBonus = null;
	
	public LoginBonusInfo m_LoginBonusInfo = null;
	public UITable m_stampTable = null;
	public LoginStampItem m_completeIcon = null;
	public Animation m_completeAnim = null;

	public ItemBox m_itemBox = null;

	/// <summary>
	/// Once status.count is above this value, VOICE_WAIT goes straight to POPUP_START and skips the
	/// per-stamp animation.
	/// </summary>
	public int m_MaxStampCount = 25;

	/// <summary>
	/// Frames spent in VOICE_WAIT before moving on, counted with m_stampWaitCount. The step
	/// advances on frame m_stampWaitFrame + 2 in that state, so a value of 0 advances on the second
	/// frame and 3 on the fifth.
	/// </summary>
	public int m_stampWaitFrame = 0;
	int m_stampWaitCount = 0;

	/// <summary>
	/// If no response is cached yet, it is requested and the display is built in the callback.
	/// Until then m_step stays at LOAD_START, which Update ignores.
	/// </summary>
	void Awake()
	{
		//本当は即GameStateManager.ResData.loginbonusに値が入っている前提で良いのだが、
		//リリースされているバージョンに対応させる為に念の為の確認
		if( GameStateManager.ResData.loginbonus == null )
		{//データなし
			NetworkManager.LoginBonusStat( new APIResult( (action)=>{ 
				StartDisplay(); 
			}));
		}
		else
		{
			StartDisplay();
		}
	}

	void StartDisplay()
	{

		m_resLoginBonus = GameStateManager.ResData.loginbonus;

		// Slots are matched by the names of the table's children, so each slot object must carry
		// the name built below.
		List<Transform> stamp_int_parent = m_stampTable.GetChildList();

		foreach( LoginBonusNormal stampItem in m_resLoginBonus.monthly.normal )
		{
			// The format pads the number to two digits: stamp 3 gives "05_stamp_03" and stamp 12
			// gives "05_stamp_12".
			string tmpPath = string.Format( "05_stamp_{0:00}" , stampItem.no );
			Transform set_obj = stamp_int_parent.Find
			( ( x ) => 
				{
					return x.name == tmpPath;
				}
			);

			if( set_obj == null )
			{
				continue;
			}

			LoginStampItem component = set_obj.gameObject.GetComponent<LoginStampItem>();
			if( component == null )
			{
				continue;
			}

			m_LoginStampList.Add( component );
			// Init must come before SetOpend or SetClosed, because both return early while the
			// slot has no data.
			component.Init( stampItem, this );//スロット初期化

			// 受け取り済みチェック
			if( m_resLoginBonus.status.collect == 1 && m_resLoginBonus.status.count == stampItem.no )
			{ // 受け取り済み
				// On the day a stamp is collected, that stamp is drawn closed here so that
				// STAMP_ANIM_START can open it during its animation. For example, with count 5 and
				// collect 1, slot 5 is closed, slots 1 to 4 are opened and slots 6 and up stay
				// closed.
				component.SetClosed();
			}
			else if( m_resLoginBonus.status.count >= stampItem.no )
			{//スタンプ済み
				component.SetOpend();
			}
			else
			{
				component.SetClosed();
			}
		}

		//マンスリー達成項目はデータにはないので仮データを突っ込む
		LoginBonusNormal completeLoginBonusNormal = new LoginBonusNormal{
			icon 	= new LoginBonusIcon(),
			perform	= new LoginBonusPerform(),
		};

		// The completion slot reuses LoginStampItem. Its opened view shows the eSTAMP_COMPLETE
		// stamp, and its closed view shows the completion reward icon with the completion caption.
		completeLoginBonusNormal.icon.caption = m_resLoginBonus.monthly.complete.caption;
		completeLoginBonusNormal.icon.opend = (int)EIcon.eSTAMP_COMPLETE;
		completeLoginBonusNormal.icon.closed = m_resLoginBonus.monthly.complete.icon;
		
		m_completeIcon.Init( completeLoginBonusNormal, this );
		
		// Subtracting collect keeps the completion slot closed on the day the last stamp is
		// collected, so the COMP steps can open it. With 20 stamps, count 20 and collect 1 give
		// 19, so the slot stays closed; count 20 and collect 0 give 20, so it is shown opened.
		if( m_resLoginBonus.status.count - m_resLoginBonus.status.collect >= m_resLoginBonus.monthly.normal.Count )
		{// 達成スタンプ
			m_completeIcon.SetOpend();
		}
		else
		{ // 未達成
			m_completeIcon.SetClosed();
		}
		
		m_LoginBonusInfo.SetParam(
			(int)m_resLoginBonus.monthly.month,
			m_resLoginBonus.status.next_date,
			GameStateManager.GetServerNow(),
			m_resLoginBonus.monthly.extra.caption
		);
	
		// Leaving LOAD_START here is what lets Update start the sequence on its next call.
		m_step = LOGIN_BONUS_STEP.LOAD_WAIT;
		
		m_LoginBonusInfo.gameObject.SetActive( true );
	}
	
	void Update()
	{
		switch( m_step )
		{
			case LOGIN_BONUS_STEP.LOAD_START:
				break;

			case LOGIN_BONUS_STEP.LOAD_WAIT:
				// When something was collected today, the voice and animation path runs. Otherwise
				// the screen idles in WAIT until a touch.
				if( m_resLoginBonus.status.collect > 0 )
				{//ログインボーナス受け取りボイス有
					m_step = LOGIN_BONUS_STEP.VOICE_START;
				}
				else
				{//ログインボーナス受け取りボイスなし
					m_step = LOGIN_BONUS_STEP.WAIT;
				}
				break;

			case LOGIN_BONUS_STEP.VOICE_START:
				Sound_Manager.VO.PlayIzumiVo
				(
					Util.ArrayRand( m_loginVoiceList ),
					false
				);

				m_step = LOGIN_BONUS_STEP.VOICE_WAIT;
				break;

			case LOGIN_BONUS_STEP.VOICE_WAIT:
				// Because the increment comes after the read, the comparison sees the count from
				// before this frame.
				if( m_stampWaitFrame < m_stampWaitCount++ )
				{
					// スタンプ数が規定数を超えたら数珠つなぎ演出
					if( m_resLoginBonus.status.count <= m_MaxStampCount )
					{
						m_step = LOGIN_BONUS_STEP.STAMP_ANIM_START;
					}
					else
					{
						m_step = LOGIN_BONUS_STEP.POPUP_START;
					}
				}
				break;

			case LOGIN_BONUS_STEP.STAMP_ANIM_START:
				// A count of 0 has no stamp to animate, so only the step advances.
				if( m_resLoginBonus.status.count -1 >= 0 )
				{
					m_LoginStampList[m_resLoginBonus.status.count -1].StartStampAnim();
				}
				m_step = LOGIN_BONUS_STEP.STAMP_ANIM_WAIT;
				break;

			case LOGIN_BONUS_STEP.STAMP_ANIM_WAIT:
				// Stamp number count is read at index count - 1. The step waits until that slot's
				// animation stops, then takes the box path when the slot's perform action marks it
				// as a box.
				if( m_resLoginBonus.status.count -1 >= 0  && !IsStampAnimPlay( m_resLoginBonus.status.count -1 ) )
				{
					if( m_LoginStampList[m_resLoginBonus.status.count -1].IsBox() )
					{
						m_step = LOGIN_BONUS_STEP.BOX_ANIM_START;
					}
					else
					{
						m_step = LOGIN_BONUS_STEP.POPUP_START;
					}
				}
				break;

			case LOGIN_BONUS_STEP.BOX_ANIM_START:
				if( !m_LoginStampList[m_resLoginBonus.status.count -1].IsBox() )
				{//ボックスではない
					m_step = LOGIN_BONUS_STEP.POPUP_START;
				}
				else
				{
					LoginBonusNormal itemInfo = m_LoginStampList[m_resLoginBonus.status.count -1].GetInfo();
					// The box contents sprite comes from perform.icon through icon_name_list, and
					// the box color comes from the slot's closed icon id through GetBoxColor; for
					// example, a closed id of 202 gives a silver box.
					KeyValuePair<EAtlus, string> boxSprite = GetIconSpriteAtlus( itemInfo.perform.icon );
					m_itemBox.SetParam
					(
						GetBoxColor( (EIcon)itemInfo.icon.closed ),
						atlasList[(int)boxSprite.Key],
						boxSprite.Value
					);
					
					m_itemBox.SetOption(true, false, true);
					// Only this callback leaves BOX_ANIM_WAIT, which otherwise just idles.
					m_itemBox.StartAnimation( ()=>{
						m_step = LOGIN_BONUS_STEP.POPUP_START;
					} );
					
					m_step = LOGIN_BONUS_STEP.BOX_ANIM_WAIT;
				}
				break;

			case LOGIN_BONUS_STEP.BOX_ANIM_WAIT:
				break;

			case LOGIN_BONUS_STEP.POPUP_START:
				// POPUP_WAIT is set before CreateByList, so the step chosen by a callback that
				// runs during the call is not overwritten afterwards.
				m_step = LOGIN_BONUS_STEP.POPUP_WAIT;
				PopupManager.CreateByList( GameStateManager.ResData.popup, ETiming.eLOGIN_BONUS, ()=>{
					// The month counts as complete when count equals the number of normal stamps,
					// such as 20 of 20.
					if( m_resLoginBonus.status.count == m_resLoginBonus.monthly.normal.Count )
					{//月間達成した
						m_step = LOGIN_BONUS_STEP.COMP_STAMP_ANIM_START;
					}
					else
					{
						m_step = LOGIN_BONUS_STEP.END;
					}
				} );
				break;

			case LOGIN_BONUS_STEP.POPUP_WAIT:
				break;

			case LOGIN_BONUS_STEP.COMP_STAMP_ANIM_START:
				// StartStampAnim also calls SetOpend, which switches the completion slot to its
				// opened icon before the animation plays.
				m_completeIcon.StartStampAnim();
				m_step = LOGIN_BONUS_STEP.COMP_STAMP_ANIM_WAIT;
				break;

			case LOGIN_BONUS_STEP.COMP_STAMP_ANIM_WAIT:
				if( !m_completeIcon.IsStampAnim() )
				{
					m_step = LOGIN_BONUS_STEP.COMP_ANIM_START;
				}
				break;

			case LOGIN_BONUS_STEP.COMP_ANIM_START:
				m_completeAnim.gameObject.SetActive( true );
				
				m_step = LOGIN_BONUS_STEP.COMP_ANIM_WAIT;
				break;

			case LOGIN_BONUS_STEP.COMP_ANIM_WAIT:
				// COMP_ANIM_WAIT moves on only once the activated Animation no longer reports that
				// it is playing.
				if( !m_completeAnim.isPlaying )
				{
					m_step = LOGIN_BONUS_STEP.COMP_POPUP_START;
				}
				break;

			case LOGIN_BONUS_STEP.COMP_POPUP_START:
				m_step = LOGIN_BONUS_STEP.COMP_POPUP_WAIT;
				PopupManager.CreateByList( GameStateManager.ResData.popup, ETiming.eLOGIN_BONUS_COMP, ()=>{
					m_step = LOGIN_BONUS_STEP.END;
				} );
				break;

			case LOGIN_BONUS_STEP.COMP_POPUP_WAIT:
				break;

			case LOGIN_BONUS_STEP.WAIT:
				break;

			case LOGIN_BONUS_STEP.END:
				// END_WAIT is set before the popup call and runs on the next Update without
				// waiting for the popup to close. The callback touches only LoginBonusChecker, so
				// it does not need this object to still exist.
				m_step = LOGIN_BONUS_STEP.END_WAIT;
				PopupManager.CreateByList( GameStateManager.ResData.popup, ETiming.eLOGIN_BONUS_END, ()=>{
					LoginBonusChecker.m_step = LoginBonusChecker.EStep.eEND;
				} );
				break;

			case LOGIN_BONUS_STEP.END_WAIT:
				//スタンプ情報クリアしないと、また同じデータでログインボーナス一覧を開くと 演出が始まっちゃいます。
				GameStateManager.ResData.loginbonus = null;

				// Destroying the whole screen object also stops Update. Because the cached
				// response was just cleared, reopening the screen fetches new data instead of
				// replaying this sequence.
				Destroy( this.gameObject );
				break;
		}
	}

	//タッチ
	//ログインボーナスのインスタンス上でタッチしなければこれは起動しないので、
	//タイトル画面TOPでログインボーナスボタンが押された後の情報が扱える
	public void OnTouch()
	{
		switch( m_step )
		{
			// Touches in every other step are ignored, so this is the only exit from WAIT.
			case LOGIN_BONUS_STEP.WAIT:
				m_step = LOGIN_BONUS_STEP.END;
				break;
		}
	}

	//中にあるスロットアニメ再生してるかどうか確認
	bool IsStampAnimPlay( int id )
	{//最後だけチェック
		// Ids at or beyond the list size return false rather than throwing.
		if( id < m_LoginStampList.Count && m_LoginStampList[id].IsStampAnim() )
		{
			return true;
		}
		return false;
	}

	//中にあるスロットアニメ再生してるかどうか確認
	bool IsStampListAnimPlay()
	{//全部チェック
		// Returns true as soon as any slot reports a running stamp animation, and false for an
		// empty list.
		int max = m_LoginStampList.Count;
		for( int i = 0; i < max; i++ )
		{
			if( m_LoginStampList[i].IsStampAnim() )
			{
				return true;
			}
		}
		return false;
	}

	//スタンプの中身表示
	void SetStampIcon( int listId, int itemId, int boxId, string caption )
	{
		// List ids outside the list are ignored.
		if( listId < m_LoginStampList.Count )
		{
			m_LoginStampList[listId].SetIconData( itemId, 99, caption );
		}
	}

	public void SetAtlusSprite( UISprite sprite, int icon )
	{
		// The sprite is disabled when the id has no entry in icon_name_list (for example 0, which
		// LoginStampItem passes to hide a part) or when the atlas index lies outside atlasList.
		KeyValuePair< EAtlus, string > dicRet = GetIconSpriteAtlus( icon );
		if( dicRet.Value == string.Empty )
		{
			sprite.enabled = false;
			return;
		}
		
		EAtlus tmpAtlus = dicRet.Key;
		string spriteName = dicRet.Value;
		
		if( atlasList.Length <= (int)tmpAtlus )
		{
			sprite.enabled = false;
			return;
		}
		
		sprite.atlas = atlasList[(int)tmpAtlus];
		sprite.spriteName = spriteName;
		sprite.enabled = true;
	}

	public KeyValuePair< EAtlus, string > GetIconSpriteAtlus( int icon )
	{
		//アイコンが無さそうなら空文字
		if( !icon_name_list.ContainsKey( icon ) )
		{
			// Because the fallback key is eITEM, LoginStampItem.SetItemIcon treats an unknown id
			// such as 0 as an item, and its sprite then ends up disabled.
			return new KeyValuePair< EAtlus, string >( EAtlus.eITEM, string.Empty );
		}

		return icon_name_list[icon];
	}

	EDropGrade GetBoxColor( EIcon icon )
	{
		switch( icon )
		{
			case EIcon.eBOX_NORMAL:
				return EDropGrade.eNORMAL;

			case EIcon.eBOX_SILVER:
				return EDropGrade.eSILVER;

			case EIcon.eBOX_GOLD:
				return EDropGrade.eGOLD;
		}

		// Every id other than the three box ids, stamp ids included, maps to eNORMAL.
		return EDropGrade.eNORMAL;
	}
}
