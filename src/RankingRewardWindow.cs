/*
 * Opens the ranking reward window, plays its sound and open tween, and rebuilds the reward and
 * achievement lists only when a different master object is passed in.
 */
using UnityEngine;

public class RankingRewardWindow : MonoBehaviour
{
   	public RankingRewardList	m_sReward;
	public RankingAchieveList	m_sAchieve;
	public UITweenReset			m_sAnim;

	Master.RankingInfo		m_sMaster;
	RankingInfo				m_sUser;

	public void
	Open( RankingInfo user, Master.RankingInfo master )
	{
		gameObject.SetActive( true );

		//	最後に渡された物と違う？
		if( (object)master != (object)m_sMaster )
		{
			m_sUser		= user;
			m_sMaster	= master;

			m_sReward.Init( user, master );
			m_sAchieve.Init( user, master );
		}

		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_OPEN );
		// The open tween restarts on every call, even when the lists are kept.
		m_sAnim.ResetTweenForward();
	}

	public void
	OnClose()
	{
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_CLOSE );
		gameObject.SetActive( false );
	}
}
