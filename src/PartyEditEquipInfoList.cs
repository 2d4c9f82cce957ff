/*
 * Builds the party's equipment summary list by pooling PartyEditEquipInfo rows under a grid, and
 * forwards a row's equip button to the party screen.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// パーティー編成画面。装備一覧リスト
/// </summary>
public class PartyEditEquipInfoList : MonoBehaviour
{
	public GameObject		m_goPrefab;
	public UIGrid			m_sGrid;
	
	private List<PartyEditEquipInfo>	m_vListItem = new List<PartyEditEquipInfo>();

	private PartyEditPartyInfo			m_sParty;
	
	/// <summary>初期化</summary>
	public void Init(PartyEditPartyInfo party, PartyInfo info)
	{
		m_sParty = party;
		
		//アイテムアイコンを全部切る
		for( int i=0; i<m_vListItem.Count; i++)	m_vListItem[i].gameObject.SetActive(false);
		
		int index = 0;
		//国の内容にあわせて作成
		for( int i=0; i<info.chara.Count; i++ )
		{
			PartyCharaInfo chara = info.chara[i];
			// Members with a cn of zero or less are skipped, so index counts filled members only.
			if( chara.cn <= 0 )	continue;
			
			PartyEditEquipInfo eq = null;
			if( index >= m_vListItem.Count )
			{
				//足りなければ作る
				GameObject obj = null;
				obj = Util.InstantiateInChildren(m_goPrefab,m_sGrid.transform);
				eq = obj.GetComponent<PartyEditEquipInfo>();
				m_vListItem.Add(eq);
			}
			else
			{
				//足りているなら使う
				eq = m_vListItem[index];
			}
			
			// Member number 3 gives the name chara_03; Init receives no-1 as the zero-based slot.
			eq.name = "chara_" + chara.no.ToString("D2");
			eq.Init(chara.cn, chara.equip, chara.no-1);
			eq.gameObject.SetActive(true);
			
			index++;
		}
		m_sGrid.Reposition();
	}
	
	/// <summary>
	/// イベント：装備ボタン押下
	/// </summary>
	public void OnGotoEquip(PartyEditEquipInfo equip)
	{
		m_sParty.OnEquip(equip.UnitID);
	}
}
