/*
 * Builds the trade shop list once, the first time Open is called. It places the banner, removes
 * old rows, and keeps master shop entries of type eTRADE_MONEY or eCATALIST whose event shop has
 * not ended. Each kept entry gets a modifier row if it has modifiers and an equipment row
 * otherwise. The table is then sorted by the priority-based names the rows set, and laid out
 * again. OnEnable redoes the layout, and Reset refreshes every row's prices.
 */
using UnityEngine;
using System.Collections.Generic;

public class TradeEquipShopManager : MonoBehaviour
{
	public UIScrollView		m_sScroll;
	public UITexture		m_sBunner;
	public UITable			m_sTable;
	public GameObject		m_goListItemPrefab;
	public GameObject		m_goListModifierItemPrefab;
	public List<TradeEquipShopListItem> m_vListItemList = new List<TradeEquipShopListItem>();
	public List<TradeModifierShopListItem> m_vListModifierItemList = new List<TradeModifierShopListItem>();

	private bool m_bInit;
	private Dictionary<int, string> m_vsEventShopList;	//ショップCNとイベント名
	private List<int> m_viDisableEventShopID;

	/// <summary>
	/// 初めて開かれた時にのみリストを作成
	/// </summary>
	public void Open()
	{
		if (false == m_bInit) {
			CreateList();
		}
	}

	// リストの作成
	private void CreateList()
	{
		// Both event lookups use server time. The dictionary maps a shop catalog number to its
		// event title.
		m_vsEventShopList = GameStateManager.EventData.GetEnableEventShopStatus(GameStateManager.GetServerNow());
		m_viDisableEventShopID = GameStateManager.EventData.GetDisableEventShop(GameStateManager.GetServerNow());

		bool bActive = false;
		Master.ShopBanner banner = MasterData.Shop.GetBanner((int)EShopKind.eTRADE_MONEY);
		if (null != banner) {
			bActive = true;
			AttachAssetBundleTexture.Set(m_sBunner, banner.asset_path);
			// The banner's parent is moved into the table so the banner is laid out together with
			// the rows.
			m_sBunner.transform.parent.transform.parent = m_sTable.transform;
		}
		m_sBunner.transform.parent.gameObject.SetActive(bActive);

		// Returning here leaves m_bInit false, so the next Open tries to build the list again.
		if (null == m_goListItemPrefab) {
			return;
		}
		for (int i = 0; i < m_vListItemList.Count; i++) {
			// Rows are detached before Destroy because Unity destroys objects only at the end of
			// the frame, and Reposition would otherwise still count them.
			m_vListItemList[i].transform.parent = null;
			Destroy(m_vListItemList[i].gameObject);
		}
		m_vListItemList.Clear();
		for (int i = 0; i < m_vListModifierItemList.Count; i++) {
			m_vListModifierItemList[i].transform.parent = null;
			Destroy(m_vListModifierItemList[i].gameObject);
		}
		m_vListModifierItemList.Clear();

		for (int i = 0; i < MasterData.Shop.list.Length; i++) {
			Master.ShopInfo info = MasterData.Shop.list[i];

			if (info.type != (int)EShopKind.eTRADE_MONEY && info.type != (int)EShopKind.eCATALIST) {
				continue;
			}

			//終了しているイベントだったら飛ばす
			if (m_viDisableEventShopID.Contains(info.cn)) { continue; }

			string eventName = string.Empty;
			// If the shop has no event, eventName is set to null.
			m_vsEventShopList.TryGetValue(info.cn, out eventName);
			
			if (null != info.modifier && 0 < info.modifier.Length)
			{
				GameObject obj = Util.InstantiateInChildren(m_goListModifierItemPrefab, m_sTable.transform);
				TradeModifierShopListItem script = obj.GetComponent<TradeModifierShopListItem>();
				script.Init(info, eventName);
				m_vListModifierItemList.Add(script);
			}
			else
			{
				GameObject obj = Instantiate(m_goListItemPrefab) as GameObject;
				// Equipment rows are parented by hand and reset to unit scale and zero position,
				// so the table controls their placement.
				obj.transform.parent = m_sTable.transform;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;
				obj.SetActive(true);
				TradeEquipShopListItem script = obj.GetComponent<TradeEquipShopListItem>();
				script.Init(info, eventName);
				m_vListItemList.Add(script);
			}
		}

		m_sTable.enabled = true;
		// Alphabetic sorting uses the zero-padded priority names set by each row's Init.
		m_sTable.sorting = UITable.Sorting.Alphabetic;
		m_sTable.Reposition();
		m_sScroll.ResetPosition();

		m_bInit = true;
	}

	void OnEnable()
	{
		// Redoes the layout only after the list has been built.
		if (m_bInit) {
			m_sTable.enabled = true;
			m_sTable.Reposition();
		}
	}

	public void Reset()
	{
		for (int i = 0; i < m_vListItemList.Count; i++) {
			m_vListItemList[i].Reset();
		}
		for (int i = 0; i < m_vListModifierItemList.Count; i++) {
			m_vListModifierItemList[i].Reset();
		}
	}
}
