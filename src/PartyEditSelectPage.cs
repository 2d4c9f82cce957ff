/*
 * Builds one page of the unit selection list with up to 12 entries, reusing item objects that were
 * created earlier and instantiating more only when needed.
 */
using UnityEngine;
using System.Collections.Generic;

/** @brief パーティ編成で一度に表示するページの単位{{{
  */
public class PartyEditSelectPage : MonoBehaviour {
	#region 内部
	// hierarchy
	public UIGrid				m_sGrid;				//!< 配置用オブジェクト
	public GameObject			m_goListItemPrefab;		//!< リスト表示用のプレハブ
	public int m_iStartIndex;
	public List<PartyEditSelectUnitInfo> m_vList
		= new List<PartyEditSelectUnitInfo>();
	#endregion

	#region 外部
	// Event
	#region PartyEditSelectUnit Interface
	// UIGridのリポジショニング{{{
	public void Reposition(){
		m_sGrid.repositionNow = true;
	}
	// }}}
	// ページの初期化{{{
	public int Init( int start, List<CharaInfo> list ){
		// Fills from start until 12 entries or the list end and returns the next unused index; for
		// example, start 12 with 30 characters fills 12 to 23 and returns 24, while 15 characters
		// give 3 entries and return 15.
		int i;
		int cnt = 0;
		for( i = start; i < list.Count ; ++i ){
			if( 12 <= cnt ){
				break;
			}

			PartyEditSelectUnitInfo unit = null;
			if( cnt >= m_vList.Count ){
				GameObject goUnit = Instantiate( m_goListItemPrefab ) as GameObject;
				goUnit.transform.parent = m_sGrid.transform;
				goUnit.transform.localPosition = Vector3.zero;
				goUnit.transform.localScale = Vector3.one;
				goUnit.SetActive(true);
				// Names are the three-digit entry count so the grid keeps them in creation order.
				goUnit.name = cnt.ToString("D3");
				unit = goUnit.GetComponent< PartyEditSelectUnitInfo >();
				m_vList.Add( unit );
			}
			else{
				unit = m_vList[cnt];
			}
			unit.Init( list[i].cn );
			cnt++;
		}
		m_sGrid.repositionNow = true;
		return i;
	}
	// }}}
	#endregion
	#endregion
}
// }}}
