using UnityEngine;
using System.Collections;

/// <summary>
/// バトルリザルトの宝箱: an ItemBox that opens by itself after its delay in the result's grid and
/// tells BattleResultItem when its animation has played.
/// </summary>
public class BattleResultItemBox : ItemBox
{
	// 遅らせて開く
	public IEnumerator DelayActive(float delay)
	{
		gameObject.SetActive(false);
		if (delay > 0.0f) {
			yield return new WaitForSeconds(delay);
		}
		StartAnimation();
	}

	public override void OnEndInAnimation()
	{
		BattleResultItem result = GetComponentInParent<BattleResultItem>();
		if (result) {
			result.OnBoxAnimEnd();
		}
	}
}
