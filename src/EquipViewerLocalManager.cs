/*
 * Previews a character model dressed in equipment loaded from Resources prefabs. Start collects
 * character IDs from prefab names that begin with "Ch_body". It then applies the current state to
 * m_sModel through Change and lists the selected category's prefabs through CreateList. The UI
 * callbacks switch the category, step or type the character ID, randomize the motion, or set an
 * equipment ID. The four equipment ID fields, m_iWeaponType and m_iCharaID are the shared state
 * that Change reads each time it rebuilds the model.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Master;

public class EquipViewerLocalManager : MonoBehaviour
{
	[System.NonSerialized]
	public int m_iCharaID = 1;
	private EEquipCategory m_selectCategory = EEquipCategory.eWEAPON;
	private CharaModel.ECharaMotion m_eMotion = CharaModel.ECharaMotion.eSTAY;

	public UIInput m_sInputID;
	public UIInput m_sInputChara;

	public UIScrollView m_sView;
	public UITable m_sGrid;

	public GameObject m_goListPrefab;

	public CharaModel m_sModel;

	public int m_iHelm = 0;
	public int m_iBody = 0;
	public int m_iWeapon = 0;	//装備ID
	public int m_iShield = 0;
	/// <summary>
	/// Holds an EEquipmentType as an int. ChangeEquip derives it from the weapon ID range, and
	/// Change casts it back.
	/// </summary>
	int m_iWeaponType = 0;		//武器の種類（定数）
	
	public List<EquipViewerLocalListItem>	m_vListItem = new List<EquipViewerLocalListItem>();
	
	private List<int> m_viCharaIDList = new List<int>();

	void Start()
	{
		
		UnityEngine.Object[] aryPrefab = Resources.LoadAll( "Character/Chara/", typeof( GameObject ) );
		foreach( UnityEngine.Object data in aryPrefab )
		{
			// Only names starting with "Ch_body" count. The ID is the digits left after stripping
			// everything else, so "Ch_body012" gives 12, and a result of zero is not added.
			if( data.name.IndexOf("Ch_body") != 0 ) continue;
			string sName = Regex.Replace( data.name, "[^\\d]", string.Empty );
			int iValue = int.Parse( sName );
			if( 0 < iValue )
			{
				m_viCharaIDList.Add( iValue );
			}
		}
		
		Change();
		
		CreateList();
	}

	public void Reset()
	{
		m_iBody = 0;
		m_iHelm = 0;
		m_iWeapon = 0;
		m_iShield = 0;
		m_iWeaponType = 0;
		Change();
		
	}


	/// <summary>
	/// Reapplies the whole outfit from the stored fields, so every single-field edit ends up here.
	/// </summary>
	private void Change() 
	{
		m_sModel.SetCharaID( m_iCharaID );
		m_sModel.SetupBody( m_iBody );
		m_sModel.SetupHelm( m_iHelm );
		m_sModel.SetupHair();
		m_sModel.SetupFace();
		
		// The stored type is cast as is, so after Reset 0 becomes
		// (EEquipmentType)0.
		m_sModel.SetWeapon( (EEquipmentType)m_iWeaponType );
		m_sModel.SetupMainWeapon( m_iWeapon );
		// A shield ID of zero skips SetupSubWeapon rather than passing zero.
		if( 0 < m_iShield )
		{
			m_sModel.SetupSubWeapon( m_iShield );
		}
		
		m_sModel.SetupMotion();
		
		m_sModel.SetMotion( m_eMotion );
		
		// Runs after all Setup calls, so every part now under the model is moved to the Chara
		// layer.
		Util.SetLayerRecursively( m_sModel.gameObject, LayerMask.NameToLayer( "Chara" ) );
		
		// Writes the applied ID back so the input field shows what is actually in use.
		m_sInputChara.value = m_iCharaID.ToString();
	}

	private void CreateList()
	{
		
		// All existing rows are hidden first and then reused in order. New rows are instantiated
		// only when the prefabs outnumber them.
		foreach( EquipViewerLocalListItem item in m_vListItem )
		{
			item.gameObject.SetActive( false );
		}
		
		var sPathTbl = new string[]
			{
				"",			//eNONE     = 0,
				"Weapon/",	//eEWEAPON  = 1,
				"Shield/",	//eESHIELD  = 2,
				"Helm/",	//eEHEAD    = 3,
				"Body/",	//EEBODY    = 4,
				"",			//EECATEGORY,
			};
		int iCount = 0;
		
		// The table is indexed by the category's int value, so its order must follow
		// EEquipCategory.
		UnityEngine.Object[] aryPrefab = Resources.LoadAll( sPathTbl[(int)m_selectCategory], typeof( GameObject ) );
		
		List<EquipViewerLocalListItem> viAddList = new List<EquipViewerLocalListItem>();
		
		foreach( UnityEngine.Object data in aryPrefab )
		{
			if( 0 <= data.name.IndexOf("enemy") ) continue;
			
			// data.nameから数値を取得
			string sName = Regex.Replace( data.name, "[^\\d]", string.Empty );
			// Names with fewer than five digits are skipped, so "Weapon_12" gives "12" and is left
			// out.
			if( sName.Length < 5 ) continue;
			
			EquipViewerLocalListItem item = null;
			if( iCount < m_vListItem.Count )
			{
				item = m_vListItem[iCount];
				++iCount;
			}
			else
			{
				GameObject go = Util.InstantiateInChildren( m_goListPrefab, m_sGrid.transform );
				item = go.GetComponent<EquipViewerLocalListItem>();
				// New rows are collected apart and appended after the loop, so m_vListItem.Count
				// stays fixed while iCount is compared with it.
				viAddList.Add( item );
			}
			item.gameObject.SetActive( true );
			item.Init( data.name );
		}
		m_vListItem.AddRange( viAddList );
		
		m_sGrid.Reposition();
		m_sView.ResetPosition();
		
		// The ID field shows the value stored for the newly selected category. A category not in
		// the switch shows 0.
		int iInputValue = 0;
		switch( m_selectCategory )
		{
		case EEquipCategory.eWEAPON:
			iInputValue = m_iWeapon;
			break;
		case EEquipCategory.eSHIELD:
			iInputValue = m_iShield;
			break;
		case EEquipCategory.eHEAD:
			iInputValue = m_iHelm;
			break;
		case EEquipCategory.eBODY:
			iInputValue = m_iBody;
			break;
		}
		m_sInputID.value = iInputValue.ToString();
	}


	public void ChangeMotion()
	{
		CharaModel.ECharaMotion randomMotion = m_eMotion;
		do {
			// Int Range excludes its maximum, so motions 1 through 17 are drawn. The loop repeats
			// until the motion differs from the current one.
			randomMotion = (CharaModel.ECharaMotion)UnityEngine.Random.Range( 1, 18 );
		} while( m_eMotion == randomMotion );
		m_eMotion = randomMotion;
		m_sModel.SetMotion( m_eMotion, true );
		
	}

	
	public void OnChangeCategory( GameObject obj )
	{
		int iValue = int.Parse( obj.name );
		m_selectCategory = (EEquipCategory)iValue;
		CreateList();
	}
	
	public void OnChageCharaIDDec()
	{
		int iInputValue = 0;
		if( !int.TryParse( m_sInputChara.value, out iInputValue ) ) return;
		
		// If the typed ID is not in the list, index stays 0, and if it appears twice the last
		// match wins. With the list [1,3,5], input 3 gives index 1 and then ID 1, while input 1
		// stays at 1.
		int index = 0;
		for( int n=0; n<m_viCharaIDList.Count; ++n )
		{
			if( iInputValue == m_viCharaIDList[n] )
			{
				index = n;
			}
		}
		m_iCharaID = m_viCharaIDList[Mathf.Clamp(index-1,0,m_viCharaIDList.Count)];
		Change();
	}
	
	public void OnChageCharaIDAdd()
	{
		int iInputValue = 0;
		if( !int.TryParse( m_sInputChara.value, out iInputValue ) ) return;
		
		// With the list [1,3,5], input 5 gives index 2, which clamps to 2 and stays at 5. An
		// unknown input gives index 0 and then ID 3.
		int index = 0;
		for( int n=0; n<m_viCharaIDList.Count; ++n )
		{
			if( iInputValue == m_viCharaIDList[n] )
			{
				index = n;
			}
		}
		m_iCharaID = m_viCharaIDList[Mathf.Clamp(index+1,0,m_viCharaIDList.Count-1)];
		Change();
	}
	
	public void OnChangeCharaID()
	{
		int iInputValue = 0;
		if( int.TryParse( m_sInputChara.value, out iInputValue ) )
		{
			// The typed ID is applied as is, without checking it against m_viCharaIDList.
			m_iCharaID = iInputValue;
			Change();
		}
	}

	public void OnInputID()
	{
		int iID = 0;
		if( int.TryParse( m_sInputID.value, out iID ) )
		{
			ChangeEquip(iID);
		}
	}

	public void OnSelect( EquipViewerLocalListItem item )
	{
		ChangeEquip(item.m_iID);
	}

	public void OnRemove()
	{
		ChangeEquip(0);
	}

	/// <summary>
	/// Stores the id in the field for the selected category, refreshes the input and rebuilds the
	/// model.
	/// </summary>
	private void ChangeEquip( int id )
	{
		switch( m_selectCategory )
		{
		case EEquipCategory.eWEAPON:
			m_iWeapon = id;
			// D7 pads to seven digits and Substring keeps the last six. So 1013005 gives 13005,
			// which selects eSWORD_2H, and 0 gives 0, which selects eNONE.
			int weapon = int.Parse( id.ToString("D7").Substring(1,6) );
			if(18000<=weapon){ m_iWeaponType = (int)EEquipmentType.eBOWGUN; }
			else if(17000<=weapon){ m_iWeaponType = (int)EEquipmentType.eAXE_1H; }
			else if(16000<=weapon){ m_iWeaponType = (int)EEquipmentType.eAXE_1H; }
			else if(15000<=weapon){ m_iWeaponType = (int)EEquipmentType.eCROSSBOW; }
			else if(14000<=weapon){ m_iWeaponType = (int)EEquipmentType.eDAGGER; }
			else if(13000<=weapon){ m_iWeaponType = (int)EEquipmentType.eSWORD_2H; }
			else if(12000<=weapon){ m_iWeaponType = (int)EEquipmentType.eSTICK; }
			else if(11000<=weapon){ m_iWeaponType = (int)EEquipmentType.eSTAFF; }
			else if(10000<=weapon){ m_iWeaponType = (int)EEquipmentType.eSTAFF; }
			else if(9000<=weapon){  m_iWeaponType = (int)EEquipmentType.eSWORD; }
			else if(8000<=weapon){  m_iWeaponType = (int)EEquipmentType.eSWORD; }
			else if(7000<=weapon){  m_iWeaponType = (int)EEquipmentType.eSPEAR; }		//ランス
			else if(6000<=weapon){  m_iWeaponType = (int)EEquipmentType.eARROW_GUN; }
			else if(5000<=weapon){  m_iWeaponType = (int)EEquipmentType.eGLOVE; }
			else if(4000<=weapon){  m_iWeaponType = (int)EEquipmentType.eNONE; }
			else if(3000<=weapon){  m_iWeaponType = (int)EEquipmentType.eAXE_2H; }
			else if(2000<=weapon){  m_iWeaponType = (int)EEquipmentType.eNONE; }
			else if(1000<=weapon){  m_iWeaponType = (int)EEquipmentType.eNONE; }
			else {                  m_iWeaponType = (int)EEquipmentType.eNONE; }
			break;
		case EEquipCategory.eSHIELD:
			m_iShield = id;
			break;
		case EEquipCategory.eHEAD:
			m_iHelm = id;
			break;
		case EEquipCategory.eBODY:
			m_iBody = id;
			break;
		}
		
		m_sInputID.value = id.ToString();
		
		Change();
	}

}
