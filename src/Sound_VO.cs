/*
 * Turns voice requests into cue-sheet names and hands them to Sound_Base's LoadSheet, ReleaseSheet
 * and PlayCue, returning the played cue's handle. Battle, adventure and menu sheets join a prefix
 * to the character id padded to four digits, so id 12 gives VO_ADV_0012. The five named menu
 * characters each have one sheet, named from their enum member.
 */
using UnityEngine;

/// <summary>
/// ボイス管理クラス
/// A character's voices are one cue sheet for each use, VO_BATTLE_0012, VO_ADV_0012 and
/// VO_MENU_0012 for character 12; the shop and smithy people have one each, e.g. VO_MARIAROSE.
/// A voice is the cue whose id is its kind.
/// </summary>
public class Sound_VO : Sound_Base
{
    // メニューのキャラ
    public enum EMenuVo
    {
        /// <summary>
        /// A member's name, without its leading e, is its sheet name, so renaming a member changes
        /// the sheet it plays from.
        /// </summary>
        eMARIAROSE,
        eBAZAAR,
        eSMITH,
        eMODELING,
        eIZUMI,
    }

    private const string c_sBATTLE = "VO_BATTLE_";
    private const string c_sADV = "VO_ADV_";
    private const string c_sMENU = "VO_MENU_";

    private static string MenuSheet(EMenuVo chara)
    {
        // Substring(1) drops the e: eIZUMI gives VO_IZUMI.
        return "VO_" + chara.ToString().Substring(1);
    }

    // 読み込み・解放
    public void LoadBattleVo(int charaId)   { LoadSheet(c_sBATTLE + charaId.ToString("D4")); }
    /// <summary>
    /// ReleaseSheet gets the bare prefix, with no character id appended.
    /// </summary>
    public void ReleaseBattleVo()           { ReleaseSheet(c_sBATTLE); }
    public void LoadAdvVo(int charaId)      { LoadSheet(c_sADV + charaId.ToString("D4")); }
    public void ReleaseAdvVo()              { ReleaseSheet(c_sADV); }
    public void ReleaseMenuVo(EMenuVo chara) { ReleaseSheet(MenuSheet(chara)); }

    // ボイス再生（ハンドルを破棄すると止まる）
    public GameObject PlayBattleVoice(EVoiceBattleKind kind, int charaId, bool loop = false) { return PlayCue(c_sBATTLE + charaId.ToString("D4"), (int)kind, loop); }
    /// <summary>
    /// D4 pads the id as LoadAdvVo does, so play and load name the same sheet.
    /// </summary>
    public GameObject PlayAdvVoice(EVoiceAdvKind kind, int charaId, bool loop = false)       { return PlayCue(c_sADV + charaId.ToString("D4"), (int)kind, loop); }
    public GameObject PlayMenuVoice(EVoiceMenuKind kind, int charaId, bool loop = false)     { return PlayCue(c_sMENU + charaId.ToString("D4"), (int)kind, loop); }
    public GameObject PlayMariaroseVo(EVoiceMariaroseKind kind, bool loop = false) { return PlayCue(MenuSheet(EMenuVo.eMARIAROSE), (int)kind, loop); }
    public GameObject PlayBazaarVo(EVoiceBazaarKind kind, bool loop = false)       { return PlayCue(MenuSheet(EMenuVo.eBAZAAR), (int)kind, loop); }
    public GameObject PlaySmithVo(EVoiceSmithKind kind, bool loop = false)         { return PlayCue(MenuSheet(EMenuVo.eSMITH), (int)kind, loop); }
    public GameObject PlayModelingVo(EVoiceModelingKind kind, bool loop = false)   { return PlayCue(MenuSheet(EMenuVo.eMODELING), (int)kind, loop); }
    public GameObject PlayIzumiVo(EVoiceIzumiKind kind, bool loop = false)         { return PlayCue(MenuSheet(EMenuVo.eIZUMI), (int)kind, loop); }
}
