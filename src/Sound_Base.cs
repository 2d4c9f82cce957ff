/*
 * Base for the sound players. It keeps a volume and mute setting per GameObject name in
 * PlayerPrefs, restores them in Awake, and plays CRI Atom cues from cue sheets loaded on demand
 * from downloaded asset files. Each cue gets its own child GameObject holding a CriAtomSource; a
 * coroutine watches it and destroys it once playback ends or errors. Stop, Suspend and Resume act
 * on every source still tracked. Subclasses override UpdateVolume and UpdateMute to apply the
 * settings to their own sources.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

// ボリューム情報

[System.Serializable]
public class stVolumeInfo
{
    public float fValue;  //< ボリューム値（0〜1）
    public bool bMute;    //< ミュートフラグ
    
    
    /// <summary>
    /// These defaults, full volume and unmuted, match the fallbacks Awake passes to PlayerPrefs.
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
			// Prefix plus GameObject name, so an object named SE saves under VOLUMESE; objects
			// sharing a name share saved settings.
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
        // Clamps, saves, then applies; setting 1.5 stores and plays at 1.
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
        // Restores before UpdateVolume and UpdateMute run, so sources start at the saved levels.
        m_sVolume.bMute = (0 < PlayerPrefs.GetInt(MuteKey, 0)) ? true : false;

        UpdateVolume();
        UpdateMute();
	}

    protected virtual void UpdateVolume()
    {
        // Muted sources get volume 0 rather than being paused, so they keep advancing silently.
        foreach (CriAtomSource src in m_vPlaying) src.volume = Mute ? 0.0f : Volume;
    }

    protected virtual void UpdateMute()
    {
        UpdateVolume();
    }

    ///////////////////////////////////////////////////////////////////////
    // キューシート再生（効果音・ボイス）
    ///////////////////////////////////////////////////////////////////////

    private List<string> m_vSheet = new List<string>();                 //< 読み込んだキューシート
    private List<CriAtomSource> m_vPlaying = new List<CriAtomSource>(); //< 再生中の音

    // キューシート読み込み（アセットの sound/シート名.dat）
    protected void LoadSheet(string sheet)
    {
        // Without a Pro license no sheet is loaded, so PlayCue also returns null.
        if ( false == Application.HasProLicense() ) return;
        string acbPathName = GameDefine.GetAssetFullPath("sound/" + sheet + ".dat");
        // A sheet already loaded or not downloaded is left as it is.
        if (m_vSheet.Contains(sheet) || !File.Exists(acbPathName)) return;
        // The .awb is passed by bare name, sheet plus ".awb", not as a full path.
        CriAtom.AddCueSheet(sheet, acbPathName, sheet + ".awb", null);
        m_vSheet.Add(sheet);
    }

    // キューシート解放（名前が prefix で始まるもの全て）
    protected void ReleaseSheet(string prefix)
    {
        // FindAll returns a separate list, so removing from m_vSheet inside the loop is allowed.
        foreach (string sheet in m_vSheet.FindAll(x => x.StartsWith(prefix)))
        {
            CriAtom.RemoveCueSheet(sheet);
            m_vSheet.Remove(sheet);
        }
    }

    // キュー再生。鳴っている間だけ存在するハンドルを返す（破棄すると止まる）
    protected GameObject PlayCue(string sheet, int cue, bool loop)
    {
        if ( false == Application.HasProLicense() ) return null;
        // Loads the sheet on first use; the check below covers a sheet whose file was absent.
        LoadSheet(sheet);
        // Kind 0 is eNONE, and a sheet that isn't there plays nothing.
        if (0 >= cue || !m_vSheet.Contains(sheet)) return null;

        // The handle is named sheet_cue, for example sheet se with cue 3 gives se_3, and is
        // parented here so it sits under this player.
        GameObject handle = new GameObject(sheet + "_" + cue);
        handle.transform.parent = transform;
        CriAtomSource src = handle.AddComponent<CriAtomSource>();
        src.cueSheet = sheet;
        src.loop = loop;
        src.volume = Mute ? 0.0f : Volume;
        src.Play(cue);
        m_vPlaying.Add(src);
        // The coroutine destroys the handle when the cue finishes, so callers need not clean up.
        StartCoroutine(WaitCueEnd(src));
        return handle;
    }

    // 止まった音のハンドルを破棄する
    private IEnumerator WaitCueEnd(CriAtomSource src)
    {
        // Exits when the source is destroyed (Unity null), reaches PlayEnd or reports Error; a
        // looping cue keeps waiting until its handle is destroyed.
        while (src != null && src.status != CriAtomSource.Status.PlayEnd && src.status != CriAtomSource.Status.Error)
        {
            yield return null;
        }
        m_vPlaying.Remove(src);
        if (src != null) Destroy(src.gameObject);
    }

    // 全ての音を止める
    public void Stop()
    {
        // Iterates a copy because destroyed handles are removed by WaitCueEnd; Clear drops them
        // from tracking at once.
        foreach (CriAtomSource src in m_vPlaying.ToArray()) Destroy(src.gameObject);
        m_vPlaying.Clear();
    }

    // 一時停止・再開
    public void Suspend()
    {
        foreach (CriAtomSource src in m_vPlaying) src.Pause(true);
    }

    public void Resume()
    {
        foreach (CriAtomSource src in m_vPlaying) src.Pause(false);
    }
}
