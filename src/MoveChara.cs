/*
 * Moves a Live2DChara's texture object to a local target position with one iTween tween named
 * "move", then removes this component. Init stores the target and starts the tween. On completion,
 * OnMoveEnd can ask ADVManager to delete the character before destroying the component; Stop
 * destroys it at once. OnDestroy snaps the texture to the target and stops the tween, so stopping
 * early ends at the same spot as finishing.
 */
using System;
using System.Collections;
using ADV;
using UnityEngine;

public class MoveChara : MonoBehaviour {
  #region フィールド

  // 動かすキャラ
  private Live2DChara m_sChara;

  // 削除を行うか
  private bool m_bRemove = false;

  // 動かすキャラ(GameObject)
  private GameObject m_goTargetObject = null;

  // 時間
  private float m_fTime = -1.0f;

  // 目標座標
  private Vector3 m_vTarget = Vector3.zero;

  #endregion フィールド

  #region 関数

  /// <summary>
  /// 初期化
  /// </summary>
  /// <param name="time">  時間 </param>
  /// <param name="tgt">   目標座標 </param>
  /// <param name="remove">親の削除 </param>

  public void Init(float time, Vector3 tgt, Live2DChara chara, bool remove = false, iTween.EaseType ease = iTween.EaseType.linear) {
    m_fTime = time;
    m_vTarget = tgt;
    m_sChara = chara;
    m_bRemove = remove;
    Hashtable hashParam = new Hashtable();
    hashParam.Add("x", tgt.x); // X座標
    hashParam.Add("y", tgt.y); // Y座標
    hashParam.Add("z", tgt.z); // Z座標
    hashParam.Add("islocal", true);
    hashParam.Add("time", time); // 時間
    hashParam.Add("easetype", ease);
    hashParam.Add("looptype", iTween.LoopType.none);
    hashParam.Add("oncomplete", "OnMoveEnd");
    hashParam.Add("oncompletetarget", this.gameObject);
    hashParam.Add("name", "move");

    // The tween runs on the character's texture object; this component's GameObject only receives
    // the completion callback.
    m_goTargetObject = chara.Tex.gameObject;
    iTween.MoveTo(m_goTargetObject, hashParam);
  }

  // 完了時呼び出し
  void OnMoveEnd() {
    // 親の削除
    if (m_bRemove) {
      ADVManager ins = UnityEngine.Object.FindObjectOfType<ADVManager>();
      // Deletion goes through whichever ADVManager is found in the scene, keyed by the character's
      // ID.
      ins.DelCharacter(m_sChara.CharaID, 0f);
    }

    // 自身を削除
    UnityEngine.Object.Destroy(this);
  }

  public void Stop() {
    UnityEngine.Object.Destroy(this);
  }

  void OnDestroy() {
    if (null != m_sChara && null != m_sChara.Tex) {
      // 目標座標に合わせる
      m_sChara.Tex.gameObject.transform.localPosition = m_vTarget;
    }

    // 移動中の場合終了
    if (null != m_goTargetObject) {
      iTween.StopByName(m_goTargetObject, "move");
    }
  }

  #endregion 関数
}
