/*
 * Drives a boss model's freeze display: SetFreeze shows or hides the object and plays the in
 * motion, SetDirection turns it, and SetShake forwards to BattleModelShake. Update runs a delayed
 * fade that tints every registered material between white and 0.4 gray through _Color. FadeOut
 * darkens and FadeIn brightens back, but FadeIn only acts after a FadeOut has run at least one
 * fade frame.
 */
using UnityEngine;
using System.Collections.Generic;

/*
    テクニックボスのモデルがらみの処理ＳＣ・
 */ 

public class BattleFreezeModel : MonoBehaviour
{
    public enum EMotion
    {
        eNONE,
        eIN,
        eOUT,
        eNUM,
    }

    public enum EFade
    {
        eNONE,
        eIN,
        eOUT,
    }

    // 向きの種別
    public enum EDir
    {
        eLEFT,
        eRIGHT,
    }

    /// <summary>
    /// Fade end points: FadeIn lerps from m_targetColor to this color, and FadeOut from this color
    /// to m_targetColor.
    /// </summary>
    private Color m_defaultColor = new Color(1f, 1f, 1f, 1.0f);
    private Color m_targetColor = new Color(0.4f, 0.4f, 0.4f, 1f);
    private GameObject m_body;

    /// <summary>
    /// Indexed by (int)EMotion, so the three entries match eNONE, eIN and eOUT, with eNONE mapped
    /// to an empty clip name.
    /// </summary>
    public static string[] scMotionName = {
        string.Empty,
        "in",
        "out",
    };


    public Animation m_anim;

    private EFade m_fadeType;
    /// <summary>
    /// Filled only through RegistMaterial; while it is empty the fade changes nothing.
    /// </summary>
    private List<Material> m_material;

    private float m_fadeTime;
    private float m_currentTime;
    private float m_delayTime;
    private float m_currentDelayTime;
    /// <summary>
    /// Set true on each eOUT fade frame and cleared by FadeOut and by a finished FadeIn; the eIN
    /// branch does nothing while it is false.
    /// </summary>
    private bool m_bFade = false;

    // 揺れ処理
    public BattleModelShake m_shake;
    

    // 現在のモーション
    public EMotion m_nowMotion = EMotion.eNONE;


    void Awake()
    {
        m_material = new List<Material>();
        // Awake replaces any value assigned to this public field with the component on this
        // object; SetShake relies on it being present.
        m_shake = gameObject.GetComponent<BattleModelShake>();
    }

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        FadeUpdate();
	}

    public void SetMotion(EMotion motion)
    {
        m_anim.CrossFade(scMotionName[(int)motion]);
        m_nowMotion = motion;
    }

    /// <summary>
    /// フリーズのオンオフ
    /// </summary>
    /// <param name="active"></param>
    public void SetFreeze(bool active)
    {
        // The object is activated before the motion starts, as an inactive object plays none.
        if (active)
        {
            gameObject.SetActive(true);
            SetMotion(EMotion.eIN);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// モーションがプレイ中かどうか取得
    /// </summary>
    /// <returns></returns>
    public bool IsPlaying()
    {
        // Checks the clip of the last motion set through SetMotion; before any call this is the
        // empty eNONE name.
        if (m_anim.IsPlaying(scMotionName[(int)m_nowMotion]))
        {
            return true;
        }
        return false;
    }

    // 指定の向きにする
    public void SetDirection(EDir dir)
    {
        // Any value other than eLEFT takes the -120 degree turn; both are local yaw rotations.
        if (dir == EDir.eLEFT)
        {
            Quaternion direction = Quaternion.Euler(new Vector3(0.0f, -60.0f, 0.0f));
            gameObject.transform.localRotation = direction;
        }
        else 
        {
            Quaternion direction = Quaternion.Euler(new Vector3(0.0f, -120.0f, 0.0f));
            gameObject.transform.localRotation = direction;
        }
    }

    // フェードの設定
    private void FadeUpdate()
    {
        if (m_fadeType != EFade.eNONE)
        {
            // ディレイ前
            if (m_delayTime >= 0.0f && m_currentDelayTime <= m_delayTime)
            {
                // Even with delay 0 the first frame only counts, since 0 <= 0 holds, so the fade
                // starts one frame later; a negative delay skips this wait.
                m_currentDelayTime += Time.deltaTime;
                return;
            }

            m_currentTime += Time.deltaTime;
            switch (m_fadeType)
            {
                case EFade.eIN:
                    if (m_bFade == false)
                    {
                        return;
                    }
                    // Color.Lerp clamps its factor to 1, so once m_currentTime reaches m_fadeTime
                    // the color equals the end color and the check below ends the fade; with
                    // fadeTime 0.5, at 0.25 s the factor is 0.5 and the gray is 0.7.
                    Color color = Color.Lerp(m_targetColor, m_defaultColor, m_currentTime / m_fadeTime);

                    foreach(var material in m_material)
                    {
                        if (material)
                        {
                            material.SetColor("_Color", color);
                        }
                    }
                    
                    if(color == m_defaultColor)
                    {
                        m_fadeType =  EFade.eNONE;
                        m_bFade = false;
                    }
                    break;
                case EFade.eOUT:
                    m_bFade = true;
                    color = Color.Lerp(m_defaultColor, m_targetColor, m_currentTime / m_fadeTime);

                    foreach (var material in m_material)
                    {
                        if (material)
                        {
                            material.SetColor("_Color", color);
                        }
                    }

                    if (color == m_targetColor)
                    {
                        m_fadeType = EFade.eNONE;
                    }
                    break;
            }
        }
    }

    public void FadeOut(float fadeTime, float delay = 0.0f)
    {
        m_fadeTime = fadeTime;
        m_delayTime = delay;
        m_currentTime = 0.0f;
        m_currentDelayTime = 0.0f;
        m_fadeType = EFade.eOUT;

        // Cleared here and set again on the first eOUT frame, so a FadeIn called right after
        // FadeOut stays idle.
        m_bFade = false;
    }

    public void FadeIn(float fadeTime, float delay = 0.0f)
    {
        m_fadeTime = fadeTime;
        m_delayTime = delay;
        m_currentTime = 0.0f;
        m_currentDelayTime = 0.0f;
        m_fadeType = EFade.eIN;
    }

    /// <summary>
    /// 子のマテリアルを登録
    /// </summary>
    /// <param name="obj"></param>
    private void RegistMaterial(GameObject obj)
    {
        if(obj)
        {
            Renderer[] renderer = obj.GetComponentsInChildren<Renderer>();

            foreach(var child in renderer)
            {
                Material[] material = child.materials;
                foreach(var mate in material)
                {
                    // The Contains check keeps the list free of duplicate entries.
                    if(m_material.Contains(mate) == false)
                    {
                        m_material.Add(mate);
                    }
                }
            }
        }
    }

    private void UnRegistMaterial(GameObject obj)
    {
        if (obj)
        {
            Renderer[] renderer = obj.GetComponentsInChildren<Renderer>();

            foreach (var child in renderer)
            {
                Material[] material = child.materials;
                foreach (var mate in material)
                {
                    m_material.Remove(mate);
                }
            }
        }
    }


    /// <summary>
    /// 揺れの発動
    /// </summary>
    /// <param name="time"></param>
    public void SetShake(float time)
    {
        m_shake.SetShake(time);
    }
}
