/*
 * Passes the six equipment slots, main weapon first and second accessory last, to display entries
 * 0 to 5, so m_asStatList needs at least six entries.
 */
using UnityEngine;

public class DetailFriendEquipList : MonoBehaviour {
    public DetailFriendEquipInfo[]	m_asStatList;

	// -----------
	// public
	// -----------
	public void Init( EquipInfoList list )
	{
		m_asStatList[0].Init( list.wpn_m );
		m_asStatList[1].Init( list.wpn_s );
		m_asStatList[2].Init( list.head );
		m_asStatList[3].Init( list.body );
		m_asStatList[4].Init( list.acce1 );
		m_asStatList[5].Init( list.acce2 );
	}
}
