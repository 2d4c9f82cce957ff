/*
 * Fills one row of a mission list from a mission master record and the player's progress record.
 * Each row shows either a progress ratio or a cleared mark, plus a fill bar, the reward and a
 * remaining-time label. Init wires the claim and detail buttons to the owning Launcher_MissionInfo
 * and passes this row as the handler parameter. It also renames the GameObject so rows can be
 * ordered by completion and priority. GetLimitTime measures a deadline against server time.
 */
using UnityEngine;
using System;
using Master;

public class Launcher_MissionInfoListItem : MonoBehaviour {
	
	public UIButton m_sGetButton;
	public UIButton m_sDetailButton;

	public UILabel m_sName;
	public UILabel m_sDetail;
	public UILabel m_sLimitDate;
	public UILabel m_sClear;
	public UILabel m_sProgress;
	public UISprite m_sProgressBar;
	public UITexture m_sBonusIcon;
	public UILabel m_sBonusName;

	public GameObject m_goSelect;

	private MissionClearInfo m_sProgressInfo;
	private MissionInfo m_sMaster;
	public MissionInfo Master { get { return m_sMaster; } }
	
	/* ============================================================= */
	public void Init( Launcher_MissionInfo root, MissionInfo master, MissionClearInfo progress )
	{
		m_sProgressInfo = progress;
		m_sMaster = master;
		m_sName.text = m_sMaster.name;
		m_sDetail.text = m_sMaster.detail;

		int clear_count = 0;
		bool complete = false;
		
		m_sClear.gameObject.SetActive( false );
		m_sProgress.gameObject.SetActive( false );

		// A null progress record counts as nothing done yet. A non-zero clear_count means cleared,
		// which shows the cleared label and later enables the claim button.
		if( progress != null ) {
			if( progress.clear_count == 0 ) {
				m_sProgress.text = "達成率 "+progress.mission_count+"/"+m_sMaster.accomplish_count;
				m_sProgress.gameObject.SetActive( true );
			}
			else {
				m_sClear.gameObject.SetActive( true );
				complete = true;
			}
			clear_count = progress.mission_count;
		}
		else {
			m_sProgress.text = "達成率 "+0+"/"+m_sMaster.accomplish_count;
			m_sProgress.gameObject.SetActive( true );
		}

		// Float division, so 3 done of 5 required gives a fill of 0.6.
		m_sProgressBar.fillAmount = ( float )clear_count / ( float )m_sMaster.accomplish_count;

		m_sGetButton.isEnabled = complete;
		
		// Clearing first keeps repeated Init calls from stacking handlers; the root's OnGetBonus
		// receives this row as its first parameter.
		m_sGetButton.onClick.Clear();
		EventDelegate panelrow = new EventDelegate( root, "OnGetBonus" );
		EventDelegate.Parameter param = panelrow.parameters[0];
		param.value = this;
		m_sGetButton.onClick.Add( panelrow );

		AttachAssetBundleTexture.Set( m_sBonusIcon, GameStateManager.GetCommonIconTexturePath( m_sMaster.icon ) );
		m_sBonusName.text = m_sMaster.reward.ToString();

		// Cleared missions count down to the end of the claim window and uncleared ones to the
		// mission close date; with no progress or an empty date the label is hidden.
		if( progress != null && 0 < progress.clear_count
		&& !string.IsNullOrEmpty( progress.view_end_date) ) {
			DateTime viewend = DateTime.Parse( progress.view_end_date );
			m_sLimitDate.gameObject.SetActive( true );
			m_sLimitDate.text = "受け取り期限終了まで　あと"+GetLimitTime(viewend);
		}
		else if( progress != null && 0 >= progress.clear_count
		&& !string.IsNullOrEmpty( progress.close_date )  ) {
			DateTime close = DateTime.Parse( progress.close_date );
			m_sLimitDate.gameObject.SetActive( true );
			m_sLimitDate.text = "ミッション終了まで　あと"+GetLimitTime(close);
		}
		else {
			m_sLimitDate.gameObject.SetActive( false );
		}

		m_sDetailButton.onClick.Clear();
		EventDelegate panelrow2 = new EventDelegate( root, "DispDetail" );
		EventDelegate.Parameter param2 = panelrow2.parameters[0];
		param2.value = this;
		m_sDetailButton.onClick.Add( panelrow2 );

		// Cleared rows get a 00_ prefix and others 01_, followed by the priority padded to seven
		// digits. Priority 42 cleared gives 00_0000042, so string order puts cleared rows first
		// and then sorts by priority.
		string name = complete ? "00_" : "01_" ;
		name += ( m_sMaster.display_priority.ToString("D7") );
		this.name = name;
	}
	
	/* ============================================================= */
	public void SetSelectionState( bool sel )
	{
		m_goSelect.SetActive( sel );
	}
	
	/* ============================================================= */
	private string GetLimitTime( DateTime limit )
	{
		string text = string.Empty;
		// Days, Hours and Minutes are components, not totals. So 2 days 5 hours shows only the day
		// text, and 3 hours 40 minutes shows 3 hours. A past deadline leaves every component zero
		// or negative and falls through to the ended text.
		TimeSpan ts = limit - GameStateManager.GetServerNow();
		if( 0 < ts.Days ) {
			if( 20 <= ts.Days ) {
				text = "20日以上";
			}
			else {
				text = ts.Days.ToString()+"日";
			}
		}
		else if( 0 < ts.Hours ) {
			text = ts.Hours.ToString()+"時間";
		}
		else if( 0 < ts.Minutes ) {
			text = ts.Minutes.ToString()+"分";
		}
		else if( 0 < ts.Seconds ) {
			text = "1分";	// 60秒未満は切り上げ
		}
		else {
			text = "終了";
		}
		return text;
	}
	
	// Use this for initialization
	void Awake ()
	{
		m_sGetButton.onClick.Add( new EventDelegate(this, "OnGetButton") );
	}
}
