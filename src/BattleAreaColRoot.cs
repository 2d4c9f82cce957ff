/*
 * Holds a set of target-area colliders and passes setup to them. Init gives each collider in
 * m_colList the player and area type. SetHealInfo writes the heal type and area type straight into
 * every BattleHealAreaCol found on this object and its children.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleAreaColRoot : MonoBehaviour
{
  public bool m_bHeal = false;
  public List<BattleTargetAreaCol> m_colList = new List<BattleTargetAreaCol>();

  public void Init(BattlePlayer chara, BattleTargetAreaCol.EAreaType type)
  {
    foreach (BattleTargetAreaCol col in m_colList)
    {
      col.Init(chara, type);
    }
  }

  public void SetHealInfo(BattleHealAreaCol.EHealType healType, BattleTargetAreaCol.EAreaType areaType)
  {
    // The default GetComponentsInChildren includes this object but skips inactive children, so
    // heal areas on inactive objects are not updated.
    BattleHealAreaCol[] healcolList = GetComponentsInChildren<BattleHealAreaCol>();

    foreach (BattleHealAreaCol col in healcolList)
    {
      col.m_healType = healType;
      col.m_type = areaType;
    }
  }
}
