using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 装備図鑑で切り替える武器種類
/// </summary>
public class EquipDictionaryKind : MonoBehaviour
{
	/// <summary>
	/// カテゴリ
	/// </summary>
	public EEquipCategory m_eCategory;
}
