using UnityEngine;

/// <summary>
/// 造形石一覧: the modifier stones held, with their counts.
/// </summary>
public class ModifierListManager : MonoBehaviour
{
	public PlanListWindow m_planWindow;

	void Start()
	{
		m_planWindow.CreateItemList();
	}
}
