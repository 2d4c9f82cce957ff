using UnityEngine;

/// <summary>
/// The user detail window opened from the launcher's user panel: the panel's information plus
/// the player's friend code and the experience left to the next rank.
/// </summary>
public class Launcher_UserInfoDetail : Launcher_UserInfo
{
	public UILabel		m_sFriendCode;			// フレンドコード
	public UILabel		m_sNextExp;				// 次のランクまで

	/// <summary>
	/// Takes over the current information when the window opens.
	/// </summary>
	public void OnInit()
	{
		UpdateInfo();
		UserInfo user = GameStateManager.User;
		if( user == null || user.status == null )
		{
			return;
		}
		if( null != m_sFriendCode )
		{
			m_sFriendCode.text = user.inv_code;
		}
		if( null != m_sNextExp )
		{
			Master.UserRankInfo rank = MasterData.User.FindRank( user.status.rank );
			int next = MasterData.User.FindRankNextExp( user.status.rank );
			m_sNextExp.text = ( rank != null && 0 < next ) ? Mathf.Max( rank.exp + next - user.status.rank_exp, 0 ).ToString() : "-";
		}
	}
}
