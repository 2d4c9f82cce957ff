/*
 * Melee hit volume. After m_damageTime seconds of FixedUpdate time it arms, and OnTriggerStay
 * sends OnDamage with the stored SDamageInfo to each overlapping enemy. The next FixedUpdate
 * destroys it, giving one physics step of hits.
 */
using UnityEngine;

public class BattleAttackCollisionBase : MonoBehaviour
{
    // プレイヤーから発せられるもののためのOnTrigger処理
    private bool m_bHit;
    private float m_attackWait;
    private bool m_hitEnable;

    public float m_damageTime;

    // ダメージ算出に必要な情報
    public BattleCharacter.SDamageInfo m_damageInfo;

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
        // Keeps the rigidbody from sleeping, since a sleeping body stops reporting OnTriggerStay.
        GetComponent<Rigidbody>().WakeUp();

        m_attackWait += Time.deltaTime;

        if (m_hitEnable == true)
        {
            this.gameObject.SetActive(false);
            Destroy(this.gameObject);
        }
        else
        {
            if (m_attackWait >= m_damageTime)
            {
                m_hitEnable = true;
            }
        }
    }

    public void SetInfo(BattleCharacter.SDamageInfo damageInfo)
    {
        m_damageInfo = damageInfo;
    }

    public void OnTriggerStay(Collider other)
    {
        if (m_hitEnable == false)
        {
            return;
        }

        if(other.CompareTag("BattleEnemy"))
        {
            // Every overlapping enemy gets its own message and sound in that step.
            other.gameObject.SendMessage("OnDamage", m_damageInfo, SendMessageOptions.DontRequireReceiver );
            Sound_Manager.SE.PlaySE(ESEWpnKind.eSWORD_N);
        }
    }
}
