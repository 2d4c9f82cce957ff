/*
 * Shows one dungeon-key inventory entry as a map name and icon, and keeps the entry so that
 * FriendMapSetWindow.OnDecide can send its cn.
 */
using UnityEngine;

/// <summary>
/// フレンド画面でマップをセットするウィンドウのリストアイテムクラス
/// </summary>
public class FriendMapSetListItem : MonoBehaviour
{
	/// <summary> マップのアイコン </summary>
	public UITexture m_sIcon;
	/// <summary> マップの名前 </summary>
	public UILabel m_sName;

	private int m_iItemID;
	private InventoryItemInfo m_sInventory = null;
	public InventoryItemInfo Inventory{
		get { return m_sInventory; }
	}

	public void Init( InventoryItemInfo info )
	{
		m_sInventory = info;
		Master.ItemInfo item = MasterData.Item.Find( info.cn );
		// An unknown cn leaves the prefab's name and icon as they were.
		if (item != null) {
			string text = item.name;
			text = text.Replace ("の地図", "\r\nの地図");
			text = text.Replace ("の隠し地図", "\r\nの隠し地図");
			m_sName.text = text;
			AttachAssetBundleTexture.Set( m_sIcon , GameStateManager.GetItemIconTexturePath ( item ) );
		}
	}
}
