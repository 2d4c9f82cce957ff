using UnityEngine;

/// <summary>
/// バトルリザルトの1画面 (rank, EXP, items, event points, friend map): BattleResultManager shows them
/// in turn, passes the screen touches on and moves on once Next returns false.
/// </summary>
public class BattleResultBase : MonoBehaviour
{
	protected BattleResultManager m_resultManager;

	protected virtual void Awake()
	{
		m_resultManager = GetResultManager();
	}

	public BattleResultManager GetResultManager()
	{
		if (m_resultManager == null) {
			m_resultManager = GetComponentInParent<BattleResultManager>();
			if (m_resultManager == null) {
				m_resultManager = FindObjectOfType<BattleResultManager>();
			}
		}
		return m_resultManager;
	}

	// 画面タッチ
	public virtual void OnTouch()
	{
	}

	// true while this screen still runs
	public virtual bool Next()
	{
		return false;
	}

	// true when this screen has nothing to show
	public virtual bool IsSkip()
	{
		return false;
	}
}
