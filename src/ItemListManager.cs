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
		ItemUsePopupInfo.MakeList( m_goPrefab, m_sGrid, m_vList, ItemUsePopupInfo.Held( GameStateManager.Inventory.item ), m_goEmpty );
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
