using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 追加素材の選択 (PopupUseEvolItem): the extra items a recipe allows that are not in the material
/// list yet, each with the count held; choosing one closes the window and adds it.
/// </summary>
public class EquipEvolAddMaterialWindow : MonoBehaviour
{
	public UIGrid			m_sGrid;
	public ItemUsePopupInfo	m_goPrefab;				// 行の雛形
	public GameObject		m_goEmpty;				// 追加できるものがない時の表示
	public UITweenReset		m_sAnim;

	private List<ItemUsePopupInfo>	m_vList = new List<ItemUsePopupInfo>();
	private System.Action<int[]>	m_dAdd;

	/// <summary>
	/// items: what the recipe allows (null for none); current: the material list's entries.
	/// </summary>
	public void Open( CatalogNo[] items, List<EquipEvolMaterialListItem> current, System.Action<int[]> add )
	{
		m_dAdd = add;
		List<int> addable = new List<int>();
		if( items != null )
		{
			foreach( CatalogNo item in items )
			{
				if( MasterData.Item.Find( item.cn ) != null && !IsAdded( item.cn, current ) )
				{
					addable.Add( item.cn );
				}
			}
		}
		ItemUsePopupInfo.MakeList( m_goPrefab, m_sGrid, m_vList, addable, m_goEmpty );

		gameObject.SetActive( true );
		m_sAnim.ResetTweenForward();
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_OPEN );
	}

	private static bool IsAdded( int cn, List<EquipEvolMaterialListItem> current )
	{
		if( current == null )
		{
			return false;
		}
		foreach( EquipEvolMaterialListItem entry in current )
		{
			if( entry.gameObject.activeSelf && entry.Item != null && entry.Item.cn == cn )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A row was chosen (sent up by ItemUsePopupInfo).
	/// </summary>
	public void OnSelect( int cn )
	{
		OnClose();
		if( m_dAdd != null )
		{
			m_dAdd( new int[] { cn } );
		}
	}

	public void OnClose()
	{
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_CLOSE );
		gameObject.SetActive( false );
	}
}
