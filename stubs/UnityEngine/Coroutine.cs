// Stand-in for the Unity engine's coroutines: yield null, WaitForSeconds, WaitForEndOfFrame, nested
// IEnumerator and Coroutine, WWW and AsyncOperation. A coroutine that yields a Coroutine goes on in
// a later frame, even when the one it waits for ended as it started (nothing to wait for): what
// follows the yield does not run inside the StartCoroutine that started it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_root;
		internal readonly string m_name;
		internal bool m_done;
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		object m_wait;
		float m_until;
		int m_frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			m_owner = owner; m_root = routine; m_name = name;
			m_stack.Push(routine);
		}

		internal void Stop() { m_done = true; m_stack.Clear(); }

		internal bool Ready(bool endOfFrame)
		{
			if (m_wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || m_frame == Time.frameCount) return false;
			if (m_wait is WaitForSeconds) return Time.time >= m_until;
			if (m_wait is Coroutine) return ((Coroutine)m_wait).m_done;
			if (m_wait is WWW) return ((WWW)m_wait).isDone;
			if (m_wait is AsyncOperation) return ((AsyncOperation)m_wait).isDone;
			return true;
		}

		internal void Step()
		{
			m_wait = null;
			m_frame = Time.frameCount;
			while (!m_done && m_stack.Count > 0)
			{
				IEnumerator top = m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (System.Exception e) { Player.Fail(e); Stop(); return; }
				if (!more) { m_stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { m_stack.Push((IEnumerator)y); continue; }
				m_wait = y;
				if (y is WaitForSeconds) m_until = Time.time + ((WaitForSeconds)y).m_seconds;
				return;
			}
			m_done = true;
		}
	}
}
