/*
 * Runs scene transitions from one persistent component that the Instance getter creates on first
 * use. Request, RequestBack and Exec store the target and start a coroutine. The coroutine fades
 * to black, resets time scale, optionally loads the Loading scene additively and fades it in, then
 * replaces the scene, unloads unused assets, removes the loading screen, restores the frame rate
 * and fades back in. Add loads a scene additively instead. While a transition or additive load
 * runs, m_bExec (exposed as IsExec) makes every new request return false.
 */
using UnityEngine;
using System;
using System.Collections;

/////////////////////////////////////////////////////////////////////////////
// シーン遷移クラス
/////////////////////////////////////////////////////////////////////////////

public class SceneChanger : MonoBehaviour {

    /// <summary>
    /// Set only by the additive load in Add, so Progress reports 0 during a normal transition.
    /// </summary>
    private AsyncOperation m_sAsyncOperation = null;

    private bool    m_bExec = false;
    private string  m_sNextScene = string.Empty;
    private string  m_sPrevScene = string.Empty;

    private bool    m_bDispLoadingScene = false; // ロード中画面を表示するかどうか
    public  string  m_sLoadSceneName = "Loading"; // ロード中画面の名前

    // シーン遷移クラスのインスタンス
    private static SceneChanger sInstance = null;
    public static SceneChanger Instance
    {
        get
        {
            // AddComponent runs Awake at once, and Awake assigns sInstance, so the getter returns
            // the new component.
            if (null == sInstance)
            {
                GameObject obj = new GameObject();
                obj.AddComponent<SceneChanger>();
            }
            
            return sInstance;
        }
    }
    
    // ロード中画面のシーン名を取得、設定する
    public string LoadSceneName
    {
        get
        {
            return m_sLoadSceneName;
        }
        set
        {
            m_sLoadSceneName = value;
        }
    }

    // シーンロードの進行率を取得する
    public float Progress
    {
        get
        {
            if(m_sAsyncOperation == null)
            {
                return 0.0f;
            }
            
            return m_sAsyncOperation.progress;
        }
    }
    
    // 前のシーン名を取得する
    public string PrevScene
    {
        get { return m_sPrevScene; }
    }
    
    // 今のシーン名を取得する
    public string NowScene
    {
        get { return Application.loadedLevelName; }
    }

	// Use this for initialization
	private void Awake () {
        sInstance = this;
        sInstance.name = this.GetType().FullName;
        // Keeps the component alive across LoadLevel so the coroutine survives the scene it
        // replaces.
        DontDestroyOnLoad(gameObject);
	}
    
    // 遷移中かどうか
    public static bool IsExec
    {
        get
        {
            return Instance.m_bExec;
        }
    }
    
    // 一つ前のシーンへ遷移する
    public static bool RequestBack(bool dispLoadingScene = false)
    {
        // PrevScene is recorded when a transition starts; before the first transition it is empty.
        return Instance.Exec(Instance.PrevScene, dispLoadingScene);
    }
    
    // 遷移開始（ロード中画面の有無を渡せる便利版）
    public static bool Request(string sceneName, bool dispLoadingScene = false)
    {
        return Instance.Exec(sceneName, dispLoadingScene);
    }

    // 遷移開始（ロード中画面の有無を渡せる便利版）※ESceneID版
    public static bool Request(ESceneID scene, bool dispLoadingScene = false)
    {
        // Drops the first character of the enum member name, so a member named eTitle loads the
        // scene Title.
        return Instance.Exec(scene.ToString().Substring(1), dispLoadingScene);
    }
    
    // シーンの遷移開始
    public bool Exec(string sceneName, bool dispLoadingScene = true)
    {
        // Rejects overlapping requests instead of queueing them; the caller gets false.
        if (m_bExec) {
            Debug.Log("現在遷移中 -> " + m_sNextScene);
            return false;
        }
        
        m_sNextScene = sceneName;
        m_bDispLoadingScene = dispLoadingScene;
        // Picks the frame rate for the target scene before the coroutine starts;
        // SetTargetFrameRate applies it after the load.
        GameStateManager.SetNextTargetFrameRate(sceneName);
        StartCoroutine(Exec());
        Debug.Log("遷移リクエスト -> " + sceneName);
        return true;
    }

    // シーンの追加開始（ロング画面の有無を渡せる便利版）※ESceneID版
    public static bool Add(ESceneID scene, bool dispLoadingScene = false)
    {
        return Instance.ExecAdd(scene.ToString().Substring(1));
    }

    // シーンの追加開始
    public bool ExecAdd(string sceneName)
    {
        if (m_bExec)
            return false;

        m_sNextScene = sceneName;
        m_bDispLoadingScene = false;
        StartCoroutine(Add());
        return true;
    }

    // シーンの遷移
    private IEnumerator Exec()
    {
        m_bExec = true;
        // Captured before loading, so it names the scene being left.
        m_sPrevScene = Application.loadedLevelName;

        // フェイドアウト
        FadeController.FadeOut(0.25f, Color.black);
        // Waits one frame per pass until the fade-out finishes.
        do { yield return true; } while(FadeController.IsFadeOut == false);

        // タイムスケールを時間見スケールに歯戻す
        Time.timeScale = 1.0f;

        // Loads the loading screen on top of the faded-out current scene and fades it in, so it is
        // visible while the next scene loads.
        if(m_bDispLoadingScene == true)
        {
            // Loadingシーンを追加でロード
            if(Application.HasProLicense())
                yield return Application.LoadLevelAdditiveAsync(m_sLoadSceneName);
            else
                Application.LoadLevelAdditive(m_sLoadSceneName);

            // フェイドイン
            FadeController.FadeIn(0.25f);
            do { yield return true; } while(FadeController.IsFadeIn == false);


        }

        // Replaces every scene object except those kept by DontDestroyOnLoad, including this
        // component and the loading screen's LoadingManager.
        Application.LoadLevel(m_sNextScene);
        UIDrawCall.ReleaseInactive();

        // もう一呼吸開けてから
        yield return new WaitForSeconds(0.1f);

        // もう不要なアセットを開放する
        yield return StartCoroutine(Util.UnusedAssets());

        // Loadingシーンを開放
        if(m_bDispLoadingScene == true)
        {
            // Waits for the loading screen to fade out and be destroyed before the final fade-in.
            yield return StartCoroutine(DeleteLoadingScene());
        }
        
        GameStateManager.SetTargetFrameRate();

        FadeController.FadeIn(0.25f);
        do { yield return true; } while(FadeController.IsFadeIn == false);

        // Cleared only after the last fade-in, so IsExec stays true for the whole transition.
        m_bExec = false;
    }

    // シーンの追加
    private IEnumerator Add()
    {
        m_bExec = true;

        if(Application.HasProLicense())
        {
            m_sAsyncOperation = Application.LoadLevelAdditiveAsync(m_sNextScene);
            yield return m_sAsyncOperation;
            m_sAsyncOperation = null;
        }
        else
        {
            Application.LoadLevelAdditive(m_sNextScene);
        }

        m_bExec = false;
    }

    // Loadingシーンの削除
    private IEnumerator DeleteLoadingScene()
    {
        // If no LoadingManager exists, both the fade and the destroy are skipped.
        LoadingManager load = FindObjectOfType<LoadingManager>();
        if(load != null)
        {
            FadeController.FadeOut(0.25f);
            do { yield return true; } while(FadeController.IsFadeOut == false);
            // Triggers LoadingManager.OnDestroy, which clears LoadingManager.Exec.
            Destroy(load.gameObject);
        }
    }

}
