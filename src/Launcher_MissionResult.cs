/*
 * Runs the sequence that follows a claimed mission reward: first the bonus display, then one
 * Launcher_MissionNext popup per mission the claimed one unlocks, then it deactivates itself.
 * Update steps a small state machine that polls IsEnd on the bonus and popup components. IsExec
 * stays true from Init until the sequence ends.
 */
using UnityEngine;

public class Launcher_MissionResult : MonoBehaviour {

	public Launcher_MissionBonusGet m_sBonus;
	public Launcher_MissionNext m_sNext;
	private Master.MissionInfo m_sMaster;
	private int m_iNextIndex;
	private System.Collections.Generic.List<Master.MissionInfo> m_vNextMission = new System.Collections.Generic.List<Master.MissionInfo>(); 
	
	// for Editor Debug
	[RangeAttribute(100002, 100006)]
	public bool m_bDebugPlay;
	
	private enum EStep
	{
		eBONUS = 0,
		eNEXT,
		eEND,
		eNONE,
	}
	private EStep m_eStep = EStep.eNONE;
	public bool IsExec { get { return !( m_eStep == EStep.eNONE ); } }

	public void Init( Master.MissionInfo master )
	{
		gameObject.SetActive( true );
		m_sMaster = master;
		m_vNextMission.Clear();
		
		m_eStep = EStep.eBONUS;
		m_sBonus.Init( master.icon, master.reward );
		m_sNext.gameObject.SetActive( false );
	}

	/* ============================================================= */
	void Update ()
	{
		if( m_bDebugPlay ) {
			this.Init( MasterData.Mission.Find( 100002 ) );
			m_bDebugPlay = false;
		}
		
		switch( m_eStep ) {
		case EStep.eBONUS:
			if( m_sBonus.IsEnd ) {
				// 次に処理を進める
				FindNextMission();
				// With no unlocked missions the popup stage is skipped entirely.
				if( 0 < m_vNextMission.Count ) {
					NextMission();
					m_eStep = EStep.eNEXT;
				}
				else {
					m_eStep = EStep.eEND;
				}
			}
			break;
		case EStep.eNEXT:
			if( m_sNext.IsEnd ) {
				// ミッションがそのまま開けることが確定してから開く為の処理。
				if( m_iNextIndex < m_vNextMission.Count ) {
					NextMission();
				}
				else {
					m_eStep = EStep.eEND;
				}
			}
			break;
		case EStep.eEND:
			gameObject.SetActive( false );
			m_eStep = EStep.eNONE;
			break;
		case EStep.eNONE:
			break;
		}
	}
	
	/* ============================================================= */
	void NextMission()
	{
		m_sNext.Init( m_vNextMission[m_iNextIndex], GameStateManager.Mission.Find( m_vNextMission[m_iNextIndex].cn ) );
		m_iNextIndex++;
	}
	
	/* ============================================================= */
	void FindNextMission()
	{
		m_iNextIndex = 0;
		m_vNextMission.Clear();
		// unlockで続きのデータを探す
		System.Collections.Generic.List<int> list = UnlockManager.FindUnlockMission( m_sMaster.cn );
		foreach( int unlock in list ) {
			foreach( Master.MissionInfo one in MasterData.Mission.list ) {
				if( one.unlock == unlock ) {
					if( !m_vNextMission.Contains( one ) ) {
						m_vNextMission.Add( one );
					}
					break;
				}
			}
		}
	}
}
