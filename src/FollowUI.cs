using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps a UI object positioned over a 3D target and restacks the depths of its widgets on request.
/// </summary>
public class FollowUI : MonoBehaviour
{
	public Camera 		m_sTargetCamera;
	public Camera 		m_sUICamera;
	public GameObject 	m_goTargetObject;
	public GameObject 	m_sUI;
	public Vector2 		m_vUIOffset;
	
	private Vector3 		m_vPosition;
	private UIWidget[]		m_aWidgetList;
	
	/// <summary>
	/// Widget depths captured in Awake act as offsets relative to the base that SetDepth receives.
	/// </summary>
	List<int> 			m_vPrioList = new List<int>();
	
	private int				m_iPrio;
	
	/// <summary>
	/// Gets the disp position.
	/// </summary>
	/// <value>The disp position.</value>
	public Vector3 DispPosition { get { return m_vPosition; } }
	
	/// <summary>
	/// Gets the prio.
	/// </summary>
	/// <value>The prio.</value>
	public int Prio { get { return m_iPrio; } }
	
	/// <summary>
	/// Sets the depth.
	/// </summary>
	/// <returns>The depth.</returns>
	/// <param name="depth">Depth.</param>
	public int SetDepth( int depth )
	{
		// Returns the highest depth assigned, or 0 if none is higher. For example, base depths 0
		// and 2 with depth 5 become 5 and 7, and 7 is returned.
		int ret = 0;
		for( int i = 0; i < m_vPrioList.Count; i++ )
		{
			m_aWidgetList[i].depth = m_vPrioList[i] + depth;
			if( ret < m_aWidgetList[i].depth ){
				ret = m_aWidgetList[i].depth;
			}
		}
		return ret;
	}
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	public void Awake()
	{
		m_aWidgetList = GetComponentsInChildren<UIWidget>();
		for( int i = 0; i < m_aWidgetList.Length; i++ )
		{
			m_vPrioList.Add(  m_aWidgetList[i].depth );
		}
	}
	
	/// <summary>
	/// Init the specified target, ui, targetCam, uiCam and ofs.
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="ui">User interface.</param>
	/// <param name="targetCam">Target cam.</param>
	/// <param name="uiCam">User interface cam.</param>
	/// <param name="ofs">Ofs.</param>
	/// <param name="prio">Prio.</param>
	public void Init( GameObject target, GameObject ui, Camera targetCam, Camera uiCam, Vector3 ofs, int prio )
	{
		m_goTargetObject = target;
		m_sUI = ui;
		m_sTargetCamera = targetCam;
		m_sUICamera = uiCam;
		m_vUIOffset = ofs;
		m_iPrio = prio;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	public void Update()
	{
		if( m_goTargetObject )
		{
			Vector3 target_ui_pos;
			
			target_ui_pos = m_goTargetObject.transform.position;
			target_ui_pos.x += m_vUIOffset.x;
			target_ui_pos.y += m_vUIOffset.y;
			
			// The offset is applied in world units before projection, then the point becomes
			// screen pixels for the UI camera.
			target_ui_pos = m_sTargetCamera.WorldToScreenPoint( target_ui_pos );
			
			// z=0 places the UI at zero distance from the UI camera when the point is converted
			// back to world space.
			target_ui_pos.z = 0;
			
			if( m_sUI )
			{
				m_sUI.transform.position = m_sUICamera.ScreenToWorldPoint( target_ui_pos );
				m_vPosition = m_sUI.transform.position;
			}
		}
	}
	
	/// <summary>
	/// Compares the function.
	/// </summary>
	/// <returns>The function.</returns>
	/// <param name="a">First follower.</param>
	/// <param name="b">Second follower.</param>
	public static int CompareFunc( FollowUI a, FollowUI b )
	{
		// Sorts higher screen y first, with ties broken by lower Prio first. Objects lower on
		// screen therefore come later and receive higher depths.
		if( a.DispPosition.y < b.DispPosition.y )
		{
			return 1;
		}
		if( a.DispPosition.y > b.DispPosition.y )
		{
			return -1;
		}
		if( a.Prio < b.Prio )
		{
			return -1;
		}
		if( a.Prio > b.Prio )
		{
			return 1;
		}
		return 0;
	}
}
