/*
 * Fills a small lineup entry for one piece of equipment. It shows the equipment details, creates
 * an equipment icon under the icon root, removes every UITweener in this object's hierarchy, and
 * hides the icon's "black" child if it has one. Each call creates a new icon.
 */
using UnityEngine;

/// <summary>
/// 装備ラインナップ管理クラス.
/// </summary>
public class GachaLineupMini : MonoBehaviour {
	/// <summary>
	/// "EquipIcon"プレハブ.
	/// </summary>
	public GameObject m_goIconPrefab;
	/// <summary>
	/// 装備アイコンを持つGameObject.
	/// </summary>
	public GameObject m_goIconRoot;
	/// <summary>
	/// 装備情報.
	/// </summary>
	public GachaCardInfo m_sInfo;

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="cn">装備CN.</param>
	public void Init(int cn) {
		Master.EquipInfo info = MasterData.Equip.Find (cn);
		m_sInfo.Init (info);

		GameObject go = Util.InstantiateInChildren (m_goIconPrefab, m_goIconRoot.transform);
		EquipIcon icon = go.GetComponent<EquipIcon> ();
		icon.SetParam(info, 1, EquipIcon.EDispStatus.eNONE, false, false, false, false, false);
		// The search runs after the icon is created, so the icon's own tweeners are destroyed too
		// and nothing in the entry animates.
		UITweener[] list = base.gameObject.GetComponentsInChildren<UITweener> ();
		foreach (UITweener t in list) {
			Destroy (t);
		}
		Transform black = Util.FindOfName (go.transform, "black");
		if (null != black) {
			black.gameObject.SetActive (false);
		}
	}
}
