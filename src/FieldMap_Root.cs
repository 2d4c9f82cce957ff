/*
 * Route drawn between two location markers as a fill gauge. Init shows the route only when its
 * visibility location is visible, and fills it fully only when both linked ends have eENABLE
 * saved. Fill plays the filling with a sound and an effect. OnValidate is an editor helper that
 * links the nearest markers to each end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FieldMap_Root : MonoBehaviour
{
    public enum EMove
    {
        eLEFT = 0,
        eRIGHT,
        eNONE,
    }

    //==-- dim
    public FieldMap_ObjectBase[] m_asLink;

    public UISprite m_sSprite;
    public UISprite m_sEffect;

    public FieldMap_ObjectBase m_linkLeft;
    public FieldMap_ObjectBase m_linkRight;

    /// <summary>
    /// A value of 0 means the route is always visible; otherwise it follows that location's
    /// visibility.
    /// </summary>
    public int m_hiddenUnlockLocation = 0;

    public bool m_InitNear = false;

    /// <summary>
    /// Ticking m_InitNear in the inspector triggers a single search and clears the flag. Each end
    /// point lies 50 times the world x scale along transform.right, e.g. 0.5 units at scale 0.01.
    /// </summary>
    public void OnValidate()
    {
        const float RAY = 50.0f;

        if (m_InitNear)
        {
            m_InitNear = false;
            if (!gameObject.activeSelf)
            {
                return;
            }
            Vector3 pos = transform.position;
            float radius = transform.lossyScale.x * RAY;
            Vector3 leftpos = pos + radius * transform.right * -1;
            Vector3 rightpos = pos + radius * transform.right;

            foreach (var item in GameObject.FindObjectsOfType<FieldMap_ObjectBase>())
            {
                // The existing links are the starting candidates and are replaced only by a
                // strictly closer marker.
                if (m_linkLeft == null || (m_linkLeft.transform.position - leftpos).magnitude > (item.transform.position - leftpos).magnitude)
                {
                    m_linkLeft = item;
                }
                if (m_linkRight == null || (m_linkRight.transform.position - rightpos).magnitude > (item.transform.position - rightpos).magnitude)
                {
                    m_linkRight = item;
                }
            }
        }
    }

    // ルートの左右が解除状態かチェック
    public bool CheckEnable()
    {
        // ルートの左右が解除状態か
        if (m_linkLeft == null || m_linkLeft.GetLocationStatus() != FieldMap_ObjectBase.EStatus.eENABLE)
        {
            // Uses the saved statuses, so a missing link or an end not yet saved as eENABLE leaves
            // the route unfilled.
            return false;
        }
        if (m_linkRight == null || m_linkRight.GetLocationStatus() != FieldMap_ObjectBase.EStatus.eENABLE)
        {
            return false;
        }

        return true;
    }

    // 表示状態かチェック
    public bool CheckVissible()
    {
        if (m_hiddenUnlockLocation == 0)
        {
            return true;
        }

        // 表示条件のロケーションが表示状態か
        if (false == FieldMapManager.m_instance.FindLocationVisible(m_hiddenUnlockLocation))
        {
            return false;
        }

        return true;
    }


    // 初期化
    public void Init()
    {
        bool isVisible = CheckVissible();
        bool isEnable = CheckEnable();

        if (isVisible)
        {
            gameObject.SetActive(true);

            // 解除状態ならゲージを100%で表示
            if (isEnable)
            {
                SetEnable();
            }
            else
            {
                SetDisable();
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    // 完全解除状態へ移行
    public void SetEnable()
    {
        m_sSprite.fillAmount = 1.0f;
    }

    // 未開放状態へ移行
    public void SetDisable()
    {
        m_sSprite.fillAmount = 0.0f;
    }

    public void Unlock(bool force = true)
    {

    }

    public IEnumerator Fill(EMove eMove, float time = 0.5f)
    {
        Sound_Manager.SE.PlaySE(ESEMenuKind.eROOT_UNLOCK, false);
        // Inverting the fill for a leftward move makes the gauge grow from the other end.
        m_sSprite.invert = eMove == EMove.eLEFT;

        float progress = 0.0f;
        do
        {
            yield return true;
            progress += Time.deltaTime;
            // The fill amount equals the elapsed seconds, so the gauge fills in about one second,
            // and the first frame yields before any progress.
            m_sSprite.fillAmount = progress;
        } while (1.0f > progress);

        // Clamped because the last step can overshoot 1.
        m_sSprite.fillAmount = 1.0f;

        m_sEffect.gameObject.SetActive(true);
    }
}
