/*
 * Shows the equipment encyclopedia: how many equipment families the player owns against all
 * families, and a grid with one card per family for the selected category. Init opens the panel on
 * every call but counts and builds the grid only once; Change switches the category and rebuilds.
 * CreateList reuses pooled grid items by index and instantiates more only when the pool runs
 * short, filling owned families first and unowned ones after.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 装備図鑑
/// </summary>
public class EquipDictionary : MonoBehaviour
{
	/// <summary>
	/// Families whose family_cn is at or above this value are left out of the total count and of
	/// the unowned entries.
	/// </summary>
	const int siENABLE_CARD_LIMIT = 95000;

	/// <summary>
	/// アニメーションコントローラ
	/// </summary>
	public AnimationController m_sAnim = null;

	public UITweenReset m_sPanelAnim = null;

	/// <summary>
	/// リストの中に格納する装備品アイテムのプレハブ
	/// </summary>
	public GameObject m_goListItemPrefab = null;

	/// <summary>
	/// リスト
	/// </summary>
	public UIGrid m_sGrid = null;

	public UIScrollView m_sScrollView = null;

	/// <summary>
	/// 取得した装備品と持っていない装備品の数
	/// </summary>
	public UILabel m_sNum = null;

	public UILabel m_sNumInKind = null;

	/// <summary>
	/// 装備品の種類(切り替え用)星5武器,星5防具,...
	/// </summary>
	public EEquipCategory m_eKind = EEquipCategory.eWEAPON;

	/// <summary>
	/// Set after the first Init, so later opens keep the existing counts and grid.
	/// </summary>
	bool m_bInit = false;

	List<EquipDictionaryItem> m_vItemList = new List<EquipDictionaryItem>();

	/// <summary>
	/// 閉じる
	/// </summary>
	public void OnClose()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		gameObject.SetActive(true);
		m_sAnim.PlayInAnimation();
		m_sPanelAnim.ResetTweenForward();

		// Example of the total: master entries with families 10, 10 and 11 count as 2, and an
		// experience item or family 95001 adds nothing.
		if (false == m_bInit)
		{
			List<int> aTypeList = new List<int>();
			int iAllEquipNum = 0;
			for (int i = 0; i < MasterData.Equip.list.Length; ++i)
			{
				Master.EquipInfo rInfo = MasterData.Equip.list[i];
				if (GameUtil.IsExpEquipType((EEquipType)rInfo.type)) continue;		// 経験値用装備は除く

				if (siENABLE_CARD_LIMIT <= rInfo.family_cn) continue;

				if (false == aTypeList.Contains(rInfo.family_cn))
				{
					aTypeList.Add(rInfo.family_cn);
				}
			}
			iAllEquipNum = aTypeList.Count;

			int iHaveKind = 0;
			aTypeList.Clear();
			// Owned families are counted from the stamps with the same duplicate check, but
			// without the family limit.
			for (int i = 0; i < GameStateManager.Inventory.equip_stamp.Length; ++i)
			{
				InventoryEquipStampInfo rInfo = GameStateManager.Inventory.equip_stamp[i];
				Master.EquipInfo rM = MasterData.Equip.Find(rInfo.cn);
				if (GameUtil.IsExpEquipType((EEquipType)rM.type)) continue;		// 経験値用装備は除く
				if (false == aTypeList.Contains(rM.family_cn))
				{
					aTypeList.Add(rM.family_cn);
					++iHaveKind;
				}
			}
			m_sNum.text = iHaveKind + "/" + iAllEquipNum;

			CreateList();
			m_bInit = true;
		}
	}

	/// <summary>
	/// カテゴリを切り替える
	/// </summary>
	public void Change(EquipDictionaryKind kind)
	{
		m_eKind = kind.m_eCategory;
		CreateList();

		Sound_Manager.SE.PlaySE(ESEMenuKind.eSELECT, false);
	}

	private void CreateList()
	{
		// Every pooled item is hidden first; only those reused below are shown again.
		foreach (EquipDictionaryItem rItem in m_vItemList)
		{
			rItem.gameObject.SetActive(false);
		}

		int iAddedItem = 0;
		int iShow = 0;
		int iDistribute = 0;
		List<int> aCnList = new List<int>();
		List<EquipDictionaryItem> aLackList = new List<EquipDictionaryItem>();
		for (int i = 0; i < GameStateManager.Inventory.equip_stamp.Length; ++i)
		{
			InventoryEquipStampInfo rInfo = GameStateManager.Inventory.equip_stamp[i];
			Master.EquipInfo rM = MasterData.Equip.Find(rInfo.cn);
			if (GameUtil.IsExpEquipType((EEquipType)rM.type)) continue;		// 経験値用装備は除く
			EEquipCategory eCategory = (EEquipCategory)MasterData.Equip.FindType(rM.type).category;
			if (m_eKind != eCategory) continue;

			// Only the first stamp of each family gets an item, and aCnList also makes the master
			// pass below skip families already shown.
			if (aCnList.Contains(rM.family_cn)) continue;
			aCnList.Add(rM.family_cn);
			++iShow;

			GameObject goObj = null;
			EquipDictionaryItem sItem = null;
			// Pool items are reused in order; new ones go to aLackList and join the pool only
			// after both passes, so one call never reuses an item it just created.
			if (iAddedItem < m_vItemList.Count)
			{
				goObj = m_vItemList[iAddedItem].gameObject;
				sItem = goObj.GetComponent<EquipDictionaryItem>();
				++iAddedItem;
			}
			else
			{
				goObj = Util.InstantiateInChildren( m_goListItemPrefab, m_sGrid.transform );
				sItem = goObj.GetComponent<EquipDictionaryItem>();
				aLackList.Add(sItem);
			}

			EEquipmentType eType = GameUtil.EquipTypeToEquipmentType((EEquipType)rM.type);
			goObj.SetActive(true);
			// Both parts are zero-padded, so names sort by equipment type and then by number; type
			// 2 with family 1234 gives 002000001234.
			goObj.name = ((int)eType).ToString("D3") + rM.family_cn.ToString("D9");

			Master.EquipInfo tmp = MasterData.Equip.Find(rM.family_cn);
			// The card shows the family's own master entry. Init returns true only when stamp info
			// is given, so iDistribute counts owned families.
			iDistribute += sItem.Init(tmp , rInfo) ? 1 : 0;
		}

		for (int j = 0; j < MasterData.Equip.list.Length; ++j)
		{
			Master.EquipInfo rM = MasterData.Equip.list[j];
			if (GameUtil.IsExpEquipType((EEquipType)rM.type)) continue;		// 経験値用装備は除く
			EEquipCategory eCategory = (EEquipCategory)MasterData.Equip.FindType(rM.type).category;
			if (m_eKind != eCategory) continue;

			if (siENABLE_CARD_LIMIT <= rM.family_cn) continue;

			if (aCnList.Contains(rM.family_cn)) continue;
			aCnList.Add(rM.family_cn);
			++iShow;

			GameObject goObj = null;
			EquipDictionaryItem sItem = null;
			if (iAddedItem < m_vItemList.Count)
			{
				goObj = m_vItemList[iAddedItem].gameObject;
				sItem = goObj.GetComponent<EquipDictionaryItem>();
				++iAddedItem;
			}
			else
			{
				goObj = Util.InstantiateInChildren( m_goListItemPrefab, m_sGrid.transform );
				sItem = goObj.GetComponent<EquipDictionaryItem>();
				aLackList.Add(sItem);
			}

			EEquipmentType eType = GameUtil.EquipTypeToEquipmentType((EEquipType)rM.type);
			goObj.SetActive(true);
			goObj.name = ((int)eType).ToString("D3") + MasterData.Equip.list[j].cn.ToString("D9");

			// Unowned entries pass no stamp, so they never add to iDistribute.
			iDistribute += sItem.Init(MasterData.Equip.list[j], null) ? 1 : 0;
		}

		if (0 < aLackList.Count)
		{
			m_vItemList.AddRange(aLackList);
		}

		m_sGrid.Reposition();
		m_sScrollView.ResetPosition();

		// Shows owned over shown families for the current category.
		m_sNumInKind.text = iDistribute + "/" + iShow;
	}
}
