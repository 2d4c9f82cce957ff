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
		foreach( ItemUsePopupInfo row in m_vList )
		{
			// Hidden at once, since Destroy waits for the end of the frame.
			row.gameObject.SetActive( false );
			Destroy( row.gameObject );
		}
		m_vList.Clear();

		List<Master.ItemInfo> items = new List<Master.ItemInfo>();
		foreach( InventoryItemInfo have in GameStateManager.Inventory.GetItemList( m_itemType ) )
		{
			Master.ItemInfo item = MasterData.Item.Find( have.cn );
			if( 0 < have.count && !items.Contains( item ) )
			{
				items.Add( item );
			}
		}
		items.Sort( ( a, b ) => ( a.display_priority != b.display_priority ) ? a.display_priority - b.display_priority : a.cn - b.cn );

		foreach( Master.ItemInfo item in items )
		{
			ItemUsePopupInfo row = Object.Instantiate( m_goPrefab ) as ItemUsePopupInfo;
			m_sGrid.AddChild( row.transform );
			row.transform.localScale = Vector3.one;
			row.gameObject.SetActive( true );
			row.name = m_vList.Count.ToString( "D3" );
			row.Set( item.cn );
			m_vList.Add( row );
		}
		m_goPrefab.gameObject.SetActive( false );
		m_goEmpty.SetActive( m_vList.Count <= 0 );
		m_sGrid.Reposition();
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
