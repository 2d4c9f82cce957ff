/*
 * Moves the battle camera between a resting position and a requested target, and shakes it
 * vertically through a position tween. Start sets the camera depth from the screen aspect ratio
 * and records the resulting position as the resting point. SetMoveTarget or SetMoveDefault arms a
 * move that Update carries out after a delay timed with BattleFixedTime, stepping at most
 * m_maxDelta per frame. A target move requested with defReq chains into a return home 1.2 seconds
 * after arrival.
 */
using UnityEngine;

public class BattleCamera : MonoBehaviour
{
	public enum EMove
	{
		eNONE,
		eTARGET,
		eDEFAULT,
	}
	public enum EQuakeType
	{
		eSLOT,
		eDIRECT_ATTACK,
	}

	public Vector3 m_defaultPos;

	public Vector3 m_targetPos;
	bool m_bPlay;

	public Vector3 m_offsetPos;

	public float m_delayTime;
	public float m_currentDelayTime;

	public TweenPosition m_tween;

	private bool m_defReq;

	private float m_maxDelta;

	private EMove m_moveType;

	private static readonly float scQuakeSlotY = 0.25f;			// スロット時の揺れ幅
	private static readonly float scQuakeDirectAttackY = 0.4f;	// ダイレクトアタック時の揺れ幅

	// Use this for initialization
	void Start ()
	{
		Resize();
		m_defaultPos = transform.position;
		// Pinning both tween z endpoints to the depth chosen by Resize keeps a quake from pulling
		// the camera off that depth; QuakeCamera only changes the y endpoint.
		m_tween.from.z = m_defaultPos.z;
		m_tween.to.z = m_defaultPos.z;
	}

	// Update is called once per frame
	void Update ()
	{
		if(m_bPlay)
		{
			// A negative delay skips waiting. Otherwise the wait ends on the first frame after the
			// accumulated time exceeds m_delayTime, so a delay of 0 still holds the camera for one
			// frame.
			if (0 <= m_delayTime && m_currentDelayTime <= m_delayTime)
			{
				m_currentDelayTime += BattleFixedTime.Instance.DeltaTime;
				return;
			}
			switch (m_moveType)
			{
			case EMove.eTARGET:
                transform.position = Vector3.MoveTowards(transform.position, m_targetPos, m_maxDelta);
				// Snapping once within 0.1 units ends the move without waiting for MoveTowards to
				// close the last fraction.
				if (Vector3.Distance(transform.position, m_targetPos) <= 0.1f)
				{
					transform.position = m_targetPos;
					m_bPlay = false;
					if (m_defReq)
					{
						m_defReq = false;
						SetMoveDefault(1.2f);
					}
				}
				break;
			case EMove.eDEFAULT:
                transform.position = Vector3.MoveTowards(transform.position, m_defaultPos, m_maxDelta);
				if (Vector3.Distance(transform.position, m_defaultPos) <= 0.1f)
				{
					transform.position = m_defaultPos;
					m_bPlay = false;
				}
				break;
			}
		}
	}

    //---------------------------------------------------------
    public void SetMoveTarget(Vector3 target, float delay = 0.0f, float maxDelta=0.6f, bool defReq=false, float offZ = 0f)
	{
		m_defReq = false;
		m_delayTime = delay;
		m_currentDelayTime = 0;

		Vector3 inTarget = target;
		inTarget += m_offsetPos;
		inTarget.z += offZ;

		m_targetPos = inTarget;
		m_bPlay		= true;

		m_moveType  = EMove.eTARGET;

        m_maxDelta = maxDelta;

		if (defReq)
		{
			m_defReq = true;
		}
	}
	//---------------------------------------------------------
	public void SetMoveDefault(float delay = 0)
	{
        m_delayTime = delay;
        m_currentDelayTime = 0;
		m_bPlay = true;

		m_moveType = EMove.eDEFAULT;
		m_defReq = false;
	}
    //---------------------------------------------------------
    public void QuakeCamera(EQuakeType type)
    {
        switch (type)
        {
            case EQuakeType.eSLOT:
                m_tween.to.y = scQuakeSlotY;
                break;
            case EQuakeType.eDIRECT_ATTACK:
                m_tween.to.y = scQuakeDirectAttackY;
                break;
        }
        m_tween.PlayForward();
        m_tween.ResetToBeginning();
        m_tween.PlayForward();
    }
	//---------------------------------------------------------
	private void Resize()
	{
		// Example: 1920x1080 gives 0.5625, so z stays -27.86636; 1024x768 gives 0.75, so z becomes
		// -35.
		float ratio = (float)Screen.height / (float)Screen.width;
		float adjVal = -27.86636f;

		if (ratio <= 0.63f)
		{ }
		else if(ratio <= 0.65f)
		{ }
		else if (ratio <= 0.7f)
		{
			adjVal = -32f;
		}
		else
		{
			adjVal = -35f;
		}

		Vector3 pos = transform.position;
		transform.position = new Vector3(pos.x, pos.y, adjVal);
	}
}
