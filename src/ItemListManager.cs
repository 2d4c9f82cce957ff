using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アイテム一覧 of the menu: every item the player holds, in display order, with its count; a tap
/// shows the item's description.
/// </summary>
public class ItemListManager : MonoBehaviour
{
	public AnimationController	m_sAnim;
	public UIGrid				m_sGrid;
	public UIScrollView			m_sScroll;
	public ItemUsePopupInfo		m_goPrefab;				// 行の雛形
	public GameObject			m_goEmpty;				// 何も持っていない時の表示

	private List<ItemUsePopupInfo>	m_vList = new List<ItemUsePopupInfo>();

	public void Init()
	{
		gameObject.SetActive( true );
		foreach( ItemUsePopupInfo row in m_vList )
		{
			row.gameObject.SetActive( false );
			Destroy( row.gameObject );
		}
		m_vList.Clear();

		List<Master.ItemInfo> items = new List<Master.ItemInfo>();
		foreach( InventoryItemInfo have in GameStateManager.Inventory.item )
		{
			Master.ItemInfo item = MasterData.Item.Find( have.cn );
			if( item != null && 0 < have.count && !items.Contains( item ) )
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
		m_sScroll.ResetPosition();

		m_sAnim.PlayInAnimation();
		Sound_Manager.SE.PlaySE( ESEMenuKind.eBOOK_NEXT_1 );
	}

	/// <summary>
	/// A row was tapped (sent up by ItemUsePopupInfo).
	/// </summary>
	public void OnSelect( int cn )
	{
		Master.ItemInfo item = MasterData.Item.Find( cn );
		if( item != null )
		{
			PopupManager.Create( string.Format( "{0}\r\n\r\n{1}", item.name, item.detail ), null, ESEMenuKind.eWINDOW_OPEN );
		}
	}

	public void OnClose()
	{
		gameObject.SetActive( false );
	}
}
