/*
 * Shows the grid of obtained items after the reveals. Init puts item i in icon slot i of the card
 * or modifier icon array, depending on its type. It lays the grid out again and plays the in
 * animation. OnBlingin registers OnClose as the click handler; OnClose plays the out animation and
 * marks the list ended when it finishes. GachaEffectManager polls IsEnd.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaEffect_List : MonoBehaviour {
	public AnimationController m_sAnim;

	public UIEventTrigger m_sTrigger;

	public EquipListIcon[] m_asIconList;

	public PlanIcon[] m_asModifierIconList;

	public UIGrid m_sGrid;

	private bool m_bEnd = false;
	private List<GachaEffectManager.GetInfo> m_vGetList = null;

	public void Init(List<GachaEffectManager.GetInfo> list) {
		m_vGetList = list;
		for (int i = 0; i < m_asIconList.Length; i++) {
			m_asIconList[i].gameObject.SetActive(false);
			// Moving hidden icons to the grid's parent keeps them out of the grid's layout.
			m_asIconList[i].transform.parent = m_sGrid.transform.parent;
		}
		for( int i = 0; i < m_asModifierIconList.Length; i++ ) {
			m_asModifierIconList[i].gameObject.SetActive( false );
			m_asModifierIconList[i].transform.parent = m_sGrid.transform.parent;
		}
		for (int i = 0; i < list.Count; i++) {
			if( list[i].sEquip != null ) {
				UserEquipItem userEquipItem = new UserEquipItem( MasterData.Equip.Find( list[i].sEquip.cn ), GameStateManager.Inventory.GetEquip( ( int )list[i].sEquip.id ), false );

				m_asIconList[i].SetParam( userEquipItem );
				// Two-digit names follow list order, so item 3 becomes "03".
				m_asIconList[i].gameObject.name = i.ToString("D2");
				m_asIconList[i].gameObject.SetActive(true);
				m_asIconList[i].transform.parent = m_sGrid.transform;
				LongTapButton button = m_asIconList[i].GetComponent<LongTapButton>();
				button.SetDelegate( m_asIconList[i], "OnLongTap" );
			} else {
				m_asModifierIconList[i].SetParam( list[i].sModifier.cn,false,0,false,false,false );
				m_asModifierIconList[i].gameObject.name = i.ToString("D2");
				m_asModifierIconList[i].gameObject.SetActive(true);
				m_asModifierIconList[i].transform.parent = m_sGrid.transform;
				LongTapButton button = m_asModifierIconList[i].GetComponent<LongTapButton>();
				button.SetDelegate( m_asModifierIconList[i], "OnLongTap" );
			}
		}
		// Clicks do nothing until OnBlingin adds OnClose.
		m_sTrigger.onClick.Clear();
		m_bEnd = false;
		gameObject.SetActive(true);
		m_sGrid.Reposition();
		m_sAnim.PlayInAnimation();
	}

	public void OnBlingin() {
		m_sTrigger.onClick.Add(new EventDelegate(this, "OnClose"));
	}

	public void OnClose () {
		// Clicks are ignored while an animation is running and once closing has ended.
		if( m_sAnim.IsAnimationEnd() && !m_bEnd ) {
			m_sAnim.PlayOutAnimation();
			GameStateManager.StartCheckAnimationEnd(m_sAnim, () =>
			{
				m_bEnd = true;
			});
		}
	}

	public bool IsEnd() {
		return m_bEnd;
	}
}
