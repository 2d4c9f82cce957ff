using UnityEngine;

/// <summary>
/// 交代先の印: over a party member a dragged character is dropped on to swap places with.
/// </summary>
public class BattleTargetPlayerUI : MonoBehaviour
{
	public static GameObject Spawn(GameObject target)
	{
		GameObject obj = Instantiate(Resources.Load("Battle/targ_player")) as GameObject;
		FollowUIManager.Regist(target, obj, new Vector3(0.0f, 0.5f, -1.0f));
		return obj;
	}
}
