/*
 * Builds one page of up to eight character list items under a grid, starting at a given index in
 * the owned character list, and keeps each created item in m_vList.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipCharaSelectPage : MonoBehaviour {

	//
	//	変数
	//
	public UIGrid m_sGrid;
	
	public GameObject m_goListItemPrefab;
	
	public int m_iStartIndex = 0;
	
	public List<EquipCharaUnitInfo> m_vList = new List<EquipCharaUnitInfo>();


	//
	//	関数
	//

	/// <summary>
	/// 初期化
	/// </summary>
	public int Init( int start )
	{
		int i;
		// Example: start 16 with 20 characters builds items 16 to 19, breaks at 20 and returns 20,
		// which becomes the start of the next page.
		for( i = start; i < start + 8; ++i )
		{
			if( i >= GameStateManager.CharaList.list.Count ) break;
			
			GameObject uniInfo = Instantiate (m_goListItemPrefab) as GameObject;
			uniInfo.transform.parent = m_sGrid.transform;
			uniInfo.transform.localPosition = Vector3.zero;
			uniInfo.transform.localScale = Vector3.one;
			uniInfo.SetActive(true);
			
			EquipCharaUnitInfo info = uniInfo.GetComponent<EquipCharaUnitInfo>();
			info.Init( GameStateManager.CharaList.list[i].cn );
			
			m_vList.Add(info);
		}

		return i;
	}
}
