/*
 * Fills a lineup entry for one supporter: its name, its ability name and description, and a plan
 * icon created under the icon parent. The tweeners in the entry are then stripped and the icon's
 * "select_icon" child is hidden.
 */
using UnityEngine;

/// <summary>
/// サポーターのラインナッププレハブ用クラス.
/// </summary>
public class GachaLinupModifier : MonoBehaviour {
	/// <summary>
	/// サポーターのアイコンPrefab.
	/// </summary>
	public GameObject m_goIconPrefab;
	/// <summary>
	/// サポーターのアイコンの親.
	/// </summary>
	public Transform m_trIconParent;
	/// <summary>
	/// サポーターのアビリティ説明.
	/// </summary>
	public UILabel m_sAbilityInfo;
	/// <summary>
	/// サポーターのアビリティ名.
	/// </summary>
	public UILabel m_sAbilityName;
	/// <summary>
	/// サポーター名.
	/// </summary>
	public UILabel m_sName;

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="info">サポーター情報.</param>
	public void Init(Master.ModifierInfo info) {
		m_sName.text = info.name;


		// If no ability is found, both labels are set to empty, so an entry never keeps the text
		// from an earlier Init.
		Master.AbilityInfo abilityInfo = MasterData.Ability.Find (info.ability_cn);
		if (abilityInfo != null) {
			m_sAbilityName.text = abilityInfo.name;
			m_sAbilityInfo.text = abilityInfo.detail;
		}
		else {
			m_sAbilityName.text = string.Empty;
			m_sAbilityInfo.text = string.Empty;
		}
		GameObject go = Util.InstantiateInChildren (m_goIconPrefab, m_trIconParent);
		// The tweener search runs after the icon is instantiated, so tweeners inside the new icon
		// are destroyed as well.
		UITweener[] list = base.gameObject.GetComponentsInChildren<UITweener> ();
		foreach (UITweener t in list) {
			Destroy (t);
		}
		PlanIcon icon = go.GetComponent<PlanIcon> ();
		icon.SetParam (info.cn);
		// Hides the icon's "select_icon" child when it exists.
		Transform black = Util.FindOfName (go.transform, "select_icon");
		if (null != black) {
			black.gameObject.SetActive (false);
		}


	}
}
