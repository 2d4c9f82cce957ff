using UnityEngine;

/// <summary>
/// フリックの対象範囲の当たり判定 (BattleAttackAreaCol for enemies, BattleHealAreaCol for allies):
/// the characters passing through it are listed on the flicking character as left or up targets.
/// After a registration every area waits m_wait seconds; BattleMain counts it down each frame.
/// </summary>
public class BattleTargetAreaCol : MonoBehaviour
{
	// フリックの方向
	public enum EAreaType
	{
		eFLICK_L,
		eFLICK_U,
	}

	// フリックの対象 (a marker can be shared by the left and the up entry of one character)
	public class FlickTargetInfo
	{
		public BattleCharacter target;
		public BattleTargetEnemyUI marker;
	}

	public static bool m_bWait = false;
	public static float m_wait = 0.0f;

	public EAreaType m_type;
	protected BattlePlayer m_chara;

	public void Init(BattlePlayer chara, EAreaType type)
	{
		m_chara = chara;
		m_type = type;
	}

	// 登録待ち時間の更新
	public static void UpdateTargetAreaCol()
	{
		if (!m_bWait) {
			return;
		}
		m_wait -= Time.deltaTime;
		if (m_wait <= 0.0f) {
			m_wait = 0.0f;
			m_bWait = false;
		}
	}
}
