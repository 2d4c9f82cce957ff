/*
 * MonoBehaviour base holding a protected end flag, exposed read-only through IsEnd.
 */
using UnityEngine;

public class QuestResultBase : MonoBehaviour
{
	protected bool m_bEnd;
	protected float m_fWait;

	public bool IsEnd { get { return m_bEnd; } }
}
