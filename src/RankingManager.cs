/*
 * Runs the ranking screen: it picks which ranking to show, fetches it over the network when no
 * cached copy exists, and passes the master and user data to the title, each RankingList and the
 * player's info panel. Other code can preselect a ranking through s_iInitViewID before the screen
 * starts. The history window switches rankings through ChangeList. m_bInit stays false while data
 * is being fetched, which makes OnChangeTab return early.
 */
using UnityEngine;

public class RankingManager : MonoBehaviour
{
	public AnimationController	m_sAnim;
	public UILabel				m_sReady;
	public RankingTitle			m_sTitle;
	public RankingList[]		m_asList;
	public RankingMyInfo		m_sMyInfo;

	public RankingHistoryWindow	m_sHistoryWnd;
	public RankingRewardWindow	m_sRewardWnd;

	public RankingCharaModel	m_sModel;

	public static int			s_iInitViewID	= 0;

	private Master.RankingInfo	m_sMaster;
	private RankingInfo			m_sInfo;

	private bool				m_bInit			= false;
	private int					m_iViewID		= 1;

	//---------------------------------------------------
	//　コールバック
	//---------------------------------------------------
	void	Start()
	{
		HomeManager	hm	= FindObjectOfType<HomeManager>();
		if( hm != null ) {
			// Closing from the home screen hides the character model.
			hm.CloseEvent	= OnClose;
		}

		m_sAnim.SetOutAnimEnd();

		bool			reqList	= true;
		// A preselected ranking is built directly only when its data is already cached. Otherwise
		// the first cached ranking is used, and failing both, the ranking in m_iViewID is
		// requested.
		if( s_iInitViewID != 0 ) {
			m_iViewID				= s_iInitViewID;
			if( GameStateManager.Ranking != null ) {
				RankingInfo		info	= GameStateManager.Ranking.Find( s_iInitViewID );
				if( info != null ) {
					reqList	= false;
				}
			}
		}else if( GameStateManager.Ranking != null ) {
			if( 0 < GameStateManager.Ranking.list.Length ) {
				m_iViewID				= GameStateManager.Ranking.list[0].ranking_cn;
				reqList					= false;
			}
		}

		if( reqList == false ) {
			CreateList();
		} else {
			GetInfo( m_iViewID, true );
		}
	}

	void	OnClose()
	{
		m_sModel.DispModel	= false;
	}

	//---------------------------------------------------
	//　リスト切り替え
	//---------------------------------------------------
	private void	ChangeList( int cn )
	{
		GetInfo( cn, false );
	}

	//---------------------------------------------------
	//　情報取得
	//---------------------------------------------------
	private void	GetInfo( int cn, bool force )
	{
		// Selecting the ranking already shown does nothing unless forced, as Start does on first
		// load.
		if( m_iViewID == cn && force == false ) {
			return;
		}

		m_bInit				= false;
		m_iViewID			= cn;
		// The preselection is cleared so it applies to one opening only.
		s_iInitViewID		= 0;
		NetworkManager.RankingList( m_iViewID, ReceiveList );
	}

	private void	ReceiveList( EAction result )
	{
		// Only the ePROGRESS result builds the screen; other results leave it as it was.
		if( result != EAction.ePROGRESS ) {
			return;
		}
			
		CreateList();
	}

	private void	CreateList()
	{
		m_sMaster	= MasterData.Ranking.Find( m_iViewID );
		m_sInfo		= GameStateManager.Ranking.Find( m_iViewID );

		m_sTitle.Init( m_sMaster );

		m_sReady.gameObject.SetActive( false );
		// The ready label appears only after the ranking has closed while its status is still
		// aggregating.
		if( GameStateManager.CheckEnableDate( m_sMaster.open_date, m_sMaster.close_date, true ) == true ) {
			ERankingOpenState	state	= (ERankingOpenState)m_sInfo.status;
		} else {
			ERankingCloseState	state	= (ERankingCloseState)m_sInfo.status;

			switch( state ) {
			case	ERankingCloseState.eAGGREGATE :
				m_sReady.gameObject.SetActive( true );
				break;
			}
		}

		// Every list gets the new data, but only visible ones rebuild now; hidden ones rebuild in
		// their OnEnable.
		foreach( RankingList list in m_asList ) {
			list.Set( m_sMaster, m_sInfo );
			if( list.gameObject.activeSelf == true ) {
				list.Init();
			}
		}

		m_sMyInfo.Init( m_sMaster, m_sInfo );

		m_bInit	= true;

		// The entry animation plays only if it has not finished, so later ranking switches keep
		// the screen in place.
		if( m_sAnim.IsInAnimationEnd() == false ) {
			m_sAnim.PlayInAnimation();
		}
	}

	//---------------------------------------------------
	//　賞品ウインドウ表示
	//---------------------------------------------------
	public void	OpenRewardWindow()
	{
		m_sRewardWnd.Open( m_sInfo, m_sMaster );
	}

	public void OpenHistoryWindow()
	{
		m_sHistoryWnd.Open( ChangeList );
	}

	public void	OnChangeTab( RankingList list )
	{
		if( m_bInit == false ) {
			return;
		}

		UIToggle	tgl	= UIToggle.current;
		if( tgl.value == true ) {
		}
	}
}
