using UnityEngine;

/// <summary>
/// 攻撃対象の印: over an enemy aimed at (a tap or a drag), or a character in a flick's range,
/// with the target's defence element; the flick marks show the left, up or both directions.
/// </summary>
public class BattleTargetEnemyUI : MonoBehaviour
{
	public enum ETargetType
	{
		eNORMAL,
		eFLICK_L,
		eFLICK_U,
		eFLICK_LU,
	}

	public GameObject[] m_type = new GameObject[0];		// ETargetType order
	public UISprite m_element;		// 属性アイコン

	public static GameObject Spawn(GameObject target, EElement element, ETargetType type)
	{
		GameObject obj = Instantiate(Resources.Load("Battle/targ_enemy")) as GameObject;
		BattleTargetEnemyUI ui = obj.GetComponent<BattleTargetEnemyUI>();
		if (ui.m_element) {
			ui.m_element.gameObject.SetActive(element != EElement.eNONE);
			ui.m_element.spriteName = UIDefine.GetElementIconName(element);
		}
		ui.UpdateType(type);
		FollowUIManager.Regist(target, obj, new Vector3(0.0f, 0.5f, -1.0f));
		return obj;
	}

	public void UpdateType(ETargetType type)
	{
		for (int i = 0; i < m_type.Length; i++) {
			if (m_type[i]) {
				m_type[i].SetActive(i == (int)type);
			}
		}
	}
}
