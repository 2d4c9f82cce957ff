using UnityEngine;

/// <summary>
/// 攻撃ミスの表示: "MISS" over the character the attack missed, until its animation ends.
/// </summary>
public class BattleAttackMissUI : MonoBehaviour
{
	public static int siPrio = 0;
	private Animation m_sAnim;

	public void Update()
	{
		if (m_sAnim && !m_sAnim.isPlaying) {
			Destroy(gameObject);
		}
	}

	public static void Spawn(GameObject target)
	{
		GameObject obj = Instantiate(Resources.Load("Battle/hp_miss")) as GameObject;
		BattleAttackMissUI ui = obj.GetComponent<BattleAttackMissUI>();
		ui.m_sAnim = obj.GetComponentInChildren<Animation>();
		FollowUIManager.Regist(target, obj, new Vector3(0.0f, 1.0f, -1.0f), siPrio++);
	}
}
