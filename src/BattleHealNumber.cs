/*
 * Shows a floating recovery number over a target. Spawn loads the prefab, writes the number into
 * its label and registers it with FollowUIManager at a fixed offset. Update then destroys the
 * object once its child animation has stopped playing.
 */
using UnityEngine;

public class BattleHealNumber : MonoBehaviour
{

	/// <summary>
	/// Goes up by one on every spawn, so each new number gets a higher priority value than the one
	/// before.
	/// </summary>
	public static int siPrio = 0;
	private Animation m_sAnim;
	public UILabel m_recover;

	//============================================
	/**
	 * 更新
	 */
	public void Update()
	{
		// If Init found no Animation, m_sAnim stays null and this object is never destroyed.
		if (m_sAnim)
		{
			// 再生中でなければ自身を削除
			if (!m_sAnim.isPlaying)
			{
				Destroy(gameObject);
			}
		}
	}

	//============================================
	/**
	 * 初期化
	 */
	public void Init(int num)
	{
		m_recover.text = num.ToString();
		m_sAnim = gameObject.GetComponentInChildren<Animation>();
	}

	public static void Spawn( GameObject target , int num )
	{
		GameObject objInst = Instantiate(Resources.Load("Battle/hp_num_recovery")) as GameObject;
		BattleHealNumber script = objInst.GetComponent<BattleHealNumber>();

		script.Init( num );

		// The offset is one unit up and one unit toward negative z from the target.
		FollowUIManager.Regist(target, objInst, new Vector3(0 , 1 , -1), siPrio++);
	}
}
