using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One item row of the item popups: icon, name, detail and the count held. A tap goes to the
/// owning ItemUsePopup, or (with no owner) as OnSelect(cn) to the popup above the row.
/// </summary>
public class ItemUsePopupInfo : MonoBehaviour
{
	public UITexture	m_texIcon;				// アイコン
	public UILabel		m_sName;				// 名前
	public UILabel		m_sDetail;				// 説明
	public UILabel		m_sNum;					// 所持数
	public UIButton		m_sButton;				// 選択ボタン

	private int				m_iCn;
	private ItemUsePopup	m_sOwner;

	public void Set( int cn, ItemUsePopup owner = null )
	{
		m_iCn = cn;
		m_sOwner = owner;
		Master.ItemInfo item = MasterData.Item.Find( cn );
		if( item != null )
		{
			AttachAssetBundleTexture.Set( m_texIcon, GameStateManager.GetItemIconTexturePath( item ) );
			m_sName.text = item.name;
			m_sDetail.text = item.detail;
		}
		m_sButton.onClick.Clear();
		m_sButton.onClick.Add( new EventDelegate( OnTap ) );
		Reload();
	}

	/// <summary>
	/// Re-reads the count held (after a purchase or a use).
	/// </summary>
	public void Reload()
	{
		m_sNum.text = "×" + GameStateManager.GetInventoryItemNum( m_iCn ).ToString();
	}

	private void OnTap()
	{
		if( m_sOwner != null )
		{
			m_sOwner.OnTapItem( m_iCn );
		}
		else
		{
			gameObject.SendMessageUpwards( "OnSelect", m_iCn, SendMessageOptions.DontRequireReceiver );
		}
	}

	/// <summary>
	/// The items held, each once, in display order (priority, then catalogue number).
	/// </summary>
	public static List<int> Held( IEnumerable<InventoryItemInfo> inventory )
	{
		List<Master.ItemInfo> items = new List<Master.ItemInfo>();
		foreach( InventoryItemInfo have in inventory )
		{
			Master.ItemInfo item = MasterData.Item.Find( have.cn );
			if( item != null && 0 < have.count && !items.Contains( item ) )
			{
				items.Add( item );
			}
		}
		items.Sort( ( a, b ) => ( a.display_priority != b.display_priority ) ? a.display_priority - b.display_priority : a.cn - b.cn );
		return items.ConvertAll( item => item.cn );
	}

	/// <summary>
	/// Replaces a list's rows with one row an item, cloned from the prefab into the grid; the
	/// prefab stays hidden, and the empty mark shows when there is no row.
	/// </summary>
	public static void MakeList( ItemUsePopupInfo prefab, UIGrid grid, List<ItemUsePopupInfo> rows, IEnumerable<int> items, GameObject empty )
	{
		foreach( ItemUsePopupInfo row in rows )
		{
			// Hidden at once, since Destroy waits for the end of the frame.
			row.gameObject.SetActive( false );
			Destroy( row.gameObject );
		}
		rows.Clear();

		foreach( int cn in items )
		{
			ItemUsePopupInfo row = Object.Instantiate( prefab ) as ItemUsePopupInfo;
			grid.AddChild( row.transform );
			row.transform.localScale = Vector3.one;
			row.gameObject.SetActive( true );
			row.name = rows.Count.ToString( "D3" );
			row.Set( cn );
			rows.Add( row );
		}
		prefab.gameObject.SetActive( false );
		empty.SetActive( rows.Count <= 0 );
		grid.Reposition();
	}
}
