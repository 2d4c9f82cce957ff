using UnityEngine;

// ボリューム情報

[System.Serializable]
public class stVolumeInfo
{
    public float fValue;  //< ボリューム値（0〜1）
    public bool bMute;    //< ミュートフラグ
    
    
    /// <summary>
    /// Full volume and unmuted, matching the PlayerPrefs fallbacks read in Awake.
    /// </summary>
    public stVolumeInfo()
    {
        fValue = 1.0f;  // とりあえずここで
        bMute = false;
    }
}

// サウンド管理ベースクラス
public class Sound_Base : MonoBehaviour
{
    ///////////////////////////////////////////////////////////////////////
    // 定数
    ///////////////////////////////////////////////////////////////////////
    
    // オーディオの聞こえ方を変えるためのオーディオミキサーのキー
    private const string c_sKEY_VOLUME = "VOLUME";
    private const string c_sKEY_MUTE = "MUTE";


    ///////////////////////////////////////////////////////////////////////
	// フィールド
	///////////////////////////////////////////////////////////////////////

    protected CriManager    m_sCRIManager = null;  //< CRIマネージャ


    ///////////////////////////////////////////////////////////////////////
    // 非公開処理
    ///////////////////////////////////////////////////////////////////////
    
    // ボリュームのキー
    protected string VolumeKey
	{
		get
		{
			// The key includes the object name, so each sound object keeps its own saved settings.
			// Renaming the object makes saved values unreachable.
			return c_sKEY_VOLUME + gameObject.name;
		}
	}
	
	protected string MuteKey
	{
		get
		{
			return c_sKEY_MUTE + gameObject.name;
		}
	}

    // ボリュームの保存するためのパラメータ
    protected stVolumeInfo m_sVolume = new stVolumeInfo();  //< ボリューム

    ///////////////////////////////////////////////////////////////////////
    // 公開処理
    ///////////////////////////////////////////////////////////////////////

    // ボリュームの取得・設定
    public virtual float Volume
    {
        get
        {
            return m_sVolume.fValue;
        }
        set
        {
            // 値を補正して設定
            m_sVolume.fValue = Mathf.Clamp01(value);
            // 設定を保存
            PlayerPrefs.SetFloat(VolumeKey, m_sVolume.fValue);
            UpdateVolume();
        }
    }

    // ミュートフラグの取得・設定
    public virtual bool Mute
    {
        get
        {
            return m_sVolume.bMute;
        }
        set
        {
            // 値を補正して設定
            m_sVolume.bMute = value;
            // 設定を保存
            PlayerPrefs.SetInt(MuteKey, m_sVolume.bMute ? 1 : 0);
            UpdateMute();
        }
    }
	

    ///////////////////////////////////////////////////////////////////////
	// メソッド
	///////////////////////////////////////////////////////////////////////

	// Use this for initialization
    protected virtual void Awake () {

        // CRIマネージャ + CRIマネージャのコンポーネントをセットアップ
        m_sCRIManager = FindObjectOfType<CriManager>();

        // ボリュームの再現
        m_sVolume.fValue = PlayerPrefs.GetFloat(VolumeKey, 1.0f);
        // Any positive stored value counts as muted. A missing key reads as 0, which means
        // unmuted.
        m_sVolume.bMute = (0 < PlayerPrefs.GetInt(MuteKey, 0)) ? true : false;

        // Pushes the restored settings to the subclass output. Volume is applied first, then Mute,
        // so the mute state decides the final level.
        UpdateVolume();
        UpdateMute();
	}

    protected virtual void UpdateVolume()
    {
    }

    protected virtual void UpdateMute()
    {
    }
}
