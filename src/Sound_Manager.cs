/*
 * Gives static access to the music, sound effect and voice players assigned in the inspector.
 * Awake registers the instance and the accessors read through it. App pause suspends or resumes
 * all three.
 */
using UnityEngine;

public class Sound_Manager : MonoBehaviour {
    public Sound_Music          m_sMusic;     //< 音楽管理クラス
    public Sound_Se             m_sSe;        //< 効果音管理クラス
    public Sound_VO             m_sVO;        //< ボイス管理クラス

    private static Sound_Manager   g_srcInst;  //< インスタンス

    // null チェックしたいとき用プロパティ
    public static bool IsInstance { get { return null != g_srcInst; } }

    // 各クラスのアクセサー
    public static Sound_Music          BGM { get { return g_srcInst.m_sMusic; } }
    /// <summary>
    /// These accessors dereference the instance without a check; callers that may run before Awake
    /// should test IsInstance first.
    /// </summary>
    public static Sound_Se             SE { get { return g_srcInst.m_sSe; } }
    public static Sound_VO             VO { get { return g_srcInst.m_sVO; } }

    ////////////////////////////////////////////
    // ゲーム開始時の読み込み
    ////////////////////////////////////////////
	public void Awake ()
    {
        // The last Sound_Manager to awake becomes the one BGM, SE and VO return.
        g_srcInst = this;
	
        LoadSE();
	}
    
	//SEのロード(A2R動作対応の為、効果音鳴らしていない)
	public void LoadSE()
	{
    }

	public void OnApplicationPause(bool pause)
	{
        //!CRIにアプリケーションの挙動を通知
        if ( false == Application.HasProLicense() ) return;

        if (pause) {
            SE.Suspend();
            VO.Suspend();
            BGM.Suspend();
        } else {
            SE.Resume();
            VO.Resume();
            BGM.Resume();
        }
    }
}
