using UnityEngine;

/// <summary>
/// 効果音管理クラス
/// Each group of sounds (ESEType) is one cue sheet named "SE_" and the group, e.g. SE_MENU or
/// SE_ADV, read from sound/SE_ADV.dat in the asset cache; a sound is the cue whose id is its kind.
/// </summary>
public class Sound_Se : Sound_Base
{
    private AudioSource m_sAudio = null;    //< AudioClip 再生用

    // シート名
    private static string SheetName(ESEType type)
    {
        return "SE_" + type.ToString().Substring(1);
    }

    // 読み込み・解放
    public void LoadMenuSE()      { LoadSheet(SheetName(ESEType.eMENU)); }
    public void LoadAdvSE()       { LoadSheet(SheetName(ESEType.eADV)); }
    public void ReleaseAdvSE()    { ReleaseSheet(SheetName(ESEType.eADV)); }
    public void LoadBattleSE()
    {
        LoadSheet(SheetName(ESEType.eBATTLE));
        LoadSheet(SheetName(ESEType.eACTION));
        LoadSheet(SheetName(ESEType.eWEAPON));
    }
    public void ReleaseBattleSE()
    {
        ReleaseSheet(SheetName(ESEType.eBATTLE));
        ReleaseSheet(SheetName(ESEType.eACTION));
        ReleaseSheet(SheetName(ESEType.eWEAPON));
    }

    // 効果音再生（ハンドルを破棄すると止まる）
    public GameObject PlaySE(ESEMenuKind kind, bool loop = false)   { return PlayCue(SheetName(ESEType.eMENU), (int)kind, loop); }
    public GameObject PlaySE(ESEBattleKind kind, bool loop = false) { return PlayCue(SheetName(ESEType.eBATTLE), (int)kind, loop); }
    public GameObject PlaySE(ESEActKind kind, bool loop = false)    { return PlayCue(SheetName(ESEType.eACTION), (int)kind, loop); }
    public GameObject PlaySE(ESEWpnKind kind, bool loop = false)    { return PlayCue(SheetName(ESEType.eWEAPON), (int)kind, loop); }
    public GameObject PlaySE(ESEAdvKind kind, bool loop = false)    { return PlayCue(SheetName(ESEType.eADV), (int)kind, loop); }

    // AudioClip 再生（delay 秒後）
    public void Play(AudioClip clip, bool loop, float delay)
    {
        if (m_sAudio == null)
        {
            m_sAudio = gameObject.AddComponent<AudioSource>();
        }
        m_sAudio.clip = clip;
        m_sAudio.loop = loop;
        m_sAudio.volume = Mute ? 0.0f : Volume;
        m_sAudio.Play((ulong)(delay * 44100));
    }
}
