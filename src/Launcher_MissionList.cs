/*
 * Aggregates several mission lists. Init hides the detail panel and resets every list, and Start
 * builds each list once and shows the badge only when the summed BadgeNum is above zero.
 */
using UnityEngine;

public class Launcher_MissionList : MonoBehaviour {

	public UILabel m_sBadge;
	public Launcher_MissionInfo[] m_asList;
	public Launcher_MissionDetail m_sDetail;

	// 呼び出すたびに更新するのはもったいないので、仮。
	public void Init()
	{
		m_sDetail.gameObject.SetActive( false );
		
		for( int i=0; i<m_asList.Length; i++ ) {
			m_asList[i].Reset();
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		// パネルの開始時処理だが、それまでにUIが揃わないので
		UpdateInfo();
	}

	private void UpdateInfo()
	{
		// Hidden first so that a total of zero leaves it hidden.
		m_sBadge.transform.parent.gameObject.SetActive( false );
		
		int num = 0;
		foreach( Launcher_MissionInfo one in m_asList ) {
			one.CreateList();
			num += one.BadgeNum;
		}
		
		if( 0 < num ) {
			m_sBadge.text = num.ToString();
			m_sBadge.transform.parent.gameObject.SetActive( true );
		}
	}
}
