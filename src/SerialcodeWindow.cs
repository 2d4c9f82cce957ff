/*
 * On Start, builds a grid of serial code rows from master data. It keeps only entries whose open
 * and close dates enclose the server time, and shows the open button only if at least one row was
 * made.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SerialcodeWindow : MonoBehaviour 
{
	/// <summary>
	/// 開くボタン.
	/// </summary>
	public GameObject	m_goWindowOpenButton;

	/// <summary>
	/// アイテムPrefab.
	/// </summary>
	public GameObject	m_goPrefab;

	/// <summary>
	/// グリッド.
	/// </summary>
	public UIGrid		m_sGrid;

	private List<SerialcodeItem> m_vListItem = new List<SerialcodeItem>();

	// Use this for initialization
	void Start () 
	{
		CreateList();
	}

	void CreateList()
	{
		// Server mode 4, or missing master data, hides the open button and builds no rows.
		if( GameStateManager.Server.mode == 4 ) {
			m_goWindowOpenButton.SetActive( false );
			return;
		}

		if( MasterData.Serial.list == null ) {
			m_goWindowOpenButton.SetActive( false );
			return;
		}

		foreach( Master.Serialcode code in MasterData.Serial.list ) {
			//　日付
			DateTime now = DateTime.Parse( GameStateManager.Server.time );
			// A missing open or close date defaults to now, so that bound always passes. An entry
			// is kept when open ≤ now ≤ close.
			DateTime open = now;
			DateTime close = now;

			if( !String.IsNullOrEmpty( code.open_date ) ) {
				open = DateTime.Parse( code.open_date );
			}
			if( !String.IsNullOrEmpty( code.close_date ) ) {
				close = DateTime.Parse( code.close_date );
			}

			if( open > now ) { continue; }
			if( close < now ) { continue; }

			GameObject obj = Util.InstantiateInChildren( m_goPrefab, m_sGrid.transform );

			SerialcodeItem item = obj.GetComponent<SerialcodeItem>();
			item.Init( code );

			m_vListItem.Add( item );
		}

		m_sGrid.Reposition();

		m_goWindowOpenButton.SetActive( 0 < m_vListItem.Count );
	}
}
