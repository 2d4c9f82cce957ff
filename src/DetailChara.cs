using UnityEngine;

/// <summary>
/// Detail popup of a character (InfoChara): picture, name, profile, level and stats, friendship
/// and leader ability. A character the player does not have shows at level 1. Opened from the
/// correlation diagram it also has the scenario page, shown first when asked. It goes away after
/// its out animation.
/// </summary>
public class DetailChara : MonoBehaviour
{
	public AnimationController	m_sAnim;
	public UITexture			m_texChara;
	public UILabel				m_sName;
	public UILabel				m_sDetail;
	public UILabel				m_sLevel;
	public UILabel				m_sHP;
	public UILabel				m_sATK;
	public UILabel				m_sDEF;
	public UILabel				m_sFriendly;			// 親愛度
	public UILabel				m_sLeaderAbility;
	public UILabel				m_sLeaderAbilityDetail;
	public GameObject			m_goStatusPage;
	public GameObject			m_goScenarioPage;		// 相関図からのみ
	public GameObject			m_goScenarioTab;

	/// <summary>
	/// correlation: opened from the correlation diagram; scenario: open on the scenario page.
	/// </summary>
	public void Init( int charaId, bool correlation, bool scenario )
	{
		Master.CharaInfo master = MasterData.Chara.Find( charaId );
		if( master == null )
		{
			Destroy( gameObject );
			return;
		}
		CharaInfo user = GameStateManager.CharaList.Find( charaId );
		int level = ( user != null ) ? user.level : 1;

		AttachAssetBundleTexture.Set( m_texChara, GameStateManager.GetHomeCharaIcon( charaId ) );
		m_sName.text = master.name;
		m_sDetail.text = master.detail;
		m_sLevel.text = level.ToString();
		Master.LevelInfo param = master.GetLevelInfo( level );
		m_sHP.text = ( param != null ) ? param.hp.ToString() : "0";
		m_sATK.text = ( param != null ) ? param.atk.ToString() : "0";
		m_sDEF.text = ( param != null ) ? param.def.ToString() : "0";
		m_sFriendly.text = ( ( user != null ) ? user.friendly : 0 ).ToString();

		Master.AbilityInfo ability = MasterData.Ability.FindLeaderAbility( master.ability );
		m_sLeaderAbility.text = "なし";
		m_sLeaderAbilityDetail.text = string.Empty;
		if( ability != null )
		{
			GameStateManager.SetAbillityText( m_sLeaderAbility, ability.name, ability.type );
			m_sLeaderAbilityDetail.text = ability.detail;
		}

		m_goScenarioTab.SetActive( correlation );
		bool dispScenario = correlation && scenario;
		m_goScenarioPage.SetActive( dispScenario );
		m_goStatusPage.SetActive( !dispScenario );

		m_sAnim.SetOnEndMethod( gameObject, "OnCloseEnd" );
		m_sAnim.PlayInAnimation();
		Sound_Manager.SE.PlaySE( ESEMenuKind.eBOOK_NEXT_1, false );
	}

	public void OnClose()
	{
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_CLOSE );
		m_sAnim.PlayOutAnimation();
	}

	public void OnCloseEnd()
	{
		Destroy( gameObject );
	}
}
