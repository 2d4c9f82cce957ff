/*
 * Shakes a Transform around its recorded base local position by chaining 0.1-second iTween moves
 * to random x/y offsets. Init records the base, bounds and duration, then calls MoveStart. Each
 * tween's completion calls MoveStart again, while Update counts the remaining time down. When that
 * time reaches zero, the component destroys itself; Stop and OnDestroy both put the Transform back
 * at base.
 */
using System;
using System.Collections;

using UnityEngine;

public class ShakeObject : MonoBehaviour {
  #region フィールド

  private Transform m_tTarget; // シェイク対象

  private Vector3 m_vBasePosi; // 基準座標

  private float m_fTime = -1f; // 時間

  private float m_fFlucMin = -5.0f; // 振れ幅

  private float m_fFlucMax = 5.0f; // 振れ幅

  #endregion フィールド

  #region 関数

  /// <summary>
  /// 初期化
  /// </summary>
  /// <param name="min"> 振れ幅 </param>
  /// <param name="max"> 振れ幅 </param>

  public void Init(float min, float max, Transform target, float time) {
    m_fFlucMin = min;
    m_fFlucMax = max;
    m_tTarget = target;
    m_vBasePosi = target.localPosition;
    m_fTime = time;

    MoveStart();
  }

  public void Stop() {
    if (null != m_tTarget) {
      UnityEngine.Debug.Log("削除");
      m_tTarget.localPosition = m_vBasePosi;
    }
    UnityEngine.Object.Destroy(this);
  }

  void Update() {
    if (null == m_tTarget) {
      return;
    }

    if (m_fTime != -1f) {
      m_fTime -= Time.deltaTime;
    }
  }

  void OnDestroy() {
    // シェイク中の場合終了
    if (null != m_tTarget) {
      UnityEngine.Debug.Log("削除");
      // 座標を元に戻す
      m_tTarget.localPosition = m_vBasePosi;
    }
  }

  void MoveStart() {
    // This is the only exit from the chain, reached once Update has run the time out.
    if (m_fTime <= 0f) {
      UnityEngine.Object.Destroy(this);
      return;
    }

    Vector3 vScale = Vector3.zero;
    // ランダム座標
    vScale
      = new Vector3(
          UnityEngine.Random.Range(m_fFlucMin, m_fFlucMax)
        , UnityEngine.Random.Range(m_fFlucMin, m_fFlucMax)
        , 0.0f
        );
    // When 0.1 s or less remains, the last step targets the base itself, so the shake ends where
    // it started.
    if (m_fTime <= 0.1f) {
      vScale = Vector3.zero;
    }

    Hashtable hashParam = new Hashtable();
    hashParam.Add("y", m_vBasePosi.y + vScale.y);
    hashParam.Add("x", m_vBasePosi.x + vScale.x);
    hashParam.Add("islocal", true);
    hashParam.Add("time", 0.1f);
    hashParam.Add("easetype", iTween.EaseType.easeInOutCubic);
    hashParam.Add("looptype", iTween.LoopType.none);
    hashParam.Add("oncomplete", "MoveStart");
    hashParam.Add("oncompletetarget", this.gameObject);
    hashParam.Add("name", "shake");
    iTween.MoveTo(m_tTarget.gameObject, hashParam);
  }

  #endregion 関数
}
