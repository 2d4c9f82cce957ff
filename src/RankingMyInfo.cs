/*
 * Shows the player's current rank and points, and the next rank and points to aim for, each with
 * the ranking's point icon.
 */
using UnityEngine;

public class RankingMyInfo : MonoBehaviour
{
	[System.Serializable]
	public class Info
	{
		public UITexture	sIcon;
		public UILabel		sRank;
		public UILabel		sPoint;
		public GameObject	goInvalid;

		public void	Init( int icon, int rank, int point )
		{
			bool	invalid	= false;

			// Without points, the rank is hidden, the points read "--" and the optional invalid
			// marker shows, whatever the rank value is.
			if( 0 < point ) {
				sRank.gameObject.SetActive( true );
				sRank.text	= rank.ToString();
				sPoint.text	= point.ToString();

				invalid		= false;
			} else {
				sRank.gameObject.SetActive( false );
				sPoint.text	= "--";

				invalid		= true;
			}

			if( goInvalid != null ) {
				goInvalid.SetActive( invalid );
			}

			AttachAssetBundleTexture.Set( sIcon, GameStateManager.GetCommonIconTexturePath( icon ) );
		}
	}

	public Info	m_sNow;
	public Info	m_sNext;

	public void	Init( Master.RankingInfo master, RankingInfo info )
	{
		m_sNow.Init( master.point_icon, info.my_rank, info.my_point );
		m_sNext.Init( master.point_icon, info.next_rank, info.next_point );
	}
}
