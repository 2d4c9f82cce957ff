/*
 * Swings a target left and right along local x about its recorded base, with chained iTween moves
 * named "swing". Init moves it out to the left. OnEdge brings it back to center, and OnCenter
 * counts each arrival before sending it out again. The side alternates by the counter's parity:
 * odd counts go right, even counts go left. The swing finishes once the arrival count reaches the
 * limit, count times two. A negative count loops with count 1 until Stop is called.
 */
using System.Collections;
using System.Diagnostics;

using UnityEngine;

public class SwingObject : MonoBehaviour {
  #region フィールド

  private int m_iLimit;

  private int m_iCounter;

  private GameObject m_goTarget; // スイング対象

  private Vector3 m_vBasePosi; // 基準座標

  private bool m_bExec = false; // 実施中 true

  private float m_fTime = 0.5f; // 時間

  private float m_fMove = 50f; // 振れ幅

  private bool m_bLoop = false;
  private Stopwatch m_sw = new Stopwatch();

  #endregion フィールド

  #region プロパティ

  public bool IsExec { get { return m_bExec; } }

  #endregion プロパティ

  #region 関数

  // 端に寄った
  private void OnEdge() {
    Hashtable hashParam = new Hashtable();

    hashParam.Add("x", m_vBasePosi.x);
    hashParam.Add("islocal", true);
    hashParam.Add("time", m_fTime);
    hashParam.Add("easetype", iTween.EaseType.easeInCubic);
    hashParam.Add("looptype", iTween.LoopType.none);
    hashParam.Add("oncomplete", "OnCenter");
    hashParam.Add("oncompletetarget", this.gameObject);
    hashParam.Add("name", "swing");
    iTween.MoveTo(m_goTarget, hashParam);

    UnityEngine.Debug.Log(m_sw.ElapsedMilliseconds / 1000f + " ->" + m_iCounter);
  }

  // 中央に移動した
  private void OnCenter() {
    ++m_iCounter;

    if (!m_bLoop && m_iCounter >= m_iLimit) {
      m_sw.Stop();
      m_bExec = false;

      UnityEngine.Debug.Log(m_sw.ElapsedMilliseconds / 1000f);
      return;
    }

    float fSwi = (m_iCounter % 2 == 1 ? 1 : -1);
    float fMove = m_fMove * fSwi;

    Hashtable hashParam = new Hashtable();
    hashParam.Add("x", m_vBasePosi.x + fMove);
    hashParam.Add("islocal", true);
    hashParam.Add("time", m_fTime);
    hashParam.Add("easetype", iTween.EaseType.easeOutCubic);
    hashParam.Add("looptype", iTween.LoopType.none);
    hashParam.Add("oncomplete", "OnEdge");
    hashParam.Add("oncompletetarget", this.gameObject);
    hashParam.Add("name", "swing");
    iTween.MoveTo(m_goTarget, hashParam);

    UnityEngine.Debug.Log(m_sw.ElapsedMilliseconds / 1000f + " ->" + m_iCounter);
  }

  /// <summary>
  /// 初期化
  /// </summary>

  public void Init(float time, int count, float move, GameObject target) {
    // Without a target argument, this stops every tween named "swing", not only this target's.
    iTween.StopByName("swing");

    m_bLoop = count < 0;
    if (m_bLoop) {

      count = 1;
    }

    m_bExec = true;

    m_iCounter = 0;
    m_iLimit = count * 2;

    // Example: time 0.5 and count 2 give legs of 0.5 / 10 = 0.05 s. Eight legs then run out and
    // back, 0.4 s in all.
    m_fTime = time / ((float)count * 4f + 2f);
    m_fMove = move;
    m_goTarget = target;

    m_vBasePosi = m_goTarget.transform.localPosition;

    Hashtable hashParam = new Hashtable();
    hashParam.Add("x", m_vBasePosi.x - m_fMove);
    hashParam.Add("islocal", true);
    hashParam.Add("time", m_fTime);
    hashParam.Add("easetype", iTween.EaseType.easeOutCubic);
    hashParam.Add("looptype", iTween.LoopType.none);
    hashParam.Add("oncomplete", "OnEdge");
    hashParam.Add("oncompletetarget", this.gameObject);
    hashParam.Add("name", "swing");
    iTween.MoveTo(m_goTarget, hashParam);

    m_sw.Reset();
    m_sw.Start();
  }

  public void Stop() {
    m_bLoop = false;
    // Setting the counter to the limit makes the next OnCenter arrival exceed it, so the swing
    // ends at center.
    m_iCounter = m_iLimit;
  }

  void Update() {
    if (Input.GetKeyUp(KeyCode.A)) {
      Init(0.5f, 2, 10, gameObject);
    }
  }

  void OnDestroy() {
    // スイング中の場合終了
    iTween.StopByName("swing");
    if (null != m_goTarget) {
      // 座標を元に戻す
      m_goTarget.transform.localPosition = m_vBasePosi;
    }
  }

  #endregion 関数
}
