/*
 * A ranking history row showing the event name and its open-to-close period. The open marker is
 * active when CheckEnableDate accepts that period.
 */
using UnityEngine;
using Master;
using System;

public class RankingHistorylistItem : MonoBehaviour {

	public GameObject m_goOpen;
	public UILabel m_sName;
	public UILabel m_sSpan;

	private global::Master.RankingInfo m_sMaster = null;
	public global::Master.RankingInfo Master{get{return m_sMaster;}}

	public void Init(global::Master.RankingInfo master)
	{
		m_sMaster = master;

		// DateTime.Parse uses the current culture and throws FormatException on text it cannot
		// read.
		DateTime start = DateTime.Parse(master.open_date);
		DateTime end = DateTime.Parse(master.close_date);
		
		m_sName.text = master.name;
		// Formats the period as "M/D HH:MM ～ M/D HH:MM", for example "3/5 09:00 ～ 3/12 23:59".
		m_sSpan.text = start.Month+"/"+start.Day + " " + start.Hour.ToString("D2") + ":" + start.Minute.ToString("D2") + " ～ ";
		m_sSpan.text += end.Month+"/"+end.Day + " " + end.Hour.ToString("D2") + ":" + end.Minute.ToString("D2");
		m_goOpen.SetActive(GameStateManager.CheckEnableDate(master.open_date, master.close_date, true));
		
	}
}
