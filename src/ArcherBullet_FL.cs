/*
 * Moves a projectile along a stored direction every frame and destroys it once its elapsed time
 * passes m_atkTime. When it touches a collider tagged BattleEnemy, it fills damage info through
 * the stored player, sends the damage, shows a hit effect for two seconds and plays a sound.
 * SetMove and SetCharaInfo are meant to be called right after spawning, because the hit handler
 * uses the stored player.
 */
using UnityEngine;

public class ArcherBullet_FL : MonoBehaviour
{
    private Vector3 m_dir = Vector3.zero;
    public float m_moveSpeed = 0.0f;

    public float m_nowTime = 0.0f;
    public float m_atkTime = 0.0f;

    private BattlePlayer m_chara;


    void Update()
    {
        ExecMove();
    }

    public void SetMove(Vector3 dir)
    {
        m_dir = dir;
    }

    void ExecMove()
    {
        this.transform.position += m_dir * m_moveSpeed * Time.deltaTime;
        // Time is added only while m_nowTime is at most m_atkTime. With m_atkTime 0, the first
        // frame moves and adds deltaTime, and the second frame moves again and then destroys the
        // bullet.
        if (m_atkTime >= m_nowTime)
        {
            m_nowTime += Time.deltaTime;
        }
        else
        {
            GameObject.Destroy(this.gameObject);
        }
    }
    public void OnTriggerEnter(Collider other)
    {
        //敵に当たった
        if (other.CompareTag("BattleEnemy"))
        {
            BattleCharacter.SDamageInfo	sInfo = new BattleCharacter.SDamageInfo();
            BattleCharacter target = other.gameObject.GetComponent<BattleCharacter>();

            // Nothing here destroys the bullet, so it can hit more than one enemy before its time
            // runs out.
            m_chara.SetBaseDamageInfo(sInfo, target, false, true, false);
            sInfo.type = BattleCharacter.EDamageType.ePLAYER_BULLET;
            sInfo.stan = 10;
            sInfo.knockBack = false;
            sInfo.effectType = EHitEffectType.eMAGIC;

            if( target )
            {
                m_chara.SendDamage( target, sInfo, true );
            }

            GameObject effect = (GameObject)Instantiate(Resources.Load("Battle/MagicHit")) as GameObject;
            effect.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
            Destroy( effect, 2.0f );

            Sound_Manager.SE.PlaySE(ESEWpnKind.eARROW_N);
        }
    }

    public void SetCharaInfo(BattlePlayer chara)
    {
        m_chara = chara;
    }
}
