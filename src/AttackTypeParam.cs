using UnityEngine;

/// <summary>
/// 属性種類ゲームオブジェクトにアタッチ
/// </summary>
public class AttackTypeParam : MonoBehaviour
{
	public EAttackType m_param;
}
