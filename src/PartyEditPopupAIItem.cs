/*
 * Stores an ID given through Set.
 */
using UnityEngine;

public class PartyEditPopupAIItem : MonoBehaviour {
	public int m_iID;
	#region 公開メソッド
	public void Set( int id ){
		m_iID = id;
	}
	#endregion

}
