/*
 * Passes a number on to its PlanIcon, with every other setting off or zero.
 */
using UnityEngine;

public class CreatorReady : MonoBehaviour
{
	/// <summary>
	/// アイコン
	/// </summary>
	public PlanIcon m_icon;
	
	public void SetParam( int modCn ){
		m_icon.SetParam( modCn, false, 0, false, false, false );
	}

}
