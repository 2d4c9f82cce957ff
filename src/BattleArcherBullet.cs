/*
 * Arrow projectile that moves each frame along the direction given to SetMove and destroys itself
 * after 5 s. On its first enemy contact it sends damage built from the shooter set through
 * SetCharaInfo, spawns a hit effect and plays a sound.
 */
using UnityEngine;

public class BattleArcherBullet : MonoBehaviour
{
    private Vector3 m_dir;
    public float m_moveSpeed;
    public ParticleSystem m_effect;

    private bool m_bHitted;
    
    private float m_time;

    private BattlePlayer m_chara;

    // Update is called once per frame
    void Update()
    {
        ExecMove();
    }

    // 矢を飛ばす方向をセット
    public void SetMove(Vector3 dir,float angle)
    {
        m_dir = dir;

        m_effect.startRotation = angle;
    }


    // 矢を動かす処理
    private void ExecMove()
    {
        // Speed is in units per second: m_moveSpeed 10 moves the arrow 10 units along m_dir each
        // second at any frame rate.
        transform.position += m_dir * m_moveSpeed * Time.deltaTime;
        
        transform.localRotation = Quaternion.Euler(m_dir);       

        m_time += Time.deltaTime;
        if (m_time >= 5.0f)
        {
            Destroy(this.gameObject);
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        // Destroy takes effect only at the end of the frame, so this flag keeps a second enemy
        // touched in the same frame from being hit.
        if (m_bHitted)
        { 
            return;
        }

        if (other.CompareTag("BattleEnemy"))
        {
            BattleCharacter.SDamageInfo damage = new BattleCharacter.SDamageInfo();
            BattleCharacter pChara = other.gameObject.GetComponent<BattleCharacter>();

            // m_chara is used without a check, so SetCharaInfo has to be called before the arrow
            // can touch an enemy.
            m_chara.SetBaseDamageInfo(damage, pChara);
            damage.effectType = EHitEffectType.eSHOOTING;
            damage.atkType = EAttackType.eSHOOTING;
            
            if (pChara)
            {               
                m_chara.SendDamage(pChara, damage);
            }

            GameObject obj = (GameObject)Instantiate(Resources.Load("Battle/MagicHit"));

            obj.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);

            
            Destroy(this.gameObject);
            Destroy(obj, 2.0f);

            Sound_Manager.SE.PlaySE(ESEWpnKind.eARROW_N);

            m_bHitted = true;
        }
    }

    public void SetCharaInfo(BattlePlayer chara)
    {
        m_chara = chara;
    }
}
