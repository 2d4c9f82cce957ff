using UnityEngine;

/// <summary>
/// Mixamo用キャラ情報格納
/// </summary>
public class CharaHelmInfo : MonoBehaviour {

    /// <summary>
    /// 兜タイプ
    /// </summary>
    public enum EHelmType
    {
        eNORMAL,    // 通常
        eFULL_FACE, // フルフェイス（顔だけ）
        eNO_FACE,   // 兜なし
    }
    /// <summary>
    /// Set per character in the inspector. GetHelmType returns it unchanged.
    /// </summary>
    public EHelmType m_helmType;

    /// <summary>
    /// 兜タイプ取得
    /// </summary>
    public EHelmType GetHelmType()
    {
        return m_helmType;
    }
	
}
