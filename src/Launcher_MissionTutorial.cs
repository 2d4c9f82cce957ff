/*
 * Drives a scripted mission tutorial by disabling every UIButton except one and hooking a shared
 * handler onto that one. Init records each button's enabled state, leaves only btn_userinfo usable
 * and shows a message. Pressing it restores the buttons, turns the toggle on and waits for the
 * dialog's close tweens. After that only btn_map is usable, and pressing it stores a completion
 * flag in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Launcher_MissionTutorial : MonoBehaviour {

	public UIToggle m_sToggle;
	public GameObject m_goOpenArrow;
	public GameObject m_goFieldmapArrow;
	
	public TutorialMessageWindow m_sMsgWindow;
	public UIPlayTween[] m_asMissionCloseButton;

	private enum EStep
	{
		eNONE = 0,
		eOPEN_DIAG,
		eWAIT_CLOSE,
		eGOTO_FIELD,
	}
	private EStep m_eStep;

	public class ButtonInfo
	{
		public UIButton sButton;
		public bool bState;
	}

	private EventDelegate m_sDelegate;
	private EventDelegate m_sCloseDelegate;
	private ButtonInfo m_sExecButton = new ButtonInfo();
	private List<ButtonInfo> m_vButtonTemp = new List<ButtonInfo>();

	public void Init()
	{
		m_goOpenArrow.gameObject.SetActive( false );
		m_goFieldmapArrow.gameObject.SetActive( false );

		UIButton[] buttons = FindObjectsOfType<UIButton>();
		foreach (UIButton one in buttons) {
			ButtonInfo info = new ButtonInfo();
			info.sButton = one;
			info.bState = one.isEnabled;
			m_vButtonTemp.Add( info );
		}

		m_sDelegate = new EventDelegate( this, "OnPressButton" );
		m_sCloseDelegate = new EventDelegate( this, "OnCloseMissionDiag" );
		m_eStep = EStep.eOPEN_DIAG;
		SetEnable( "btn_userinfo" );
		m_goOpenArrow.gameObject.SetActive( true );
		
		m_sMsgWindow.Init( TextManager.GetSplit( ETextType.tutorial, 40 ), null );
	}
	
	private void OnCloseMissionDiag()
	{
		// Removed from every tween so the step advances only once even if several close tweens
		// finish.
		foreach( UIPlayTween one in m_asMissionCloseButton ) {
			one.onFinished.Remove( m_sCloseDelegate );
		}

		m_goFieldmapArrow.SetActive( true );
		m_eStep = EStep.eGOTO_FIELD;
		SetEnable( "btn_map" );
	}
	
	void OnPressButton()
	{
		// Unhooked first so the handler fires once per step; SetEnable hooks it again onto the
		// next target.
		m_sExecButton.sButton.onClick.Remove( m_sDelegate );
		
		switch( m_eStep ) {
		case EStep.eOPEN_DIAG:
			m_goOpenArrow.SetActive( false );
			RestoreButtonState();
			m_sToggle.value = true;
			m_sMsgWindow.Init( TextManager.GetSplit( ETextType.tutorial, 39 ), null );
			foreach( UIPlayTween one in m_asMissionCloseButton ) {
				one.onFinished.Add( m_sCloseDelegate );
			}
			break;
		case EStep.eWAIT_CLOSE:
			// 別の処理で行う
			break;
		case EStep.eGOTO_FIELD:
			UnityEngine.PlayerPrefs.SetInt( "TUTORIAL_MISSION_END", 1 );
			break;
		}
	}

	private void SetEnable( string enableName )
	{
		foreach( ButtonInfo one in m_vButtonTemp ) {
			// Only a button whose name compares equal stays enabled; if several match, the last
			// one becomes m_sExecButton.
			one.sButton.isEnabled = ( ( 0 == enableName.CompareTo( one.sButton.name ) ) ? true : false );
			if( one.sButton.isEnabled ) {
				m_sExecButton = one;
				if( !m_sExecButton.sButton.onClick.Contains( m_sDelegate ) ) {
					m_sExecButton.sButton.onClick.Add( m_sDelegate );
				}
			}
		}
	}
	
	private void RestoreButtonState()
	{
		foreach( ButtonInfo one in m_vButtonTemp ) {
			one.sButton.isEnabled = one.bState;
		}
	}

}
