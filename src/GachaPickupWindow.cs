/*
 * Builds a scrolling gacha lineup list. Init destroys the rows it made before, then adds rows for
 * pickup equipment and pickup modifiers, then for the rest of the lineup not already shown as a
 * pickup. Each row is a prefab placed under the table and filled by its own component. Repeating
 * Init with the same info object only plays the open sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class GachaPickupWindow : MonoBehaviour
{
	public UITable m_sTable = null;
	public UIScrollView m_sScroll = null;
	public GameObject m_goOtherListTitle;

	public GachaPickupRateInfo m_sRarity = null;

	public GameObject m_sSSRPrefab = null;

	public GameObject m_sSRPrefab = null;
	public GameObject m_sModifierPrefab = null;

	/// <summary>
	/// Info the current rows were built from. It is set only after a full rebuild and compared by
	/// reference in Init.
	/// </summary>
	Master.GachaInfo m_sInfo = null;
	/// <summary>
	/// Every row GameObject that Init created, kept so the next rebuild can remove them.
	/// </summary>
	List<GameObject> m_vgoTableList = new List<GameObject>();


	/// <summary>
	/// Re-lays the table and moves the scroll back to its start each time the window is shown.
	/// </summary>
	void OnEnable()
	{
		this.m_sTable.enabled = true;
		m_sTable.Reposition();
		this.m_sScroll.ResetPosition();
	}

	public void Init(Master.GachaInfo info)
	{
		Sound_Manager.SE.PlaySE( ESEMenuKind.eWINDOW_OPEN );

		// The open sound has already played even when this returns. The same info object means the
		// rows already match.
		if (m_sInfo == info)
		{
			return;
		}
		m_sRarity.Init(info);
		for (int i = 0; i < m_vgoTableList.Count; i++)
		{
			// Rows are detached first because Destroy is deferred to the end of the frame. A row
			// still parented here would be laid out by the Reposition at the end of Init.
			m_vgoTableList[i].transform.parent = null;
			GameObject.Destroy(m_vgoTableList[i]);
			m_vgoTableList[i] = null;
		}
		m_vgoTableList.Clear();

		// These hold the cn values of pickup equipment and pickup modifiers, so the later
		// full-lineup loops can skip them.
		List<int> SR = new List<int>();
		List<int> Ally = new List<int>();
		//ピックアップ装備
		for (int i = 0; i < info.lineup.pickup.equip.Length; i++)
		{
			int cn = info.lineup.pickup.equip[i].cn;
			Master.EquipInfo equipInfo = MasterData.Equip.Find(cn);
			int nRarityNum = GameStateManager.GetRarityStarNum(equipInfo.rarity_cn);
			GameObject goTableGacha = null;

			// Pickup equipment above four stars uses the large prefab. All other pickup equipment,
			// including below four stars, uses the small one.
			if(4 < nRarityNum)
			{
				goTableGacha = Util.InstantiateInChildren(m_sSSRPrefab, m_sTable.transform);
				// Names encode section and index. For example, the third pickup gets 1003 here and
				// 1103 in the small branch.
				goTableGacha.name = (i + 1001).ToString("D4");	//装備情報
				GachaLineup lineup = goTableGacha.GetComponent<GachaLineup>();
				lineup.Init(cn);
			}else{
				goTableGacha = Util.InstantiateInChildren(m_sSRPrefab, m_sTable.transform);
				goTableGacha.name = (i + 1101).ToString("D4");	//装備情報
				GachaLineupMini lineup = goTableGacha.GetComponent<GachaLineupMini>();
				lineup.Init(cn);
			}
			SR.Add(cn);
			m_vgoTableList.Add(goTableGacha);
		}

		//ピックアップMOD
		for (int i = 0; i < info.lineup.pickup.modifier.Length; i++)
		{
			int cn = info.lineup.pickup.modifier[i].cn;
			Master.ModifierInfo modifierInfo = MasterData.Modifier.Find( cn );
			GameObject goTableGacha = null;
			goTableGacha = Util.InstantiateInChildren(m_sModifierPrefab, m_sTable.transform);
			goTableGacha.name = (i + 1201).ToString("D4");	//Modifier
			GachaLinupModifier lineup = goTableGacha.GetComponent<GachaLinupModifier>();
			lineup.Init(modifierInfo);
			Ally.Add( cn );
			m_vgoTableList.Add(goTableGacha);
		}
		int nSrNum = 0;	//ピックアップ以外の項目が無い場合、「その他」のタイトルは必要ないので非表示にする
		for (int i = 0; i < info.lineup.equip.Length; i++)
		{
			int cn = info.lineup.equip[i].cn;

			if (SR.Contains(cn))
			{
				//重複
				continue;
			}

			Master.EquipInfo equipInfo = MasterData.Equip.Find(cn);
			int nRarityNum = GameStateManager.GetRarityStarNum(equipInfo.rarity_cn);
			GameObject goTableGacha = null;

			// Outside the pickups, only five-star and four-star equipment gets a row. Other
			// rarities are skipped and not counted.
			if(nRarityNum == 5)
			{
				goTableGacha = Util.InstantiateInChildren(m_sSSRPrefab, m_sTable.transform);
				goTableGacha.name = (i + 2001).ToString("D4");	//装備情報
				GachaLineup lineup = goTableGacha.GetComponent<GachaLineup>();
				lineup.Init(cn);
			}else
			if(nRarityNum == 4)
			{
				goTableGacha = Util.InstantiateInChildren(m_sSRPrefab, m_sTable.transform);
				goTableGacha.name = (i + 2101).ToString("D4");	//装備情報
				GachaLineupMini lineup = goTableGacha.GetComponent<GachaLineupMini>();
				lineup.Init(cn);
			}else{
				continue;
			}
			nSrNum++;
			m_vgoTableList.Add(goTableGacha);
		}

		if (info.lineup.modifier != null)
		{
			for (int i = 0; i < info.lineup.modifier.Length; i++)
			{
				int cn = info.lineup.modifier[i].cn;
				if (Ally.Contains(cn))
				{
					//重複
					continue;
				}

				Master.ModifierInfo modifierInfo = MasterData.Modifier.Find( cn );
				GameObject goTableGacha = null;
				goTableGacha = Util.InstantiateInChildren(m_sModifierPrefab, m_sTable.transform);
				goTableGacha.name = (i + 3001).ToString("D4");	//Modifier
				GachaLinupModifier lineup = goTableGacha.GetComponent<GachaLinupModifier>();
				lineup.Init(modifierInfo);
				nSrNum++;
				m_vgoTableList.Add(goTableGacha);
			}
		}
		// For example, if every lineup entry was a pickup or below four stars, nSrNum stays 0 and
		// the title is hidden.
		m_goOtherListTitle.SetActive(0 < nSrNum);

		this.m_sTable.enabled = true;
		m_sTable.Reposition();
		this.m_sScroll.ResetPosition();

		// Stored last, so an exception partway through leaves the old info and the next call
		// rebuilds.
		m_sInfo = info;
	}
}
