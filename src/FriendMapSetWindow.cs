/*
 * Runs the window that binds one dungeon-key map to the player's assist status. Start lists every
 * key held, and SetMap shows the map now bound in GameStateManager.Assist.status. Choosing an item
 * sends its cn to the server, and on success OnSet redraws the bound map.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// フレンド画面でマップをセットするウィンドウのクラス
/// </summary>
public class FriendMapSetWindow : MonoBehaviour {

	public GameObject m_goPrefab;
	public GameObject m_goOffPrefab;
	public UIGrid m_sGrid;
	public UITexture m_sMapIcon;
	public UILabel m_sMapName;
	public UILabel m_sMapNone;
	public UILabel m_sNoneText;
	public UILabel m_sNoticeText;

	void OnEnable()
	{
		Sound_Manager.SE.PlaySE(ESEMenuKind.eMENU_OPEN);
	}
	
	void Start ()
	{
		List<InventoryItemInfo> vHideList = GameStateManager.Inventory.GetItemList ( EItemType.eDUNGEON_KEY );
		for (int i = 0; i < vHideList.Count; i++) {
			GameObject listObj = Util.InstantiateInChildren (m_goPrefab, m_sGrid.transform);
			listObj.SetActive (true);
			FriendMapSetListItem scr = listObj.GetComponent< FriendMapSetListItem >();
			scr.Init( vHideList[ i ] );
		}
		m_sNoneText.gameObject.SetActive (0 >= vHideList.Count );
		// The notice shows exactly when the none text is hidden, that is, when at least one key is
		// held.
		m_sNoticeText.gameObject.SetActive (!m_sNoneText.gameObject.activeSelf );

		// A missing assist status counts as item 0, meaning no map is bound; the off item is
		// offered only while a map is bound.
		int itemId = (GameStateManager.Assist.status != null ) ? GameStateManager.Assist.status.bind.item : 0;
		m_goOffPrefab.SetActive ( 0 < itemId );

		m_sGrid.Reposition ();

		// マップの更新
		SetMap ();
	}
	public void InitMap()
	{
		m_sMapName.gameObject.SetActive (false);
		m_sMapNone.gameObject.SetActive (true);
		m_sMapIcon.gameObject.SetActive (false);
	}
	/// <summary>
	/// マップの情報を更新する
	/// </summary>
	public void SetMap()
	{
		// An item of 0 or less, or no status yet, shows the none state, the same as InitMap.
		int itemId = (GameStateManager.Assist.status != null ) ? GameStateManager.Assist.status.bind.item : 0;
		if (0 < itemId) {
			Master.ItemInfo item = MasterData.Item.Find ( itemId );
			// テキスト
			m_sMapNone.gameObject.SetActive (false);
			string text = item.name;
			text = text.Replace ("の地図", "\r\nの地図");
			text = text.Replace ("の隠し地図", "\r\nの隠し地図");
			m_sMapName.text = text;
			m_sMapName.gameObject.SetActive (true);
			// アイコン
			m_sMapIcon.gameObject.SetActive (true);
			AttachAssetBundleTexture.Set (m_sMapIcon, GameStateManager.GetItemIconTexturePath (item));
		}else{
			m_sMapName.gameObject.SetActive (false);
			m_sMapNone.gameObject.SetActive (true);
			m_sMapIcon.gameObject.SetActive (false);
		}
	}
	/// <summary>
	/// 決定コールバック
	/// </summary>
	public void OnDecide(FriendMapSetListItem item)
	{
		int slotId = 0;
		if (item.Inventory != null) {
			// A card that was never given an inventory entry sends 0.
			slotId = item.Inventory.cn;
		}
		NetworkManager.SetReward ( slotId, new APIResult( OnSet ));
	}
	/// <summary>
	/// マップ更新
	/// </summary>
	public void OnSet( EAction act )
	{
		// A failed request leaves the panel and the off item unchanged.
		if (act == EAction.ePROGRESS) {
			// マップの更新
			SetMap ();

			int itemId = (GameStateManager.Assist.status != null ) ? GameStateManager.Assist.status.bind.item : 0;
			m_goOffPrefab.SetActive ( 0 < itemId );
			m_sGrid.Reposition ();
			var tween = gameObject.GetComponent<UITweenReset> ();
			tween.ResetTweenReverse ();
		}
	}

}
