/*
 * Jitters this object's local position each frame for a set time, then restores it. SetShake
 * starts or restarts the timer, and Update advances it and applies or clears the offset.
 */
using UnityEngine;

public class BattleModelShake : MonoBehaviour
{
    public GameObject m_model;
	
    private bool m_bShake = false;
    private Vector3 m_defPos;
    private Vector3 m_shakeRange;
    private float m_shakeTime;
    private float m_currentTime;

    public void SetShake(float time)
    {
        m_model = gameObject;
        // Saving only when idle means a mid-shake call restarts the timer without taking a
        // jittered position as the rest point.
        if (!m_bShake)
            m_defPos = m_model.transform.localPosition;
        m_bShake = true;
        m_currentTime = 0.0f;
        m_shakeTime = time;
    }

    void Start()
    {
        m_model = gameObject;
    }

    public bool dbg = false;
	// Update is called once per frame
	void Update () 
    {
        if (dbg)
        {
            // Setting dbg fires one 0.3-second shake, then clears itself.
            SetShake(0.3f);
            dbg = false;
        }
        if (m_bShake)
        {
            m_currentTime += Time.deltaTime;
            if (m_currentTime >= m_shakeTime)
            {
                m_model.transform.localPosition = m_defPos;
                m_bShake = false;
            }
            else
            {
                // While time is paused no new offset is applied, so the last one stays.
                if (Time.timeScale != 0.0f)
                {
                    Vector3 rnd;
                    // Each axis gets an independent offset in [-0.001, 0.001] added to the saved
                    // rest position, so offsets never accumulate.
                    rnd.x = UnityEngine.Random.Range(-0.001f, 0.001f);
                    rnd.y = UnityEngine.Random.Range(-0.001f, 0.001f);
                    rnd.z = UnityEngine.Random.Range(-0.001f, 0.001f);
                    m_model.transform.localPosition = m_defPos + rnd;
                }
            }
        }
	}
}
