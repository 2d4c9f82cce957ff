using UnityEngine;

/// <summary>
/// The launcher's user panel: the currencies and items of UserParamUI plus the player's name,
/// rank (with the gauge to the next rank) and AP.
/// </summary>
public class Launcher_UserInfo : UserParamUI
{
	public UILabel		m_sName;
	public UILabel		m_sRank;
	public UISprite		m_sRankGauge;			// 次のランクまで
	public UILabel		m_sAP;					// 現在 / 最大
	public UISprite		m_sAPGauge;

	public override void UpdateInfo()
	{
		base.UpdateInfo();
		UserInfo user = GameStateManager.User;
		if( user == null || user.status == null )
		{
			return;
		}
		if( null != m_sName )
		{
			m_sName.text = user.name;
		}
		if( null != m_sRank )
		{
			m_sRank.text = user.status.rank.ToString();
		}
		if( null != m_sRankGauge )
		{
			Master.UserRankInfo rank = MasterData.User.FindRank( user.status.rank );
			int next = MasterData.User.FindRankNextExp( user.status.rank );
			// The last rank has no next one and shows a full gauge.
			m_sRankGauge.fillAmount = ( rank != null && 0 < next ) ? Mathf.Clamp01( (float)( user.status.rank_exp - rank.exp ) / next ) : 1f;
		}
		if( user.status.ap != null )
		{
			if( null != m_sAP )
			{
				m_sAP.text = user.status.ap.now.ToString() + "/" + user.status.ap.max.ToString();
			}
			if( null != m_sAPGauge )
			{
				m_sAPGauge.fillAmount = ( 0 < user.status.ap.max ) ? Mathf.Clamp01( (float)user.status.ap.now / user.status.ap.max ) : 0f;
			}
		}
	}
}
