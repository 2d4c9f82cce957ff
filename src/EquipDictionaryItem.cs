/*
 * Shows one encyclopedia card: an owned entry gets its card texture, rarity stars and scenario
 * progress, an unowned one is blanked, and tapping an owned card opens the equipment detail
 * window.
 */
using UnityEngine;

/// <summary>
/// 装備品アイテム情報コンポーネント
/// </summary>
public class EquipDictionaryItem : MonoBehaviour
{
	/// <summary>
	/// 装備品画像
	/// </summary>
	public UITexture m_sCard;

	public GameObject[] m_asRarity;

	/// <summary>
	/// 関連するシナリオリスト
	/// </summary>
	public EquipDictionaryScenarioList m_sScenario = null;

	/// <summary>
	/// 装備品情報
	/// </summary>
	public Master.EquipInfo m_sEquipMaster = null;

	/// <summary>
	/// デバッグ表示
	/// </summary>
	public UILabel m_sDebugText;
	
	/// <summary>
	/// 初期化
	/// </summary>
	public bool Init(Master.EquipInfo master, InventoryEquipStampInfo info, bool debug = false)
	{
		foreach (GameObject o in m_asRarity)
		{
			o.SetActive(false);
		}

		m_sDebugText.gameObject.SetActive(false);
		// The debug flag shows an entry as if owned, but the return value still reports only
		// whether stamp info was given.
		if ((null == info) && !debug)
		{
			m_sEquipMaster = null;
			m_sCard.gameObject.SetActive(false);
			m_sScenario.Disable();
		}
		else
		{
			m_sEquipMaster = master;
			m_sCard.gameObject.SetActive(true);
			AttachAssetBundleTexture.Set(m_sCard, "menu_card/card_list_" + master.cn.ToString("D5"), null, true);
			int starNum = GameStateManager.GetRarityStarNum(master.rarity_cn);
			// Stars are turned on from the first one, so starNum must not exceed the number of
			// star objects.
			for (int i = 0; i < starNum; ++i)
			{
				m_asRarity[i].SetActive(true);
			}
			m_sScenario.Init(master);
		}
		return (null != info);
	}
	
	/// <summary>
	/// 装備品の詳細を表示する
	/// </summary>
	public void OnDispDetail()
	{
		// Blanked entries have no master, so tapping them does nothing.
		if (m_sEquipMaster == null) return;

		GameObject player_info = Instantiate(Resources.Load("UI/Info/InfoArmor")) as GameObject;
		DetailEquip item_info = player_info.GetComponent<DetailEquip>();
		item_info.InitDefault(this.m_sEquipMaster.cn, 1);
	}
}
