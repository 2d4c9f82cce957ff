/*
 * Shows a ranking's name, its period from open to close as month/day and two-digit hour:minute,
 * and an open marker while the current time is within that period.
 */
using UnityEngine;
using System;

public class RankingTitle :MonoBehaviour
{
	public GameObject	m_goOpen;
	public UILabel		m_sName;
	public UILabel		m_sSpan;

	public void Init( Master.RankingInfo master )
	{
		// DateTime.Parse reads both date strings with the current culture's format rules.
		DateTime	start		= DateTime.Parse(master.open_date);
		DateTime	end			= DateTime.Parse(master.close_date);

		m_sName.text	= master.name;
		m_sSpan.text	= start.Month + "/"  + start.Day + " " + start.Hour.ToString( "D2" ) + ":" + start.Minute.ToString( "D2" ) + " ～ ";
		m_sSpan.text	+= end.Month + "/"  + end.Day + " " + end.Hour.ToString( "D2" ) + ":" + end.Minute.ToString( "D2" );
		
		m_goOpen.SetActive( GameStateManager.CheckEnableDate( master.open_date, master.close_date, true ) );
	}
}
