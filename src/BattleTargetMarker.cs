using UnityEngine;

/// <summary>
/// 選択中の味方の印: the selected character carries it (BattlePlayer.SetTarget parents it to
/// itself), with a mark for its main attack element; a long press shows the flick look instead.
/// </summary>
public class BattleTargetMarker : MonoBehaviour
{
	public GameObject m_normal;			// 通常の選択
	public GameObject m_flick;			// フリック入力中
	public GameObject[] m_element = new GameObject[0];		// 属性 (EElement order)

	private bool m_bFlick;
	private Transform m_defaultParent;

	void Awake()
	{
		m_defaultParent = transform.parent;
	}

	public void SetTarget(EElement element, bool flick)
	{
		m_bFlick = flick;
		for (int i = 0; i < m_element.Length; i++) {
			if (m_element[i]) {
				m_element[i].SetActive(i == (int)element);
			}
		}
		gameObject.SetActive(true);
		ActiveTarget(true);
	}

	// 表示の切り替え (hidden while a flick is being input)
	public void ActiveTarget(bool active)
	{
		if (m_normal) {
			m_normal.SetActive(active && !m_bFlick);
		}
		if (m_flick) {
			m_flick.SetActive(active && m_bFlick);
		}
	}

	public void UnTarget()
	{
		m_bFlick = false;
		transform.parent = m_defaultParent;
		gameObject.SetActive(false);
	}
}
