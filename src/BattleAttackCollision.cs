/*
 * A short-lived attack hitbox. Once active, it sends a hit with fixed values to each object tagged
 * BattleEnemy that it overlaps, plays a sound per hit, and then destroys its GameObject.
 */
using UnityEngine;

public class BattleAttackCollision : MonoBehaviour {

  private bool m_bHit = false;

  private float m_attackFrame = 0f;
  private bool m_hitEnable = false;
  
  void LateUpdate()
  {
    // The hit is only active for the one physics step after 0.05 s has passed; the LateUpdate
    // after that step destroys the object.
    m_attackFrame += Time.deltaTime;

    if(m_bHit == true)
    {
      Destroy(gameObject);
    }
    else if(m_attackFrame >= 0.05f)
    {
      m_hitEnable = true;
    }
  }

  void FixedUpdate()
  {
    // The first physics step after activation sets m_bHit; the following step clears m_hitEnable,
    // and the next LateUpdate destroys the object.
    if (m_bHit == true)
      m_hitEnable = false;
    else if (m_hitEnable == true)
      m_bHit = true;
  }

  public void OnTriggerStay(Collider other)
  {
    if (m_hitEnable == false)
      return;

    // 敵が通った時
    if (other.CompareTag("BattleEnemy"))
    {
      BattleCharacter.SDamageInfo info = new BattleCharacter.SDamageInfo();
      info.type = BattleCharacter.EDamageType.ePLAYER_BULLET;
      info.stan = 10;
      info.knockBack = true;
      info.damage = 100; 
      // The integer Random.Range gives 0 to 99 and the check uses <=, so a rate of R gives R+1
      // chances in 100. For example, a rate of 10 gives 11%, and damage goes from 100 to 150.
      int critical = Random.Range(0, 100);

      // クリティカルだったら
      if (critical <= BattleDefine.scCriticalRate)
      {
        info.damage = (int)(info.damage * 1.5f);
        info.critical = true;
      }
      else
        info.critical = false;

      info.effectType = EHitEffectType.eNONE;
      info.atkType = EAttackType.eSLASH;

      // DontRequireReceiver lets the message go to an enemy object without an OnDamage handler
      // without raising an error.
      other.gameObject.SendMessage("OnDamage", info, SendMessageOptions.DontRequireReceiver);

      Sound_Manager.SE.PlaySE(ESEWpnKind.eMAGIC_FIRE_N);
    }

  }
}
