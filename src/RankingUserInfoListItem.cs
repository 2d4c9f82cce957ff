/*
 * One user row in a ranking list, showing name, character level and face icon, rank badge, points
 * and a frame sprite for the rank's reward group. A tap opens that user's detail view. RankingList
 * reads UserInfo and RankGroup back to sort rows and to drive its character model.
 */
using UnityEngine;

public class RankingUserInfoListItem : MonoBehaviour
{
	[System.Serializable]
	public class RankInfo
	{
		public GameObject	goRoot;
		public GameObject	goInvalid;
		public UILabel		sRankText;
		public UISprite		sRankImage;

		public void Set( int rank )
		{
			// Ranks 1 to 3 use an image such as "ranking_01", higher ranks use plain text, and
			// zero or below shows the invalid marker instead.
			if( rank <= 0 ) {
				goInvalid.SetActive( true );
				goRoot.SetActive( false );
			} else if( rank <= 3 ) {
				sRankImage.spriteName	= "ranking_" + rank.ToString( "D2" );
				sRankImage.gameObject.SetActive( true );
				sRankText.gameObject.SetActive( false );
				goInvalid.SetActive( false );
				goRoot.SetActive( true );
			} else {
				sRankText.text	= rank.ToString();
				sRankText.gameObject.SetActive( true );
				sRankImage.gameObject.SetActive( false );
				goInvalid.SetActive( false );
				goRoot.SetActive( true );
			}
		}
	}

	public UITexture		m_sFaceIcon;
	public UITexture		m_sPointIcon;
	public RankInfo			m_sRank;
	public UILabel			m_sUserName;
	public UILabel			m_sLevel;
	public UILabel			m_sPoint;

	public UISprite			m_sRankGroup;

	public GameObject		m_goRoot;

	//---------------------------------------------------
	//　取得・パラメータ
	//---------------------------------------------------
	RankingUser				m_sInfo;
	public RankingUser		UserInfo { get{ return m_sInfo; } }

	/// <summary>
	/// -1 makes the point icon load on the first Init.
	/// </summary>
	int						m_iPointIcon	= -1;

	int						m_iRank			= 4;
	public int				RankGroup { get{ return m_iRank; } }

	//---------------------------------------------------
	//　ランキング初期化
	//---------------------------------------------------
	public void Init( Master.RankingInfo master, RankingUser user, int pointIcon, bool useRankFrame )
	{
		m_sUserName.text		= user.user_name;
		if( user.chara != null ) {
			m_sLevel.text		= "Lv" + user.chara.level;
		} else {
			m_sLevel.text		= "";
		}
		m_sRank.Set( user.rank );
		if( 0 < user.point ) {
			m_sPoint.text	= user.point.ToString();
		} else {
			m_sPoint.text	= "--";
		}

		// The texture is reloaded only when the icon differs from the one this pooled row showed
		// last.
		if( pointIcon != m_iPointIcon ) {
			AttachAssetBundleTexture.Set( m_sPointIcon, GameStateManager.GetCommonIconTexturePath( pointIcon ) );
		}

		if( user.chara != null ) {
			AttachAssetBundleTexture.Set( m_sFaceIcon, GameStateManager.GetHomeCharaIcon( user.chara.cn ) );
		}

		// ランクグループを設定
		string				baseSpriteName	= "rankgroup_charaicon_base_";
		int					rank			= master.GetRewardRank( user.rank );
		
		// Rows without a rank frame, such as those in the friend list, always use group 4.
		if( useRankFrame == false ) {
			rank	= 4;
		}

		m_iRank					= rank;
		// The sprite suffix is the group plus one, e.g. group 4 gives
		// "rankgroup_charaicon_base_05".
		m_sRankGroup.spriteName	= baseSpriteName + (m_iRank + 1).ToString( "D2" );

		m_sInfo					= user;
		m_iPointIcon			= pointIcon;

		gameObject.name			= user.rank.ToString( "D10" );
		gameObject.SetActive( true );

		m_goRoot.SetActive( true );
	}

	//---------------------------------------------------
	//　ユーザー情報画面の表示
	//---------------------------------------------------
	public void OnDispDetail()
	{
		// Users without character data have no detail view.
		if( m_sInfo.chara == null ) {
			return;
		}
		
		DetailFriend	friend	= DetailFriend.Create( m_sInfo );
	}
}
