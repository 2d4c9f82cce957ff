///**
// * EquipListWindow
// * 
// * 装備一覧
// * 使用するシーン：装備一覧
// */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

//============================================================================
//	装備一覧表示作成クラス
//============================================================================
public class EquipListWindowBase<TIcon> : PageListBase where TIcon : PageIconBase
{
	/// <summary>
	/// One row of the list: the equipment, the icon currently showing it, a filter mark
	/// (GetSortList sets 0 for a match and 1 for a miss), the selection number and whether the
	/// select highlight is on. The same record can be bound to a different icon when pages are
	/// rebuilt.
	/// </summary>
	public class IconInfo
	{
		public UserEquipItem m_equip;
		public TIcon m_icon;
		public int m_isFilter;
		public int m_selectNum;
		public bool m_selectEffect;

		public IconInfo(UserEquipItem equip, TIcon icon = null, int isFilter = 0, int num = 0, bool effect = false)
		{
			m_equip = equip;
			m_icon = icon;
			m_isFilter = isFilter;
			m_selectNum = num;
			m_selectEffect = effect;
		}
    }

    //============================================================================================================
    //	フィルタリングソートを第一に置くための特殊なやつ
    //============================================================================================================
    class FilterComparer : IComparer<IconInfo>
    {
        /// <summary>
        /// Stat comparer used when both records carry the same filter mark.
        /// </summary>
        System.Func<UserEquipItem, UserEquipItem, int> m_nextSort;

        public FilterComparer(System.Func<UserEquipItem, UserEquipItem, int> nextSort)
        {
            m_nextSort = nextSort;
        }

        public int Compare(IconInfo x, IconInfo y)
        {
            // Matching records sort before non-matching ones. With x marked 0 and y marked 1, the
            // result is -1 and x comes first; only records with the same mark are ordered by the
            // stat comparer.
            int diff = x.m_isFilter - y.m_isFilter;
            if (diff != 0) return diff;
            return m_nextSort(x.m_equip, y.m_equip);
        }
    }

    public enum EEquipSortKind
	{
		ePARAM,
		eEQUIP,
		eELEMENT,
		eNUM
	}
	public enum EEquipSortType
	{
		eATK,
		eDEF,
		eLV,
		eNUM
    }

	//============================================================================================================
	//	メンバ
	//============================================================================================================
	protected List<IconInfo> m_list;
	/// <summary>
	/// Stat shown on each icon, derived from the sort type by SortTypeToDispStatus.
	/// </summary>
	protected EquipIcon.EDispStatus m_eDispStatus = EquipIcon.EDispStatus.eNONE;

	protected EquipSort.EquipSortFilter m_sortFilter;

	public EquipSort.ESaveGroup					m_sortSaveGroup;
	// 並び替えの文字表示
	public UIGrid								m_sortNameGrid;
	/// <summary>
	/// SetSortFilterName writes indices 0 to 2, so the array needs at least three entries. Null
	/// entries are skipped.
	/// </summary>
	public UILabel[]							m_sortName;

	/// <summary>
	/// When set, SetIconParam disables every icon, whatever the other flags say.
	/// </summary>
	public bool									m_FilterAll;//カテゴリフィルタ無効
	public bool									m_FilterProtect;//保護アクティブなら表示しないフィルタ
	public bool									m_FilterMixItem;//派生材料NOT除外フィルタ
	public bool									m_FilterEquipping;//装備中除外フィルタ
	public bool									m_FilterEvolNone;//進化素材でないものを除外フィルタ
	/// <summary>
	/// Passed through to each icon's SetParam.
	/// </summary>
	public bool									m_dispVend = false; 

	/// <summary>
	/// Given to every icon in SetIconParam and called with that icon's record after a detail window
	/// closes.
	/// </summary>
	protected System.Action<IconInfo>			m_changeStatusDelegate = null;

	//============================================================================================================
	//	
	//============================================================================================================
	public List<IconInfo> IconList
	{
		get { return m_list; }
	}

	//============================================================================================================
	//	
	//============================================================================================================
	public EquipIcon.EDispStatus SortTypeToDispStatus(EquipSort.ESortType eSort)
	{
        EquipIcon.EDispStatus eRet = EquipIcon.EDispStatus.eNONE;
		// The acquisition sort and the level sort both show level. Any sort type not listed shows
		// nothing extra (eNONE).
		switch (eSort)
		{
            case EquipSort.ESortType.eATK_DESC: eRet = EquipIcon.EDispStatus.eATK; break;
            case EquipSort.ESortType.eDEF_DESC: eRet = EquipIcon.EDispStatus.eDEF; break;
            case EquipSort.ESortType.eHP_DESC:  eRet = EquipIcon.EDispStatus.eHP; break;
            case EquipSort.ESortType.eGET_DESC:
            case EquipSort.ESortType.eLEVEL_DESC:  eRet = EquipIcon.EDispStatus.eLEVEL; break;
            case EquipSort.ESortType.eCOST_DESC:  eRet = EquipIcon.EDispStatus.eCOST; break;
            case EquipSort.ESortType.eRARE_DESC:  eRet = EquipIcon.EDispStatus.eRARITY; break;
		}

		return eRet;
	}

	//============================================================================================================
	//	変更時デリゲートの登録
	//	アイコン設定時に一緒に呼んでいるので、他の呼び出しに書かなくていい
	//============================================================================================================
	public void SetChangeDelegate(System.Action<IconInfo> del = null)
	{
		m_changeStatusDelegate = del;
	}

	//============================================================================================================
	//	ソートしてページ作成
	//============================================================================================================
	public virtual void SortPage(EquipSort.EquipSortFilter sort)
	{ }

	//============================================================================================================
	//	
	//============================================================================================================
	public void OnSortPopup()
	{
		// ソートとフィルタ
		EquipSort.CreatePopup(SortPage, m_sortSaveGroup);
	}
	
	//============================================================================================================
	//	表示に必要なソート順に変更したリストを返す
	//============================================================================================================
	protected List<IconInfo> GetSortList(List<IconInfo> baseList, EquipSort.EquipSortFilter sort)
	{
		var retList = new List<IconInfo>();
		// A missing list or filter gives an empty list, and the sort labels are left as they were.
		if (baseList == null || sort == null)
			return retList;

		bool useFilterAttack = false;
		bool useFilterElement = false;
		int ret = 0;
		{
			// フィルタリングフラグ
			useFilterAttack = useFilterAttack || sort.m_attacks.ContainsValue(true);
			// The weapon-type and category checkboxes form one filter group. The group is active
			// when any box in either dictionary is ticked.
			useFilterAttack = useFilterAttack || sort.m_equips.ContainsValue(true);

			// 属性フィルタリングフラグ
			useFilterElement = useFilterElement || sort.m_elements.ContainsValue(true);
		}

		EAttackType eType = EAttackType.eNONE;
		EEquipCategory eEquip = EEquipCategory.eWEAPON;
		Master.EquipElement[] regi = null;
		foreach (IconInfo item in baseList)
		{
			ret = 0;
			eType = item.m_equip.attribute;
			eEquip = item.m_equip.category;
			// Weapons are matched on their affe element list; every other category is matched on
			// regi.
			regi = (eEquip == EEquipCategory.eWEAPON
				? item.m_equip.m_masterData.affe
				: item.m_equip.m_masterData.regi);

			if (useFilterAttack)
			{
				// The two ifs are nested, so an item is marked as a miss only when neither its
				// category nor its attack type is ticked. For example, with only the head category
				// ticked, a slashing weapon is marked 1 while a helmet stays 0.
				if( !sort.m_equips.ContainsKey(eEquip) || !sort.m_equips[eEquip] )
				if (!sort.m_attacks.ContainsKey(eType) || !sort.m_attacks[eType])
				{
					// 条件不一致
					ret = 1;
				}
			}
			// The element group is tested on its own; failing either group sets the mark to 1.
			if (useFilterElement)
			if (!IsInElement(sort.m_elements, regi))
			{
				// 条件不一致
				ret = 1;
			}

			item.m_isFilter = ret;
			// Every item is kept. A miss is only marked, and FilterComparer moves it behind the
			// matches.
			retList.Add(item);
		}

		switch (sort.m_sortType)
		{
			// Unknown sort types fall back to level order.
			default:
			case EquipSort.ESortType.eLEVEL_DESC:
				retList.Sort(new FilterComparer(CompareLevelDesc));
				break;
			case EquipSort.ESortType.eHP_DESC:
				retList.Sort(new FilterComparer(CompareHpDesc));
				break;
			case EquipSort.ESortType.eGET_DESC:
				retList.Sort(new FilterComparer(CompareIdDesc));
				break;
			case EquipSort.ESortType.eATK_DESC:
				retList.Sort(new FilterComparer(CompareAtkDesc));
				break;
			case EquipSort.ESortType.eDEF_DESC:
				retList.Sort(new FilterComparer(CompareDefDesc));
				break;
			case EquipSort.ESortType.eRARE_DESC:
				retList.Sort(new FilterComparer(CompareRareDesc));
				break;
			case EquipSort.ESortType.eCOST_DESC:
				retList.Sort(new FilterComparer(CompareCostDesc));
				break;
		}

		// Labels are refreshed from the same filter, so they describe the order just applied.
		SetSortFilterName(sort);

		return retList;
	}

	//============================================================================================================
	//	属性をもってるフィルタと一緒に使われていないことを前提にチェック
	//============================================================================================================
	bool IsInElement(Dictionary<EElement, bool> sort, Master.EquipElement[] regi)
	{
		// A null element list never matches, even when the no-element box is ticked.
		if (regi == null)
			return false;
		// Matches on the first element whose cn is ticked. Otherwise a ticked eNONE matches when
		// every entry has cn 0, which includes an empty array.
		foreach (Master.EquipElement p in regi)
		{
			if (sort.ContainsKey((EElement)p.cn) && sort[(EElement)p.cn])
				return true;
		}

		// 武器の無属性は属性項目がなかった
		if (sort.ContainsKey(EElement.eNONE) && sort[EElement.eNONE])
		if(!regi.Any(x => x.cn != 0))
			return true;

		return false;
	}

	//============================================================================================================
	//	フィルタ先頭にも並び替え項目を表示する
	//============================================================================================================
	protected void SetSortFilterName(EquipSort.EquipSortFilter sort)
	{
		// Slot 0 holds the sort name. Slot 1 holds the first ticked weapon type or, failing that,
		// the first ticked category. Slot 2 holds the first ticked element. "First" follows the
		// dictionaries' enumeration order.
		string[] name = new string[3];

		name[0] = GetSortName(sort.m_sortType);

		if(name[1] == null)
		foreach (var p in sort.m_attacks)
		{
			if (!p.Value)
				continue;

			name[1] = GetAttackTypeName(p.Key);
			break;
		}

		if (name[1] == null)
		foreach (var p in sort.m_equips)
		{
			if (!p.Value)
				continue;

			// Reached only when no weapon type was ticked or its name lookup returned null.
			name[1] = GetEquipCategoryName(p.Key);
			break;
		}

		if (name[2] == null)
		foreach (var p in sort.m_elements)
		{
			if (!p.Value)
				continue;

			name[2] = GetElementName(p.Key);
			break;
		}

		for (int i = 0; i < 3; i++)
		{
			if (m_sortName[i] == null)
				continue;
			
			if (name.Length < i || name[i] == null)
			{ 
				// A slot with no name is emptied and hidden; for example, with no element ticked,
				// label 2 is hidden.
				m_sortName[i].text = string.Empty;
				m_sortName[i].gameObject.SetActive(false);
			}
			else
			{ 
				m_sortName[i].text = name[i];
				m_sortName[i].gameObject.SetActive(true);
			}
		}

		if (m_sortNameGrid != null)
		{
			// The grid is repositioned so the visible labels close up over the hidden ones.
			m_sortNameGrid.Reposition();
		}
	}

	//============================================================================================================
	//	
	//============================================================================================================
	public string GetSortName(EquipSort.ESortType type)
	{
		// Returns null for types not listed, which hides label 0.
		switch (type) 
		{
		case EquipSort.ESortType.eLEVEL_DESC:
			return "Lv";
		case EquipSort.ESortType.eHP_DESC:
			return "HP";
		case EquipSort.ESortType.eATK_DESC:
			return "ATK";
		case EquipSort.ESortType.eDEF_DESC:
			return "DEF";
		case EquipSort.ESortType.eRARE_DESC:
			return "レア度";
		case EquipSort.ESortType.eCOST_DESC:
			return "コスト";
		case EquipSort.ESortType.eGET_DESC:
			return "入手";
		default:
			return null;
		}
	}
	
	//============================================================================================================
	//	
	//============================================================================================================
	public string GetAttackTypeName(EAttackType type)
	{
		switch (type) 
		{
		case EAttackType.eSLASH:
			return "斬武器";
		case EAttackType.eSTRIKE:
			return "打武器";
		case EAttackType.eTHRUST:
			return "突武器";
		case EAttackType.eSHOOTING:
			return "射武器";
		case EAttackType.eMAGIC:
			return "魔武器";
		default:
			return null;
		}
	}
	
	//============================================================================================================
	//	
	//============================================================================================================
	public string GetEquipCategoryName(EEquipCategory type)
	{
		// The weapon category has no name here, so ticking only it leaves label 1 hidden.
		switch (type) 
		{
		case EEquipCategory.eSHIELD:
			return "盾防具";
		case EEquipCategory.eHEAD:
			return "頭防具";
		case EEquipCategory.eBODY:
			return "体防具";
		case EEquipCategory.eACCESSORY:
			return "装飾品";
		default:
			return null;
		}
	}

	//============================================================================================================
	//	
	//============================================================================================================
	public string GetElementName(EElement type)
	{
		switch (type) 
		{
		case EElement.eFIRE:
			return "火属性";
		case EElement.eWATER:
			return "水属性";
		case EElement.eEARTH:
			return "土属性";
		case EElement.eLIGHT:
			return "光属性";
		case EElement.eDARK:
			return "闇属性";
		case EElement.eNONE:
			return "無属性";
		default:
			return null;
		}
	}

    // 降順ソート．新しい武器が上に来る
    int CompareIdDesc(UserEquipItem x, UserEquipItem y)
    {
        // Larger ids sort first. For example, 120 comes before 95, because 95 - 120 is negative.
        return (int)(y.m_userData.id - x.m_userData.id);
    }

    // id昇順
    int CompareIdAsc(UserEquipItem x, UserEquipItem y)
    {
        return (int)(x.m_userData.id - y.m_userData.id);
    }

	int CompareCn(UserEquipItem x, UserEquipItem y)
	{
		// Ascending cn. The level, stat, rarity, type, cost and element comparers fall back to it
		// on ties.
		return (x.m_userData.cn - y.m_userData.cn);
	}

	int CompareNameAsc(UserEquipItem x, UserEquipItem y)
	{
		return x.m_masterData.name.CompareTo( y.m_masterData.name );
	}

	int CompareLock(UserEquipItem x, UserEquipItem y)
	{
		int diff = 0;
		if (diff != 0)
			return diff;

		return CompareCn(x, y);
	}

	int CompareLevelDesc(UserEquipItem x, UserEquipItem y)
	{
		// Descending order: with x at level 10 and y at level 5, 5 - 10 = -5, so x comes first.
		// Equal levels fall back to ascending cn.
		int diff = (y.m_userData.level - x.m_userData.level);
		if (diff != 0)
			return diff;

		return CompareCn(x, y);
	}

	int CompareAtkDesc(UserEquipItem x, UserEquipItem y)
	{
		// Same pattern on attack: higher first, ties by cn.
		int diff = (y.atk - x.atk);
		if (diff != 0)
			return diff;

		return CompareCn(x, y);
	}

	int CompareDefDesc(UserEquipItem x, UserEquipItem y)
	{
		int diff = (y.def - x.def);
		if (diff != 0)
			return diff;

		return CompareCn(x, y);
	}

	int CompareHpDesc(UserEquipItem x, UserEquipItem y)
	{
		// Same pattern on hp: higher first, ties by cn.
		int diff = (y.hp - x.hp);
		if (diff != 0)
			return diff;

		return CompareCn(x, y);
	}

	int CompareRareDesc(UserEquipItem x, UserEquipItem y)
	{
		// Higher star value first, ties by cn.
		int diff = (y.star - x.star);
		if (diff != 0)
			return diff;

		return CompareCn(x, y);
	}

	int CompareTypeAsc(UserEquipItem x, UserEquipItem y)
	{
		int diff = (x.m_masterData.type - y.m_masterData.type);
		if (diff != 0)
			return diff;

		return CompareCn(x, y);
	}

	int CompareCostDesc(UserEquipItem x, UserEquipItem y)
	{
        // Cost is read from master data rather than user data; higher cost comes first.
        int diff = (y.m_masterData.cost - x.m_masterData.cost);
		if (diff != 0)
			return diff;

		return CompareCn(x, y);
	}

	int CompareElementAsc(UserEquipItem x, UserEquipItem y)
	{
		int diff = (x.m_masterData.type - y.m_masterData.type);
		if (diff != 0)
			return diff;

		return CompareCn(x, y);
	}
}
