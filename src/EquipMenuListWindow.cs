/*
 * Equipment list window for the choice panel. CreateEquipList wraps the items, loads the saved
 * sort settings and builds pages through SortPage. ResetInfo rebuilds the same list with the
 * current sort. m_ignoreEquip holds the id in the slot being edited, which SetIconParam uses to
 * decide greying.
 */
using System.Collections.Generic;
using System.Linq;

public class EquipMenuListWindow : EquipListWindowBase<EquipMenuListItem> {
	// 管理者
	public EquipMenuChoiceEquip m_choice;
	
	public long					m_ignoreEquip;
	
	public virtual void CreateEquipList( List<UserEquipItem> list, long myEquiping ){
		m_ignoreEquip = myEquiping;
		CreateEquipList( list.Select( x => new IconInfo( x, null, 0, 0, false ) ).ToList() );
	}
	public virtual void CreateEquipList( List<IconInfo> list ){
		//データ取得
		m_list = list;
		//ソートタイプ取得
		m_sortFilter = EquipSort.LoadParam( m_sortSaveGroup );
		
		//ソートとフィルター切り替え
		SortPage( m_sortFilter );	
	}
	
	public virtual void CreatePage( List<IconInfo> filterList ){
		CreatePage< EquipMenuListItem, IconInfo >( filterList, SetIconParam );
		
		SetHaveText( GameStateManager.Inventory.equip.Length, GameStateManager.Inventory.equip_limit );
	}
	
	public void ResetInfo( List<UserEquipItem> list, long myEquiping ){
		m_ignoreEquip = myEquiping;
		m_list = list.Select( x => new IconInfo( x, null, 0, 0, false ) ).ToList();
		Reset< EquipMenuListItem, IconInfo >( GetSortList( m_list, m_sortFilter ), SetIconParam );
	}
	
	public override void SortPage( EquipSort.EquipSortFilter sort ){
		m_sortFilter = sort;
		m_eDispStatus = SortTypeToDispStatus( m_sortFilter.m_sortType );
		
		CreatePage( GetSortList( m_list, m_sortFilter ) );
	}
	
	protected virtual void SetIconParam( EquipMenuListItem icon, IconInfo item ){
		// An item is filtered when its own flag is set, or when it is equipped and is not the
		// current slot's item. For example, with m_ignoreEquip at 42, an equipped item 42 stays
		// selectable while an equipped item 17 is filtered.
		bool isFilter = item.m_isFilter > 0 || (item.m_equip.m_isEquip && m_ignoreEquip != item.m_equip.m_userData.id );
		icon.SetParam( item.m_equip, isFilter, m_eDispStatus, m_choice );
		// The info keeps a reference back to the icon that shows it.
		item.m_icon = icon;
	}
}
