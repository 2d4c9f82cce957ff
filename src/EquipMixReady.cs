/*
 * Shows the chosen equipment in a grid of pre-placed icons and builds a multi-line warning label
 * from flags. It shows or hides itself by playing its tween components forward or in reverse.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipMixReady : MonoBehaviour
{
	public const int		WARNING_RARITY_NUM = 3;

	public UIGrid			m_iconGrid = null;		// 装備一覧
	public UILabel			m_labRareMsg = null;	// 「レアリティが高い物が入ってます」と警告
	public UIPlayTween		m_InOutTween = null;

	private EquipListIcon[] m_items = null;

	void Start()
	{
		// Caches every grid icon once, inactive ones included; SetEquipList relies on this having
		// run.
		m_items = m_iconGrid.GetComponentsInChildren<EquipListIcon>(true);
	}

	public void SetEquipList( List<UserEquipItem> itemList, bool isRarityOver, bool isLvOver, bool isLvOverMax, bool isLimitBreak, bool isLimitBreakMax )
	{
		int n = 0;
		int m = itemList.Count;
		foreach(EquipListIcon item in m_items)
		{
			// Icons past the list length are hidden, and items past the icon count are not shown.
			if( n < m )
			{
				item.SetParam(itemList[n]);
				item.gameObject.SetActive(true);
			}
			else
			{
				item.gameObject.SetActive(false);
			}
			n++;
		}
		m_labRareMsg.gameObject.SetActive(false);

		m_labRareMsg.text = string.Empty;
		// レアリティのチェック
		if( isRarityOver )
		{
			m_labRareMsg.text += "[ff6969]※レア度R以上の装備が含まれています。[-]";
			m_labRareMsg.gameObject.SetActive(true);
		}
		if( isLvOver )
		{
			// Each later warning goes on a new line only when earlier text exists.
			if( m_labRareMsg.text != string.Empty ) m_labRareMsg.text += "\r\n";
			// isLvOverMax only chooses between two texts when isLvOver is set; isLimitBreakMax
			// works the same way for isLimitBreak.
			if( isLvOverMax )
			{
				m_labRareMsg.text += "[00ff6b]※限界突破の上限に達しています。[-]";
			}
			else
			{
				m_labRareMsg.text += "[ff6969]※限界突破が発生します。[-]";
			}
			m_labRareMsg.gameObject.SetActive(true);
		}
		if( isLimitBreak )
		{
			if( m_labRareMsg.text != string.Empty ) m_labRareMsg.text += "\r\n";
			if( isLimitBreakMax )
			{
				m_labRareMsg.text += "[00ff6b]※限界突破最大回数は上限に達しています。[-]";
			}
			else
			{
				m_labRareMsg.text += "[00ff6b]※限界突破の最大回数がアップします。[-]";
			}
			m_labRareMsg.gameObject.SetActive(true);
		}

		m_iconGrid.enabled = true;
	}

	/// <summary>
	/// 演出により削除
	/// </summary>
	public void OutPopup()
	{
		UIPlayTween[] Tweens = m_InOutTween.GetComponents<UIPlayTween>();
		foreach(var tween in Tweens)
		{
			// true plays every tween on the object forward; InPopup plays them in reverse.
			tween.Play(true);
		}
    }

	/// <summary>
	/// 演出により表示される
	/// </summary>
	public void InPopup()
	{
		UIPlayTween[] Tweens = m_InOutTween.GetComponents<UIPlayTween>();
		foreach(var tween in Tweens)
		{
			tween.Play(false);
		}
    }

}
