using UnityEngine;

/// <summary>
/// Detail of one mission: name, description, progress towards its goal and its reward.
/// </summary>
public class Launcher_MissionDetail : MonoBehaviour
{
	public UILabel		m_sName;
	public UILabel		m_sDetail;
	public UILabel		m_sProgress;
	public UISprite		m_sProgressBar;
	public UITexture	m_sBonusIcon;
	public UILabel		m_sBonusName;

	/// <summary>
	/// progress is null before the mission has any.
	/// </summary>
	public void Init( Master.MissionInfo master, MissionClearInfo progress )
	{
		int count = ( progress != null ) ? progress.mission_count : 0;
		m_sName.text = master.name;
		m_sDetail.text = master.detail;
		m_sProgress.text = "達成率 " + count + "/" + master.accomplish_count;
		m_sProgressBar.fillAmount = ( 0 < master.accomplish_count ) ? Mathf.Clamp01( (float)count / master.accomplish_count ) : 1f;
		AttachAssetBundleTexture.Set( m_sBonusIcon, GameStateManager.GetCommonIconTexturePath( master.icon ) );
		m_sBonusName.text = master.reward.ToString();
		gameObject.SetActive( true );
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_OPEN );
	}

	public void OnClose()
	{
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_CLOSE );
		gameObject.SetActive( false );
	}
}
