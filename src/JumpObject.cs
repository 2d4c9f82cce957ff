/*
 * Makes a target hop once along local y by chaining two iTween moves named "jump". Init records
 * the target's local position and eases it up by the move amount. iTween then calls OnTop on this
 * component's GameObject, which eases the target back down to the recorded y. OnTop in turn
 * triggers OnEnd, which clears the flag that IsExec reports. A stopwatch times the hop for log
 * output.
 */
using System.Collections;
using System.Diagnostics;
using UnityEngine;

public class JumpObject : MonoBehaviour {
  #region フィールド

  private GameObject m_goTarget; // ジャンプ対象

  private Vector3 m_vBasePosi; // 基準座標

  private bool m_bExec = false; // 実施中 true

  private float m_fTime = 0.5f; // 時間

  private float m_fMove = 50f; // 移動量

  private bool m_bLoop = false;
  private Stopwatch m_sw = new Stopwatch();

  #endregion フィールド

  #region プロパティ

  public bool IsExec { get { return m_bExec; } }

  #endregion プロパティ

  #region 関数

  // 頂点に達した
  private void OnTop() {
    Hashtable hashParam = new Hashtable();

    hashParam.Add("y", m_vBasePosi.y);
    hashParam.Add("islocal", true);
    hashParam.Add("time", m_fTime);
    hashParam.Add("easetype", iTween.EaseType.easeInCubic);
    hashParam.Add("looptype", iTween.LoopType.none);
    hashParam.Add("oncomplete", "OnEnd");
    hashParam.Add("oncompletetarget", this.gameObject);
    hashParam.Add("name", "jump");
    iTween.MoveTo(m_goTarget, hashParam);

    UnityEngine.Debug.Log(m_sw.ElapsedMilliseconds / 1000f + " ->");
  }

  private void OnEnd() {
    m_sw.Stop();
    m_bExec = false;

    UnityEngine.Debug.Log(m_sw.ElapsedMilliseconds / 1000f);
  }

  /// <summary>
  /// 初期化
  /// </summary>

  public void Init(float time, float move, GameObject target) {
    // Stops only the "jump" tween on this component's current target.
    if (null != m_goTarget) {
      iTween.StopByName(m_goTarget, "jump");
      // Before reading a new base, a hop still in progress puts its old target back at the start
      // height. This way, restarting on the same target does not record a mid-air height as the
      // base.
      if (m_bExec) {
        m_goTarget.transform.localPosition = m_vBasePosi;
      }
    }

    m_bExec = true;

    // Each leg gets half the total time: time 1 gives 0.5 s up and 0.5 s down.
    m_fTime = time * 0.5f;
    m_fMove = move;
    m_goTarget = target;

    m_vBasePosi = m_goTarget.transform.localPosition;

    Hashtable hashParam = new Hashtable();
    hashParam.Add("y", m_vBasePosi.y + m_fMove);
    hashParam.Add("islocal", true);
    hashParam.Add("time", m_fTime);
    hashParam.Add("easetype", iTween.EaseType.easeOutCubic);
    hashParam.Add("looptype", iTween.LoopType.none);
    hashParam.Add("oncomplete", "OnTop");
    hashParam.Add("oncompletetarget", this.gameObject);
    hashParam.Add("name", "jump");
    iTween.MoveTo(m_goTarget, hashParam);

    m_sw.Reset();
    m_sw.Start();
  }

  public void Stop() {
    m_bLoop = false;
  }

  void Update() {
    if (Input.GetKeyUp(KeyCode.A)) {
      // Releasing the A key starts a one-second, 30-unit hop on this component's own GameObject.
      Init(1, 30, gameObject);
    }
  }

  void OnDestroy() {
    // ジャンプ中の場合終了
    // Puts the target back at its start height if destroyed mid-hop.
    if (m_bExec && null != m_goTarget) {
      iTween.StopByName(m_goTarget, "jump");
      // 座標を元に戻す
      m_goTarget.transform.localPosition = m_vBasePosi;
    }
  }

  #endregion 関数
}
