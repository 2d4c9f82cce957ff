using UnityEngine;

/// <summary>
/// ゲーム内 int型パラメーター.
/// </summary>
public class IntParam : MonoBehaviour {

	/// <summary>
	/// A single public int exposed on a GameObject for other scripts to read or set.
	/// </summary>
	public int m_param;
}
