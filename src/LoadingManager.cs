/*
 * Flags, through the static Exec, that a loading screen is present: Awake sets it and keeps the
 * object across scene loads, and destroying the object clears it.
 */
using UnityEngine;

/////////////////////////////////////////////////////////////////////////////
// Loading画面の管理クラス
/////////////////////////////////////////////////////////////////////////////

public class LoadingManager : MonoBehaviour {

    public static bool m_bExec = false;

    // ロード画面中かどうか
    public static bool Exec
    {
        get
        {
            return m_bExec;
        }
    }

    // Use this for initialization
    void Awake () {
        m_bExec = true;

        // Without this, the non-additive LoadLevel in SceneChanger would destroy the loading
        // screen as soon as the next scene loads.
        DontDestroyOnLoad(gameObject);
    }

    // Destroy
    void OnDestroy()
    {
        m_bExec = false;
    }
}
