/*
 * Shows an icon for each weapon-category equip type a character can use and highlights the icon
 * matching a chosen type. Init looks up each equip entry with MasterData.Equip.FindType, keeps
 * only the weapon entries, stores their types in order, and fills the icon slots by index.
 * CheckEquipType compares against that stored list, so Init must run first.
 */
using System.Linq;
using UnityEngine;

public class ArmorClassIconSet : MonoBehaviour
{
	[System.Serializable]
	public class ArmorClassIcon
	{
		public UISprite m_icon;

		public UISprite m_select;
	}

	public ArmorClassIcon[] m_equipTypeIcons = new ArmorClassIcon[0];

	private Master.CharaInfo m_chara = new Master.CharaInfo();

	private int[] m_shownTypes = new int[0];

	public void Init(Master.CharaInfo chara)
	{
		m_chara = chara;
		if (chara == null || chara.equip == null)
		{
			base.gameObject.SetActive(false);
			return;
		}
		// Entries that FindType cannot resolve, or that are not weapons, are dropped, so the
		// indexes here can differ from those in chara.equip.
		int[] array = (from x in chara.equip.Select((Master.WeaponType x) => MasterData.Equip.FindType(x.type)).Where((Master.EquipType x) => x != null && x.category == (int)EEquipCategory.eWEAPON)
			select x.type).ToArray();
		m_shownTypes = array;
		if (array.Length > 0)
		{
			base.gameObject.SetActive(true);
		}
		else
		{
			base.gameObject.SetActive(false);
		}
		// Types beyond the slot count go unshown and extra slots are hidden; with three types and
		// four slots, slot 3 is hidden.
		for (int i = 0; i < m_equipTypeIcons.Length; i++)
		{
			if (i < array.Length && array[i] > 0)
			{
				m_equipTypeIcons[i].m_icon.spriteName = UIDefine.GetArmorClassSpriteName((EEquipType)array[i]);
				m_equipTypeIcons[i].m_icon.gameObject.SetActive(value: true);
			}
			else
			{
				m_equipTypeIcons[i].m_icon.gameObject.SetActive(value: false);
			}
			// Init clears every highlight that has a select sprite, so none shows until
			// CheckEquipType is called.
			if (m_equipTypeIcons[i].m_select != null)
			{
				m_equipTypeIcons[i].m_select.gameObject.SetActive(value: false);
			}
		}
	}

	public void CheckEquipType(int type)
	{
		for (int i = 0; i < m_equipTypeIcons.Length; i++)
		{
			if (m_equipTypeIcons[i].m_select != null)
			{
				// Compares against the filtered type list shown by Init, by slot index; slots past its length
				// or with type 0 keep their current highlight.
				if (i < m_shownTypes.Length && m_shownTypes[i] > 0)
				{
					if (type == m_shownTypes[i])
					{
						m_equipTypeIcons[i].m_select.gameObject.SetActive(value: true);
					}
					else
					{
						m_equipTypeIcons[i].m_select.gameObject.SetActive(value: false);
					}
				}
			}
		}
	}
}
