/*
 * Shows a popup for a newly opened mission with its name, detail, progress and reward, then waits
 * for a tap to close it. Init fills the labels and plays the in animation, and once that ends the
 * full-screen touch area appears. A tap in Update hides the touch area and plays the out
 * animation. When the out animation ends, the object is deactivated and the end flag is set, and
 * IsEnd needs both before it reports true.
 */
using UnityEngine;
using Master;

public class Launcher_MissionNext : MonoBehaviour {

	public AnimationController m_sAnim;
	
	public UILabel m_sName;
	public UILabel m_sDetail;
	public UILabel m_sClear;
	public UILabel m_sProgress;
	public UISprite m_sProgressBar;
	public UITexture m_sBonusIcon;
	public UILabel m_sBonusName;
	public GameObject m_goTouchScreen;

	private bool m_bEnd;

	private MissionClearInfo m_sProgressInfo;
	private MissionInfo m_sMaster;
	public MissionInfo Master { get { return m_sMaster; } }
	public bool IsEnd { get { return ( m_bEnd && !gameObject.activeSelf ); } }
	
	public void Init( MissionInfo master, MissionClearInfo progress )
	{
		m_sProgressInfo = progress;
		m_sMaster = master;
		m_sName.text = m_sMaster.name;
		m_sDetail.text = m_sMaster.detail;
		
		int clear_count = 0;
		
		m_sClear.gameObject.SetActive( false );
		m_sProgress.gameObject.SetActive( false );
		
		if( progress != null ) {
			if( progress.clear_count == 0 ) {
				m_sProgress.text = "達成率 "+progress.mission_count+"/"+m_sMaster.accomplish_count;
				m_sProgress.gameObject.SetActive( true );
			}
			else {
				m_sClear.gameObject.SetActive( true );
			}
			clear_count = progress.mission_count;
		}
		else {
			m_sProgress.text = "達成率 "+0+"/"+m_sMaster.accomplish_count;
			m_sProgress.gameObject.SetActive( true );
		}
		
		m_sProgressBar.fillAmount = ( float )clear_count / ( float )m_sMaster.accomplish_count;

		AttachAssetBundleTexture.Set( m_sBonusIcon, GameStateManager.GetCommonIconTexturePath( m_sMaster.icon ) );
		m_sBonusName.text = m_sMaster.reward.ToString();

		// Reset here so that a popup reused for the next mission reports not ended until it is
		// dismissed again.
		m_bEnd = false;
		m_sAnim.PlayInAnimation();
	}

	/* ============================================================= */
	void Update ()
	{
		// タッチで終了しても問題ないので、全画面ボタンで。終了演出とかもできる。
		if( m_goTouchScreen.activeSelf
		&& Util.IsTapScreen() ) {
			Dismiss();
		}
	}
	
	/* ============================================================= */
	void Dismiss()
	{
	 	m_goTouchScreen.SetActive( false );
		m_sAnim.PlayOutAnimation();
	}
	
	/* ============================================================= */
	private void OnEndInAnimation()
	{
		// Taps are accepted only from here on, so a tap during the in animation does nothing.
		m_goTouchScreen.SetActive( true );
	}
	
	/* ============================================================= */
	private void OnEndOutAnimation()
	{
		m_goTouchScreen.SetActive( false );
		gameObject.SetActive( false );
		m_bEnd = true;
	}

}
