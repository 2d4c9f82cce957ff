/*
 * Builds an equipment browser from master data. Start first fills the category grid with one
 * toggle per equip type that has a master entry, then fills the item grid for m_eType. A category
 * button reaches Change, which reads the type back from the button's object name and rebuilds the
 * item list through Init. Init destroys the previous icons and creates an icon for each matching
 * master entry. SelectEquip is the callback an icon uses to open a detail page.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Master;

public class EquipViewerCategory : MonoBehaviour
{
	public GameObject m_goPrefab;
	public EEquipType m_eType;
	public UIGrid m_sGrid;

	public UIScrollView	m_sScroll;

	private List<GameObject> m_vListItem = new List<GameObject>();

	//カテゴリ--------------
	public GameObject m_goCategoryPrefab;
	public UIGrid m_sCategoryGrid;

	void Start()
	{
		InitCategory();

		Init( m_eType );
	}

	//UIが持ってるボタン用の関数(string型引数のみだと駄目なのね……)
	public void Change( GameObject obj )
	{
		// The button name was set in InitCategory as the zero-padded type number, so "005" parses
		// back to 5.
		int type = int.Parse( obj.name );
		Init( (EEquipType)type );
	}


	//カテゴリ用データ
	private void InitCategory()
	{
		int[] type = Enum.GetValues(typeof(EEquipType)) as int[];
		// Starts at index 1, so the first enum value never gets a button. Only the value at index
		// 1 starts toggled on, and only if it has master data.
		for( int i = 1; i<type.Length; ++i )
		{
			Master.EquipType data = MasterData.Equip.FindType( type[i] );
			if( data == null ){	continue;	}

			GameObject go = Util.InstantiateInChildren( m_goCategoryPrefab, m_sCategoryGrid.transform );
			UILabel label = go.GetComponentInChildren<UILabel>();
			label.text = data.name;
			// Three-digit padding makes the Alphabetic sort below match numeric order, so "009"
			// comes before "010".
			go.name = type[i].ToString("D3");
			if( i == 1 )
			{
				UIToggle toggle = go.GetComponentInChildren<UIToggle>();
				toggle.value = true;
			}
		}
		m_sCategoryGrid.sorting = UIGrid.Sorting.Alphabetic;
		m_sCategoryGrid.Reposition();
	}

	private void Init( EEquipType chkType )
	{
		for( int i=0; i<m_vListItem.Count; ++i )
		{
			// Destroy only takes effect at the end of the frame. Detaching first keeps the old
			// icons out of the Reposition call below.
			m_vListItem[i].transform.parent = null;
			GameObject.Destroy( m_vListItem[i] );
		}
		m_vListItem.Clear();

		//装備のマスターデータ確認
		foreach( var data in MasterData.Equip.list )
		{

			//装備の種別確認
			Master.EquipType eqType = MasterData.Equip.FindType( data.type );
			
			EEquipCategory	eqCategory = (EEquipCategory)eqType.category;
			int iRarityTry  = GameStateManager.GetRarityPlusNum(data.rarity_cn);
			// An entry gets an icon only if its type matches the chosen one and GameStateManager
			// reports a rarity-plus count of zero.
			if( (int)chkType == eqType.type && iRarityTry == 0 )
			{
				GameObject go = Util.InstantiateInChildren( m_goPrefab, m_sGrid.transform );
				EquipListIcon kantu = go.GetComponent<EquipListIcon>();
				InventoryEquipInfo equip = new InventoryEquipInfo( data.cn, 1 );
				UserEquipItem equipItem = new UserEquipItem( MasterData.Equip.Find( data.cn ), equip, false );
				kantu.SetParam( equipItem );
				// Six-digit padding keeps the object names sorted the same way as the numeric ids.
				go.name = data.cn.ToString("D6");
				m_vListItem.Add( go );
			}
		}
		m_sGrid.Reposition();
		m_sScroll.ResetPosition();
	}

	//EquipListIconの中で使用してる
	public void SelectEquip( EquipListIcon item )
	{
		DetailEquip page = DetailEquip.Create();
		page.InitDefault(item.GetEquip().m_masterData.cn, 1);
	}

}
