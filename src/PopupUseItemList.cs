using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アイテム使用 on the field map: the items of one kind that the player holds; choosing one asks
/// for confirmation, uses one at the server and refreshes the list.
/// </summary>
public class PopupUseItemList : MonoBehaviour
{
	public EItemType		m_itemType = EItemType.eCONSUMABLE;
	public UIGrid			m_sGrid;
	public ItemUsePopupInfo	m_goPrefab;				// 行の雛形
	public GameObject		m_goEmpty;				// 使えるアイテムがない時の表示
	public UITweenReset		m_sAnim;

	private List<ItemUsePopupInfo>	m_vList = new List<ItemUsePopupInfo>();

	void Start()
	{
		Disp();
	}

	public void Disp()
	{
		gameObject.SetActive( true );
		MakeList();
		m_sAnim.ResetTweenForward();
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_OPEN );
	}

	private void MakeList()
	{
		ItemUsePopupInfo.MakeList( m_goPrefab, m_sGrid, m_vList, ItemUsePopupInfo.Held( GameStateManager.Inventory.GetItemList( m_itemType ) ), m_goEmpty );
	}

	/// <summary>
	/// A row was chosen: one of the item is used after the player confirms.
	/// </summary>
	public void OnSelect( int cn )
	{
		PopupManager.CreateUseConfirm( cn, ( EAction act ) =>
		{
			if( act != EAction.ePROGRESS )
			{
				return;
			}
			NetworkManager.InventoryUseItem( cn, 1, ( EAction result ) =>
			{
				if( result == EAction.ePROGRESS )
				{
					MakeList();
				}
			} );
		} );
	}

	public void OnClose()
	{
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_CLOSE );
		gameObject.SetActive( false );
	}
}
