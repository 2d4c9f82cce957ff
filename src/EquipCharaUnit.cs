/*
 * Lays out the owned characters as pages of eight, shows the count and which page is centered, and
 * hands a tapped character to the equipment screen. Start keeps creating pages, each continuing
 * from the index the previous page returned, until the list runs out. Update reads the same page
 * list to label the current page.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipCharaUnit : MonoBehaviour
{
	//
	//	変数
	//
	public UIGrid m_sGrid;
	
	public GameObject m_goListItemPrefab;
	
	public UICenterOnChild m_sCenter;
	
	public UILabel m_sNowPage = null;
	
	public UILabel m_sHaveNum = null;
	

	//ページのリスト
	List<EquipCharaSelectPage> m_vPageList = new List<EquipCharaSelectPage>();

	//
	//	関数
	//
	// Use this for initialization
	void Start () {
		int id = 0;
		
		//8個ずつページリスト編集する
		while(true)
		{
			GameObject itemInfo = Instantiate (m_goListItemPrefab) as GameObject;
			itemInfo.transform.parent = m_sGrid.transform;
			itemInfo.transform.localPosition = Vector3.zero;
			itemInfo.transform.localScale = Vector3.one;
			itemInfo.SetActive(true);
			
			EquipCharaSelectPage info = itemInfo.GetComponent<EquipCharaSelectPage>();
			// Init returns the index after its last item, so the next page starts there. With no
			// characters one empty page is still made, since Init returns 0 and the check below
			// breaks.
			id = info.Init( id );
			m_vPageList.Add(info);

			//キャラクターがなくなったら終わる
			if( id >= GameStateManager.CharaList.list.Count ) break;
		}

		m_sGrid.Reposition();
		
		m_sHaveNum.text = GameStateManager.CharaList.list.Count + "/" + GameStateManager.CharaList.list.Count;
		
		AnimationController ani = this.gameObject.GetComponent<AnimationController>();
		if( null != ani ){
			ani.PlayInAnimation();
		}
	}
	
	/// <summary>
	/// 選択したキャラクターの情報に移動する
	/// </summary>
	public void SelectCharacter( int id )
	{
		// The equipment screen edits the chosen character of the game's first party, as it does by default.
		PartyEditManager.EditParty = GameStateManager.Party;
		PartyEditManager.EditPartyID = 1;
		PartyEditManager.EditPartyCharaID = id;
		LauncherManager launcher = GameObject.FindObjectOfType<LauncherManager>();
		// Without a LauncherManager in the scene only the edit fields are set and no screen change
		// happens.
		if( null != launcher )
		{
			launcher.GotoEquip();
		}
	}

	void Update()
	{
		for (int i = 0; i < m_vPageList.Count; ++i)
		{
			if( m_sCenter.centeredObject == m_vPageList[i].gameObject )
			{
				// Page numbers are one-based: with 20 characters there are three pages, and
				// centering the second shows 2/3.
				m_sNowPage.text = (i + 1) + "/" + m_vPageList.Count;
			}
		}
	}
}
