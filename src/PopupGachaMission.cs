using UnityEngine;

/// <summary>
/// The gacha campaign in progress: how many draws are left to its goal, the draws made and the
/// gauge towards it. Shown from the campaign button; Init keeps it up to date.
/// </summary>
public class PopupGachaMission : MonoBehaviour
{
	public UILabel		m_sRest;				// 残り回数
	public UILabel		m_sProgress;			// 達成数 / 目標
	public UISprite		m_sGauge;				// 進捗ゲージ
	public GameObject	m_goClear;				// 達成済み
	public UITweenReset	m_sAnim;

	/// <summary>
	/// master is the campaign, state its progress (null before the first draw), rest the draws left.
	/// </summary>
	public void Init( Master.GachaMission master, GachaStatus.Mission state, int rest )
	{
		int threshold = ( master.condition != null ) ? master.condition.threshold : 0;
		int counter = ( state != null ) ? state.counter : 0;
		m_sRest.gameObject.SetActive( 0 < rest );
		m_sRest.text = "あと" + rest.ToString() + "回";
		m_sProgress.text = Mathf.Min( counter, threshold ).ToString() + "/" + threshold.ToString();
		m_sGauge.fillAmount = ( 0 < threshold ) ? (float)counter / threshold : 1f;
		m_goClear.SetActive( rest <= 0 );
	}

	public void Open()
	{
		gameObject.SetActive( true );
		m_sAnim.ResetTweenForward();
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_OPEN );
	}

	public void OnClose()
	{
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_CLOSE );
		gameObject.SetActive( false );
	}
}
