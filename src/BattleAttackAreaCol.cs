/*
 * A trigger area that registers enemies as flick targets for the owning player. A left area
 * (eFLICK_L) fills m_chara's left list, and an area of any other type fills the up list. When an
 * enemy is in both lists, both entries share one marker of the combined left-up type. On exit, the
 * enemy is removed from this area's list. The shared marker goes back to the other list's type, or
 * is destroyed when only this list held it. A new registration sets a wait flag and time on
 * BattleTargetAreaCol.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleAttackAreaCol : BattleTargetAreaCol {

  public void OnTriggerStay(Collider other)
  {
    // The wait flag is accessed through BattleTargetAreaCol as a static, so it is shared by every
    // area; while it is set, no area registers anything.
    if (m_bWait == true)
      return;

    // 敵が通った時
    if (other.CompareTag("BattleEnemy"))
    {
      BattleEnemy damageEnemy = other.GetComponent<BattleEnemy>();

      // ターゲット登録
      if(m_type == EAreaType.eFLICK_L)
      {
        // An enemy already in the left list returns here before the wait flag is set, so staying
        // inside the area does not extend the wait.
        foreach (FlickTargetInfo info in m_chara.m_flickLeftList)
        {
          if (info.target == damageEnemy)
          {
            return;
          }
        }


        bool bUp = false;
        FlickTargetInfo uinfo = new FlickTargetInfo();
        foreach (FlickTargetInfo info in m_chara.m_flickUpList)
        {
          if (info.target == damageEnemy)
          {
            uinfo = info;
            bUp = true;
            break;

          }
        }

        FlickTargetInfo linfo = new FlickTargetInfo();
        linfo.target = damageEnemy;
        // Not yet in the up list: a new marker of left type is spawned, using the enemy's main
        // element.
        if (!bUp)
        {
          //BattleTargetEnemyUIを作る
          GameObject markerObj = BattleTargetEnemyUI.Spawn(damageEnemy.gameObject, damageEnemy.GetDefElement(EElementPriority.eMAIN) , BattleTargetEnemyUI.ETargetType.eFLICK_L);
          linfo.marker = markerObj.GetComponent<BattleTargetEnemyUI>();
        }
        else
        {
          // The enemy is already an up target, so its marker becomes left-up and is shared. If
          // that up entry has no marker, the left entry is added without one.
          if (uinfo.marker != null)
          {
            BattleTargetEnemyUI linfoMarker = uinfo.marker;
            linfoMarker.UpdateType(BattleTargetEnemyUI.ETargetType.eFLICK_LU);
            linfo.marker = linfoMarker;
          }
        }

        m_chara.m_flickLeftList.Add(linfo);
      }
      else
      {
        // This branch runs for every area type other than eFLICK_L.
        foreach (FlickTargetInfo info in m_chara.m_flickUpList)
        {
          if (info.target == damageEnemy)
          {
            return;
          }
        }

        bool bLeft = false;
        FlickTargetInfo linfo = new FlickTargetInfo();
        foreach (FlickTargetInfo info in m_chara.m_flickLeftList)
        {
          if (info.target == damageEnemy)
          {
            linfo = info;
            bLeft = true;
            break;

          }
        }

        FlickTargetInfo uinfo = new FlickTargetInfo();
        uinfo.target = damageEnemy;

        // The same logic mirrored: spawn an up-type marker, or take over the left entry's marker
        // as left-up.
        if (!bLeft)
        {
          //BattleTargetEnemyUIを作る
          GameObject markerObj = BattleTargetEnemyUI.Spawn(damageEnemy.gameObject, damageEnemy.GetDefElement(EElementPriority.eMAIN),BattleTargetEnemyUI.ETargetType.eFLICK_U);
          uinfo.marker = markerObj.GetComponent<BattleTargetEnemyUI>();
        }
        else
        {
          if (linfo.marker != null)
          {
            BattleTargetEnemyUI uinfoMarker = linfo.marker;
            uinfoMarker.UpdateType(BattleTargetEnemyUI.ETargetType.eFLICK_LU);
            uinfo.marker = uinfoMarker;
          }
        }

        m_chara.m_flickUpList.Add(uinfo);
      }

      // Set only after a new enemy was added, so registrations are spaced by the 0.5 wait.
      BattleTargetAreaCol.m_bWait = true; 
      BattleTargetAreaCol.m_wait = 0.5f;
    }
  }

  public void OnTriggerExit(Collider other)
  {
    BattleEnemy damageEnemy = other.GetComponent<BattleEnemy>();
    bool bLinfo = false;

    if (other.CompareTag("BattleEnemy"))
    {
      if (m_type == EAreaType.eFLICK_L)
      {
        // Leaving the left area while still an up target: the shared marker reverts to up-only and
        // is not destroyed.
        foreach (FlickTargetInfo uinfo in m_chara.m_flickUpList)
        {
          if (uinfo.target == damageEnemy)
          {
            uinfo.marker.UpdateType(BattleTargetEnemyUI.ETargetType.eFLICK_U);
            bLinfo = true;
            break;

          }
        }

        foreach (FlickTargetInfo info in m_chara.m_flickLeftList)
        {
          if (info.target == damageEnemy)
          {
            // The marker is destroyed only when no entry in the up list shares it.
            if (!bLinfo)
            {
              //消す
              Destroy(info.marker.gameObject);
            }
            // The method returns right after Remove, so the foreach never advances over the
            // changed list, which would throw.
            m_chara.m_flickLeftList.Remove(info);
            return;
          }
        }
      }
      else
      {
        // Mirror of the left case: leaving the up area hands the shared marker back to the left
        // entry.
        foreach (FlickTargetInfo linfo in m_chara.m_flickLeftList)
        {
          if (linfo.target == damageEnemy)
          {
            linfo.marker.UpdateType(BattleTargetEnemyUI.ETargetType.eFLICK_L);
            bLinfo = true;
            break;

          }
        }

        foreach (FlickTargetInfo info in m_chara.m_flickUpList)
        {
          if (info.target == damageEnemy)
          {
            if (!bLinfo)
            {
              //消す
              Destroy(info.marker.gameObject);
            }
            m_chara.m_flickUpList.Remove(info);
            return;
          }
        }
      }
    }
  }
}
