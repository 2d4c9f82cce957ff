using UnityEngine;

/// <summary>
/// 移動先の地面の印: sits on the ground a character is sent to (or dragged over).
/// </summary>
public class BattleGroundMarker : MonoBehaviour
{
	public void SetTarget(BattleGround ground)
	{
		transform.position = ground.transform.position;
		gameObject.SetActive(true);
	}

	public void UnTarget()
	{
		gameObject.SetActive(false);
	}
}
