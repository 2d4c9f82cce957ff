/**
 * オブジェクトにメモを保存する
 */
using UnityEngine;

public class CommentObject : MonoBehaviour
{
	/// <summary>
	/// Memo text stored on the object; empty by default.
	/// </summary>
	public string m_sString = string.Empty;
}
