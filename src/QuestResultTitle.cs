/*
 * Plays the quest-clear title animation and ends on the first tap after that animation has
 * finished.
 */
using UnityEngine;
using Master;

public class QuestResultTitle : QuestResultBase {


	public QuestStart m_sStart;
	public AnimationController m_sAnim;

	public void Init()
	{
			m_sAnim.PlayInAnimation();
			m_sStart.DispStartResult();
	}

	void Update () {
		if (m_bEnd)
		{
			return;
		}

		if (m_sAnim.IsAnimationEnd() && Util.IsTapScreen())
		{
			m_bEnd = true;
		}
	}

	/// <summary>
	/// Plays the book-clear sound effect.
	/// </summary>
	public void PlayWriteSE()
	{
		Sound_Manager.SE.PlaySE(ESEMenuKind.eBOOK_CLEAR, false);
	}
}
