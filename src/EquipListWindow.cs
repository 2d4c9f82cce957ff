/*
 * Builds the equipment list page. A list of equipment or records is stored and the sort filter
 * saved for m_sortSaveGroup is loaded. SortPage then marks and orders the records through the base
 * class's GetSortList, and CreatePage lays them out as icons. SetIconParam is the per-icon
 * callback: it decides whether each icon is drawn disabled and whether its evolution materials are
 * in hand, and it gives the window's change delegate to the icon.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EquipListWindow : EquipListWindowBase<EquipListIcon> 
{
	#region 一覧作成関数

	//============================================================================================================
	//	一覧を作成する
	//============================================================================================================
	public virtual void CreateEquipList(List<UserEquipItem> list)
	{
		// Each equipment gets a new record with no icon, filter mark, selection number or
		// highlight, so earlier selection state is not carried over.
		CreateEquipList(list.Select(x => new IconInfo(x)).ToList());
	}

	//============================================================================================================
	//	一覧の一覧を作成する
	//============================================================================================================
	public virtual void CreatePage(List<IconInfo> filterList)
	{
		CreatePage<EquipListIcon, IconInfo>(filterList, SetIconParam);
		// Uses the inventory's total count and limit, not the length of the list being shown.
		SetHaveText(GameStateManager.Inventory.equip.Length, GameStateManager.Inventory.equip_limit);
	}

	//============================================================================================================
	//	ソートしてページ作成
	//============================================================================================================
	public override void SortPage(EquipSort.EquipSortFilter sort)
	{
		// The display status follows the sort type, so each icon shows the stat being sorted by.
		// It must be set before CreatePage, because SetIconParam reads it.
		m_sortFilter = sort;

		// 無視してよい要素
		m_eDispStatus = SortTypeToDispStatus(m_sortFilter.m_sortType);

		CreatePage(GetSortList(m_list, m_sortFilter));
	}
	#endregion

	#region フィルタ作成関数
	//============================================================================================================
	//	リストを変更したときに呼ぶ
	//============================================================================================================
	public virtual void CreateEquipList(List<IconInfo> list)
	{
		m_list = list;
		// The saved filter replaces whatever m_sortFilter held, so each new list opens with the
		// last sort saved for this group.
		m_sortFilter = EquipSort.LoadParam(m_sortSaveGroup);

		SortPage(m_sortFilter);
	}

	//============================================================================================================
	//	どれが派生素材かチェック
	//============================================================================================================
	protected virtual void SetIconParam(EquipListIcon icon, IconInfo item)
	{
		// 無視してよい要素
		bool isDisable = m_FilterAll || 0 < item.m_isFilter;

		// The checks run in order and stop at the first one that disables the icon. For example,
		// an item with custody 1 under m_FilterProtect is disabled, and the equipping, material
		// and evolution checks are skipped, leaving evolOK false.
		if (!isDisable && m_FilterProtect)
		{
			//	デッキ編成では、保護がアクティブ状態では表示しない
			isDisable = 0 < item.m_equip.m_userData.custody;
		}

		// 装備中
		if (!isDisable && m_FilterEquipping)
		{
			isDisable = item.m_equip.m_isEquip;
		}

		if (!isDisable && m_FilterMixItem)
		{
			// 派生材料
			// 派生素材はここで編集不可になる
			isDisable = GameUtil.IsExpEquipType((EEquipType)item.m_equip.m_masterData.type);
		}

		// 進化不可能
		bool evolOK = false;
		// evolOK is computed only when this filter is on and the icon is still enabled. An item
		// with no recipe is disabled here, and IsEvol then returns false for it.
		if (!isDisable && m_FilterEvolNone)
		{
			isDisable = (MasterData.Recipe.Find(item.m_equip.m_userData.cn).Count <= 0);
			evolOK = IsEvol(item.m_equip.m_userData.cn);
		}

		icon.SetParam(item, m_eDispStatus, isDisable, m_dispVend, evolOK);

		// 変更時デリゲートの登録
		icon.SetChangeDelegate(m_changeStatusDelegate);

		item.m_icon = icon;
	}

	//============================================================================================================
	//	進化に必要な素材が揃っているかチェック
	//============================================================================================================
	bool IsEvol(int cn)
	{
		// Only the first recipe for the cn is checked. The result is true only when the inventory
		// holds at least the required count of every listed material; for example, needing 2 and
		// holding 1 gives false.
		var list = MasterData.Recipe.Find(cn);
		if (list == null || list.Count <= 0)
			return false;

		Master.RecipeEquipInfo info = list[0];

		if(info.compose == null)
			return false;

		if(info.compose.material == null)
			return false;

		// 所持素材数が足りているか確認
		foreach (ContainerMaterial m in info.compose.material)
		{
			if (GameStateManager.Inventory.GetMaterialCount(m.material_cn) < m.count)
				return false;
		}

		return true;
	}
	#endregion
}
