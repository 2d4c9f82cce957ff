/*
 * Shows an attack or heal range as a tinted mesh. DispRange activates it and zeroes the tint
 * alpha; Update fades the alpha up over 0.25 s, then counts m_dispTime; UnDispRange hides it.
 * BattleAttackRangeDispRoot applies the same calls to a list of these.
 */
using UnityEngine;
using System.Collections.Generic;


public class BattleAttackRangeDisp : MonoBehaviour
{
    /// <summary>
    /// Indexed by (int)m_type, so only range types 0 to 2 have a color; alpha starts at 0 and the
    /// fade raises it.
    /// </summary>
    private static readonly Color[] scDispColor = { new Color(1.0f, 0.15f, 0.15f,0.0f), new Color(0.2f, 0.2f, 1.0f,0.0f), new Color(1.0f, 0.2f, 0.2f,0.0f)   };

    // 回復範囲用
    private static readonly Color scHealColor = new Color(0.08f, 0.6f, 0.08f, 0.0f);

    private enum EStep
    {
        eIN,
        eWAIT,
        eOUT,
        eEND,
    }

    public Material m_material;
    private EStep m_step = EStep.eIN;
    public float m_dispTime = 2.0f;
    private float m_inTime = 0.25f;
    private float m_outTime = 0.25f;
    public float m_currentTime;
    private float m_targetAlpha = 0.2f;

    private Color m_color;

    public BattlePlayer.EAttackRangeType m_type;

    // 回復範囲取得用フラグ
    public bool m_bHeal = false;


	// Use this for initialization
	void Start ()
    {
        // Init repeats this so the tint can be reapplied after m_type or m_bHeal change, as Start
        // runs only once per component.
        m_material = GetComponentInChildren<MeshRenderer>().material;
        if (m_bHeal == false)
        {
            m_color = scDispColor[(int)m_type];
        }
        else
        {
            m_color = scHealColor;
        }

        
        m_material.SetColor("_TintColor", m_color);

    }

    public void Init()
    {
        m_material = GetComponentInChildren<MeshRenderer>().material;
        if (m_bHeal == false)
        {
            m_color = scDispColor[(int)m_type];
        }
        else
        {
            m_color = scHealColor;
        }


        m_material.SetColor("_TintColor", m_color);

    }
	
	// Update is called once per frame
	void Update ()
    {
        switch(m_step)
        {
            // フェードイン
            case EStep.eIN:
                if (m_currentTime >= m_inTime)
                {
                    m_currentTime = 0.0f;
                    m_step = EStep.eWAIT;
                }
                else
                {
                    // Alpha rises at 0.2 / 0.25 = 0.8 per second. The time check comes before each
                    // step, so with 0.1 s frames alpha goes 0.08, 0.16, 0.24 before the switch to
                    // eWAIT.
                    float speed = m_targetAlpha / m_inTime;
                    Color color = m_material.GetColor("_TintColor");
                    color.a += speed * Time.deltaTime;
                    m_material.SetColor("_TintColor" , color);

                    m_currentTime += Time.deltaTime;
                }
                break;
            // ウェイト
            case EStep.eWAIT:
                if (m_currentTime >= m_dispTime)
                {
                    m_currentTime = 0.0f;
                    m_step = EStep.eOUT;
                }
                else
                {
                    m_currentTime += Time.deltaTime;
                }
                break;
            // フェードアウト
            case EStep.eOUT:
                break;
            case EStep.eEND:
                break;
        }
	}

    public void DispRange()
    {
        gameObject.SetActive(true);
        // The material can still be null here when Start has not yet run because the object was
        // inactive.
        if (m_material == null)
        {
            m_material = GetComponentInChildren<MeshRenderer>().material;
        }

        m_currentTime = 0.0f;
        m_step = EStep.eIN;

        Color color = m_material.GetColor("_TintColor");
        color.a= 0.0f;
        m_material.SetColor("_TintColor", color);

    }

    public void UnDispRange()
    {
        gameObject.SetActive(false);
    }




}

public class BattleAttackRangeDispRoot : MonoBehaviour
{
    public List<BattleAttackRangeDisp> m_rangeList = new List<BattleAttackRangeDisp>();

    /// <summary>
    /// Each entry is activated before its DispRange, which restarts its fade from zero alpha.
    /// </summary>
    public void DispRange()
    {
        foreach (var range in m_rangeList)
        {
            range.gameObject.SetActive(true);
            range.DispRange();
        }
    }

    public void UnDispRange()
    {
        foreach (var range in m_rangeList)
        {
            range.UnDispRange();
        }
    }

    /// <summary>
    /// Only sets the field on each entry; call Init afterwards for the new color to reach the
    /// material.
    /// </summary>
    public void SetRangeType(BattlePlayer.EAttackRangeType type)
    {
        foreach (var range in m_rangeList)
        {
            range.m_type = type;
        }
    }

    public void Init()
    {
        foreach (var range in m_rangeList)
        {
            range.Init();
        }
    }






}
