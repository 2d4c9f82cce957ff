/*
 * Plays one background track at a time through a single CriAtomSource. It loads each track's cue
 * sheet from streaming assets or downloaded asset files and unloads the previous one when the
 * track changes. Output volume is a fade multiplier times the saved volume from Sound_Base times a
 * fixed base scale, and mute forces it to zero. Fades run as coroutines started by name so Stop
 * can cancel them. Play, Stop, Suspend and Resume return early without a Pro license.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class Sound_Music : Sound_Base
{
    private float m_fFadeSec_Max = 0.5f;        //< 最大フェードタイム（ここはエディタから設定する）
    private float m_fFadeSec_Now = 0.0f;        //< 現在のフェードタイム
    private float m_fVolume_Master = 1.0f;      //< 音量（マスター）
    /// <summary>
    /// Fade multiplier: Fadein raises it from 0 to 1, Fadeout lowers it to 0, and Play without a
    /// fade sets 1.
    /// </summary>
    private float m_fVolume_Percent = 0.0f;     //< ボリューム割合（0〜1）
    /// <summary>
    /// Scale applied to the saved volume to form the master level.
    /// </summary>
    private float m_fBaseVolume = 0.4f;

    /// <summary>
    /// Last path passed to Play; decides whether a sheet must be reloaded and whether a request
    /// repeats the current track.
    /// </summary>
    private string m_sPlayMusicPath = string.Empty;
    /// <summary>
    /// Set by Suspend and cleared by Resume, Play and Stop.
    /// </summary>
    private bool m_bSuspend = false;
    /// <summary>
    /// True while Fadeout runs; IsPlay treats a fading track as stopped.
    /// </summary>
    private bool m_bFadeout = false;  //< 再生中フェード中

    private CriAtomSource m_sAtomSource = null;

    protected override void Awake()
    {
        // Without a Pro license no source is created here, and base.Awake, which restores saved
        // settings, does not run; playing, stopping and pausing then do nothing.
        if ( false == Application.HasProLicense() ) return;

        if (m_sAtomSource == null)
        {
            // Created before base.Awake so the overridden UpdateVolume and UpdateMute it calls
            // have a source to write to.
            m_sAtomSource = gameObject.AddComponent<CriAtomSource>();
        }
        base.Awake();
    }

    // 同じ音楽を再生しているかどうか
    // trueのとき = 同じ音楽を再生している
    public bool IsPlayingSameAudio(string path)
    {
        if ( false == Application.HasProLicense() ) return false;

        if( IsPlay() == true && m_sPlayMusicPath.CompareTo(path) == 0 )
        {
            Dbg.Log(EDbgTag.eSound, "Already play music" + " -> "  + path);
            return true;
        }
        return false;
    }
    
    // 再生中かどうか
    public bool IsPlay()
    {
        // A track that is fading out counts as not playing, so Play with the same path restarts it
        // instead of returning early.
        return m_sAtomSource.status == CriAtomSource.Status.Playing && m_bFadeout == false;
    }
    
    // 一時停止中かどうか
    public bool IsSuspended
    {
        get
        {
            // Needs both the flag and a non-playing source, so a track restarted elsewhere is not
            // reported as suspended.
            return m_bSuspend && m_sAtomSource.status != CriAtomSource.Status.Playing;
        }
    }

    // 音楽再生
    public void Play(EBGMKind kind, float fFade = 0.0f, bool bLoop = true)
    {
        // D3 pads to three digits: kind value 7 gives BGM_007.
        string path = "BGM_" + ((int)kind).ToString("D3");
        Play(path, fFade, bLoop);
    }
    
    // 音楽再生
    public void Play(string path, float fFade = 0.0f, bool bLoop = true, bool inApp=false)
    {
        if ( false == Application.HasProLicense() ) return;
        if( IsPlayingSameAudio(path) == true )
        {
            Dbg.Log(EDbgTag.eSound, "Already play music" + " -> " + path);
            return;
        }
        
        // Anything playing is stopped at once, cancelling any fade, before the sheet is swapped.
        if(m_sAtomSource.status == CriAtomSource.Status.Playing)
        {
            Debug.Log("Stop");
            Stop();
        }

        m_sAtomSource.loop = bLoop;

        // The sheet is reloaded only when the path differs from the last one played; replaying the
        // same path reuses it.
        if (m_sPlayMusicPath.CompareTo(path) != 0)
        {
            // Unpauses and stops the old cue before removing its sheet, then clears the names on
            // the source.
            if (m_sAtomSource.cueSheet != string.Empty)
            {
                m_sAtomSource.Pause(false);
                m_sAtomSource.Stop();
                CriAtom.RemoveCueSheet(m_sAtomSource.cueSheet);
                m_sAtomSource.cueSheet = string.Empty;
                m_sAtomSource.cueName = string.Empty;
            }

            string acbPathName = Application.streamingAssetsPath + "/" + path + ".acb";
            string awbPathName = Application.streamingAssetsPath + "/" + path + ".awb";

            // With inApp the .acb/.awb pair comes from streaming assets; otherwise the .acb is the
            // downloaded sound/<path>.dat and the .awb is passed by bare name.
            if (!inApp)
            {
                acbPathName = GameDefine.GetAssetFullPath("sound/" + path + ".dat");
                awbPathName = path + ".awb";
            }

            Debug.Log(acbPathName);
            // Returns before playing and before m_sPlayMusicPath changes, so a later call with
            // this path attempts the load again.
            if (!File.Exists(acbPathName))
                return;

            CriAtom.AddCueSheet(path, acbPathName, awbPathName, null);
            m_sAtomSource.cueSheet = path;
            m_sAtomSource.cueName = path;

        }
        
        if (0.0f < fFade)
        {
            m_fFadeSec_Max = fFade;
            UpdateVolume();
            // Started by name because StopCoroutine with a string, as in Stop, only stops
            // coroutines started with a string.
            StartCoroutine("Fadein");
            m_sAtomSource.Play(0);
        }
        else
        {
            // Without a fade the multiplier jumps to 1, so a track previously faded to 0 is heard
            // at full level.
            SetVolume_Percent(1.0f);
            UpdateVolume();

            m_sAtomSource.Play(0);
        }
        
        m_sPlayMusicPath = path;
        m_bSuspend = false;
        Dbg.Log(EDbgTag.eSound, "Play music" + " -> " + path + " " + fFade + " sec");
    }

    // 音楽停止（指定した秒数分フェードアウトしてから止まる）
    public void Stop(float fSec = 0.0f)
    {
        if ( false == Application.HasProLicense() ) return;
        Dbg.Log(EDbgTag.eSound, "Stop music. " + fSec + " fadeout");
        
        // Cancels both fades first so an earlier fade cannot keep changing the multiplier or stop
        // the source later.
        StopCoroutine("Fadein");
        StopCoroutine("Fadeout");

        m_bFadeout = false;

        // fSec also becomes the length Fadeout counts down from.
        m_fFadeSec_Max = fSec;
        if (0.0f < fSec)
        {
            StartCoroutine("Fadeout");
        }
        else
        {
            m_sAtomSource.Stop();
        }
        
        m_bSuspend = false;
    }
    
    // 音楽再生再開
    public void Resume()
    {
        if ( false == Application.HasProLicense() ) return;
        Dbg.Log(EDbgTag.eSound, "Suspend music.");
        m_sAtomSource.Pause(false);
        m_bSuspend = false;
    }
    
    // 音楽一時停止
    public void Suspend()
    {
        if ( false == Application.HasProLicense() ) return;
        Dbg.Log(EDbgTag.eSound, "Suspend music.");
        m_sAtomSource.Pause(true);
        m_bSuspend = true;
    }

    // フェードアウト
    private IEnumerator Fadeout()
    {
        // フェードアウト開始したことを書いておく
        m_bFadeout = true;
        // フェードアウト開始時のボリュームを記憶
        float rate = m_fVolume_Percent;

        // Counts down from the full fade time; with a 2 s fade and starting multiplier 1, after
        // 0.5 s the multiplier is 1.5 / 2 × 1 = 0.75.
        m_fFadeSec_Now = m_fFadeSec_Max;
        do
        {
            // If the source stopped by itself, the fade ends without calling Stop.
            if (IsPlaying() == false)
            {
                m_bFadeout = false;
                yield break;
            }
                
            m_fFadeSec_Now -= Time.deltaTime;
            m_fFadeSec_Now = Mathf.Clamp(m_fFadeSec_Now, 0.0f, m_fFadeSec_Max);
            
            // AudioListner.volumeは遅延実行され、これでフェードアウトしないため、
            // AudioSourceで音量を調整
            // 現在の音量
            SetVolume_Percent(m_fFadeSec_Now / m_fFadeSec_Max * rate);
            yield return true;
        } while (0.0f < m_fFadeSec_Now);

        // Stopped only once the multiplier reaches 0; it stays 0 until Play sets it again.
        m_sAtomSource.Stop();
        // フェードアウトを終了
        m_bFadeout = false;
    }

    // フェードイン
    private IEnumerator Fadein()
    {
        m_fFadeSec_Now = 0.0f;
        do
        {
            if (IsPlaying() == false)
            {
                yield return true;
            }
            // Counts up to m_fFadeSec_Max; with a 0.5 s fade the multiplier is 0.5 after 0.25 s
            // and 1 at the end.
            m_fFadeSec_Now += Time.deltaTime;
            m_fFadeSec_Now = Mathf.Clamp(m_fFadeSec_Now, 0.0f, m_fFadeSec_Max);
            
            // AudioListner.volumeは遅延実行され、これでフェードアウトしないため、
            // AudioSourceで音量を調整
            // 現在の音量
            SetVolume_Percent(m_fFadeSec_Now / m_fFadeSec_Max);
            yield return true;
        } while (m_fFadeSec_Now < m_fFadeSec_Max);
    }

    // ボリューム設定
    private void SetVolume_Master(float fVal)
    {
        m_fVolume_Master = fVal;

        if (m_sAtomSource == null)
        {
            m_sAtomSource = gameObject.AddComponent<CriAtomSource>();
        }
        // Saved volume 0.5 gives master 0.5 × 0.4 = 0.2, so at multiplier 1 the source plays at
        // 0.2; Clamp01 keeps the result in 0 to 1.
        m_sAtomSource.volume = Mute ? 0.0f : Mathf.Clamp01(m_fVolume_Percent * m_fVolume_Master);
    }

    //! ボリューム割合設定
    private void SetVolume_Percent(float fVal)
    {
        m_fVolume_Percent = fVal;

        if (m_sAtomSource == null)
        {
            m_sAtomSource = gameObject.AddComponent<CriAtomSource>();
        }
        m_sAtomSource.volume = Mute ? 0.0f : Mathf.Clamp01(m_fVolume_Percent * m_fVolume_Master);
    }

    // ボリュームの更新（オーバーライド）
    protected override void UpdateVolume()
    {
        base.UpdateVolume();
        // The master level is the saved volume times m_fBaseVolume; base.UpdateVolume applies the
        // saved volume to any cue sources from PlayCue.
        SetVolume_Master(Volume * m_fBaseVolume);
    }

    // ミュートフラグの更新（オーバーライド）
    protected override void UpdateMute()
    {
        if (m_sAtomSource == null)
        {
            m_sAtomSource = gameObject.AddComponent<CriAtomSource>();
        }

        base.UpdateMute();

        //ミュートフラグがTrueならVolumeを強制的に下げる
        if (Mute == true) { 
            m_sAtomSource.volume =  0.0f;
        }
        else{
            // Computes the same product SetVolume_Master uses, straight from the saved volume and
            // base scale.
            m_sAtomSource.volume = Mathf.Clamp01(m_fVolume_Percent * Volume * m_fBaseVolume);
        }
    }

    // 音楽再生中判定
    private bool IsPlaying()
    {
        return m_sAtomSource.status == CriAtomSource.Status.Playing;
    }
}
