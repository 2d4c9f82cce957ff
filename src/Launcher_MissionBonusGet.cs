using UnityEngine;

/// <summary>
/// The reward popup of a claimed mission; after its in animation a tap closes it, and it has
/// ended once its out animation has hidden it.
/// </summary>
public class Launcher_MissionBonusGet : MonoBehaviour
{
	public AnimationController	m_sAnim;
	public UITexture			m_sBonusIcon;
	public UILabel				m_sBonusName;
	public GameObject			m_goTouchScreen;

	private bool	m_bEnd = true;

	public bool IsEnd { get { return ( m_bEnd && !gameObject.activeSelf ); } }

	/// <summary>
	/// icon: the reward's common icon id; reward: how many.
	/// </summary>
	public void Init( int icon, int reward )
	{
		AttachAssetBundleTexture.Set( m_sBonusIcon, GameStateManager.GetCommonIconTexturePath( icon ) );
		m_sBonusName.text = "×" + reward.ToString();
		m_bEnd = false;
		m_goTouchScreen.SetActive( false );
		gameObject.SetActive( true );
		m_sAnim.PlayInAnimation();
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_OPEN );
	}

	void Update()
	{
		if( m_goTouchScreen.activeSelf && Util.IsTapScreen() )
		{
			m_goTouchScreen.SetActive( false );
			m_sAnim.PlayOutAnimation();
		}
	}

	private void OnEndInAnimation()
	{
		m_goTouchScreen.SetActive( true );
	}

	private void OnEndOutAnimation()
	{
		m_goTouchScreen.SetActive( false );
		gameObject.SetActive( false );
		m_bEnd = true;
	}
}
