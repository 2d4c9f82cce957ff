using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sort and filter popup of the equipment lists. Each list keeps its own choice (by save group)
/// in PlayerPrefs: LoadParam reads it, the popup shows it on its toggles and, on decide, saves
/// the new choice and hands it to the list.
/// </summary>
public class EquipSort : MonoBehaviour
{
	public enum ESortType
	{
		eLEVEL_DESC,
		eHP_DESC,
		eATK_DESC,
		eDEF_DESC,
		eRARE_DESC,
		eCOST_DESC,
		eGET_DESC,
		eNUM
	}

	/// <summary>
	/// The list a choice is saved for.
	/// </summary>
	public enum ESaveGroup
	{
		eEQUIP_LIST,
		eEQUIP_MENU,
		eMIX_BASE,
		eMIX_MATERIAL,
		eEVOL_BASE,
		eCREATOR_BASE,
	}

	/// <summary>
	/// A sort order and the filters that are on: attack types, gear categories, elements.
	/// </summary>
	public class EquipSortFilter
	{
		public ESortType m_sortType = ESortType.eLEVEL_DESC;
		public Dictionary<EAttackType, bool> m_attacks = new Dictionary<EAttackType, bool>();
		public Dictionary<EEquipCategory, bool> m_equips = new Dictionary<EEquipCategory, bool>();
		public Dictionary<EElement, bool> m_elements = new Dictionary<EElement, bool>();
	}

	private static readonly EAttackType[] scAttacks = { EAttackType.eSLASH, EAttackType.eSTRIKE, EAttackType.eTHRUST, EAttackType.eSHOOTING, EAttackType.eMAGIC };
	private static readonly EEquipCategory[] scEquips = { EEquipCategory.eSHIELD, EEquipCategory.eHEAD, EEquipCategory.eBODY, EEquipCategory.eACCESSORY };
	private static readonly EElement[] scElements = { EElement.eNONE, EElement.eFIRE, EElement.eWATER, EElement.eEARTH, EElement.eLIGHT, EElement.eDARK };

	public UIToggle[]	m_asSortToggle;			// ESortType 順
	public UIToggle[]	m_asAttackToggle;		// 斬 打 突 射 魔
	public UIToggle[]	m_asEquipToggle;		// 盾 頭 体 装飾
	public UIToggle[]	m_asElementToggle;		// 無 火 水 地 光 闇
	public UITweenReset	m_sAnim;

	private System.Action<EquipSortFilter>	m_dDecide;
	private ESaveGroup						m_eGroup;
	private EquipSortFilter					m_sFilter;

	private static string GetKey( ESaveGroup group )
	{
		return "EQUIP_SORT_" + ( (int)group ).ToString();
	}

	private static int ToBits<T>( Dictionary<T, bool> dic, T[] keys )
	{
		int bits = 0;
		for( int i = 0; i < keys.Length; i++ )
		{
			if( dic.ContainsKey( keys[i] ) && dic[keys[i]] )
			{
				bits |= 1 << i;
			}
		}
		return bits;
	}

	private static void FromBits<T>( Dictionary<T, bool> dic, T[] keys, int bits )
	{
		for( int i = 0; i < keys.Length; i++ )
		{
			dic[keys[i]] = ( bits & ( 1 << i ) ) != 0;
		}
	}

	/// <summary>
	/// The saved choice of the group; level order with no filter when none is saved.
	/// </summary>
	public static EquipSortFilter LoadParam( ESaveGroup group )
	{
		string[] values = PlayerPrefs.GetString( GetKey( group ), string.Empty ).Split( ',' );
		int[] nums = new int[4];
		for( int i = 0; i < nums.Length && i < values.Length; i++ )
		{
			int.TryParse( values[i], out nums[i] );
		}
		EquipSortFilter filter = new EquipSortFilter();
		if( 0 <= nums[0] && nums[0] < (int)ESortType.eNUM )
		{
			filter.m_sortType = (ESortType)nums[0];
		}
		FromBits( filter.m_attacks, scAttacks, nums[1] );
		FromBits( filter.m_equips, scEquips, nums[2] );
		FromBits( filter.m_elements, scElements, nums[3] );
		return filter;
	}

	public static void SaveParam( ESaveGroup group, EquipSortFilter filter )
	{
		PlayerPrefs.SetString( GetKey( group ), string.Format( "{0},{1},{2},{3}", (int)filter.m_sortType,
			ToBits( filter.m_attacks, scAttacks ), ToBits( filter.m_equips, scEquips ), ToBits( filter.m_elements, scElements ) ) );
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Opens the popup on the group's saved choice; decide hands the new choice to decide.
	/// </summary>
	public static EquipSort CreatePopup( System.Action<EquipSortFilter> decide, ESaveGroup group )
	{
		GameObject obj = Object.Instantiate( Resources.Load( "UI/Common/PopupSort" ) ) as GameObject;
		EquipSort popup = obj.GetComponent<EquipSort>();
		popup.Init( decide, group );
		return popup;
	}

	public void Init( System.Action<EquipSortFilter> decide, ESaveGroup group )
	{
		m_dDecide = decide;
		m_eGroup = group;
		m_sFilter = LoadParam( group );

		for( int i = 0; i < m_asSortToggle.Length; i++ )
		{
			m_asSortToggle[i].value = ( i == (int)m_sFilter.m_sortType );
		}
		SetToggles( m_asAttackToggle, m_sFilter.m_attacks, scAttacks );
		SetToggles( m_asEquipToggle, m_sFilter.m_equips, scEquips );
		SetToggles( m_asElementToggle, m_sFilter.m_elements, scElements );

		gameObject.SetActive( true );
		m_sAnim.ResetTweenForward();
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_OPEN );
	}

	private static void SetToggles<T>( UIToggle[] toggles, Dictionary<T, bool> dic, T[] keys )
	{
		for( int i = 0; i < toggles.Length && i < keys.Length; i++ )
		{
			toggles[i].value = dic[keys[i]];
		}
	}

	private static void GetToggles<T>( UIToggle[] toggles, Dictionary<T, bool> dic, T[] keys )
	{
		for( int i = 0; i < toggles.Length && i < keys.Length; i++ )
		{
			dic[keys[i]] = toggles[i].value;
		}
	}

	/// <summary>
	/// 決定: the toggles' choice is saved for the group and handed to the list.
	/// </summary>
	public void OnDecide()
	{
		for( int i = 0; i < m_asSortToggle.Length && i < (int)ESortType.eNUM; i++ )
		{
			if( m_asSortToggle[i].value )
			{
				m_sFilter.m_sortType = (ESortType)i;
			}
		}
		GetToggles( m_asAttackToggle, m_sFilter.m_attacks, scAttacks );
		GetToggles( m_asEquipToggle, m_sFilter.m_equips, scEquips );
		GetToggles( m_asElementToggle, m_sFilter.m_elements, scElements );
		SaveParam( m_eGroup, m_sFilter );

		if( m_dDecide != null )
		{
			m_dDecide( m_sFilter );
		}
		OnClose();
	}

	public void OnClose()
	{
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_CLOSE );
		Destroy( gameObject );
	}
}
